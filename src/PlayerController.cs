/*
 * Reads input each Update into a direction and a run flag, then passes them to the Character in
 * FixedUpdate, scaled by 1.5 when running and 0.5 otherwise. The mouse team steers toward the
 * point where the cursor ray hits while the left button is held, and runs when that point is more
 * than 2 units away. The keyboard team uses W/S on x, A/D on y and Left Shift to run.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
class PlayerController : MonoBehaviour {

	public bool RunMode {
		get;
		private set;
	}

	public Camera PlayerCamera;
	Character _character;
	Vector2 _direction;

	void Start() {
		_character = GetComponent<Character>();
	}

	void FixedUpdate() {
		_character.SetDirection(_direction * (RunMode ? 1.5f : 0.5f));
	}

	void Update() {

		// Cleared every frame, so releasing the input stops the character at the next FixedUpdate.
		RunMode = false;
		_direction = Vector2.zero;

		if (_character.Team == Team.PlayerMouse) {
			Vector3 mousePosition = Input.mousePosition;

			Ray ray = PlayerCamera.ScreenPointToRay(mousePosition);

			Vector3 pointOnGround = Vector3.zero;
			Vector3 moveTo = Vector3.zero;
			RaycastHit info;
			// If the ray hits nothing, moveTo stays zero and holding the button produces no
			// movement.
			if (Physics.Raycast(ray, out info)) {
				pointOnGround = info.point;
				Vector3 delta = pointOnGround - transform.position;
				RunMode = delta.magnitude > 2;
				moveTo = delta.normalized;
			}

			if (Input.GetMouseButton(0)) {
				_direction = new Vector2(moveTo.x, moveTo.z);
			}
		}

		if (_character.Team == Team.PlayerKeyboard) {
			if (Input.GetKey(KeyCode.W)) {
				// The keyboard vector is not normalized, so a diagonal such as W+A has length
				// about 1.41 before scaling.
				_direction.x += 1;
			}

			if (Input.GetKey(KeyCode.S)) {
				_direction.x -= 1;
			}

			if (Input.GetKey(KeyCode.A)) {
				_direction.y += 1;
			}

			if (Input.GetKey(KeyCode.D)) {
				_direction.y -= 1;
			}
			
			RunMode = Input.GetKey(KeyCode.LeftShift);
		}

	}
}
