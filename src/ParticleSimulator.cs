/*
 * Advances the attached particle system by five one-second steps without restarting it, so it
 * appears already running when the scene starts.
 */
using UnityEngine;

class ParticleSimulator : MonoBehaviour {

	void Awake() {
		for (int i = 0; i < 5; i++) {
			particleSystem.Simulate(1, true, false);
		}
	}
}
