using UnityEngine;

public class PlayerFollowingCameraScript : MonoBehaviour {

	public GameObject Player;
	Vector3 _target;
	Vector3 _offset;
	public float Distance = 30;

	void Start() {
		// The initial camera-to-player offset is kept and followed thereafter.
		_offset = Player.transform.position - transform.position;
	}

	void Update() {

		if (Player != null) {
			_target = Player.transform.position - _offset;

			// Closes about 4% of the gap per frame with a 0.02 s fixed step, regardless of real
			// frame time.
			transform.position = transform.position + Time.fixedDeltaTime * 2 * 0.99f * (_target - transform.position);
		}
	}


}
