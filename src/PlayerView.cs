/*
 * Picks the mouse or keyboard texture once in Awake from the Character's team. Each LateUpdate it
 * then snaps rotation to the look direction without smoothing and passes speed and the
 * controller's run flag to the Animator.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
class PlayerView : MonoBehaviour {

	public Texture MouseTexture;
	public Texture KeyboardTexture;

	Character _character;
	PlayerController _player;
	public Animator ModelAnimator;

	State _currentState = State.None;

	public Renderer ModelRenderer;

	enum State {
		None,
		Stay,
		Walk,
		Run
	}

	void Awake() {
		_character = GetComponent<Character>();
		// PlayerController is not among the required components, so this can be null.
		_player = GetComponent<PlayerController>();

		// Any team other than PlayerMouse gets the keyboard texture, and a later team change is
		// not re-applied.
		if (_character.Team == Team.PlayerMouse) {
			ModelRenderer.material.SetTexture("_MainTex", MouseTexture);
		} else {
			ModelRenderer.material.SetTexture("_MainTex", KeyboardTexture);
		}
	}

	void LateUpdate() {

		Vector2 lookDir = _character.LookDir;

		if (lookDir.magnitude > float.Epsilon) {
			Quaternion look = Quaternion.LookRotation(new Vector3(lookDir.x, 0, lookDir.y), new Vector3(0, 1, 0));
			transform.rotation = look;
		}

		if (ModelAnimator != null) {
			ModelAnimator.SetFloat("Speed", _character.Velocity.magnitude);
			ModelAnimator.SetBool("RunMode", _player.RunMode);
		}
	}


}
