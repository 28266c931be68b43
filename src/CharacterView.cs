/*
 * Drives a character's visuals after each frame's movement. When the Character's team changes, it
 * re-skins and tints the model. It eases the transform toward the character's look direction and
 * feeds speed and firing state to the Animator. The rocket animation flags are raised by
 * ReadyingRocket and FiringRocket and cleared in LateUpdate once 0.5 s pass without another such
 * event.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
class CharacterView : MonoBehaviour {

	Character _character;
	Weapon _weapon;
	public Animator ModelAnimator;

	State _currentState = State.None;

	WeaponType _weaponType;

	float _rocketStateTimer;
	bool _rocketStateEvent;

	public Renderer ModelRenderer;
	public Texture TextureA;
	public Texture TextureB;
	public Texture TextureNeutral;
	public Texture TextureAggresive;

	Team _assignedTeam;
	public Renderer BottomRenderer;
	public Renderer TopRenderer;

	enum State {
		None,
		Stay,
		Walk,
		Run
	}

	enum WeaponType {
		Rifle,
		RocketLauncher,
	}

	void Awake() {

		_character = GetComponent<Character>();
		_weapon = GetComponent<Weapon>();

		// Chosen once here, from whether a RocketLauncher component is present; later component
		// changes are not picked up.
		_weaponType = GetComponent<RocketLauncher>() != null ? WeaponType.RocketLauncher : WeaponType.Rifle;
	}

	Vector2 prevLookDir = Vector2.zero;

	void LateUpdate() {

		// Skin and tint are applied only when the team differs from the last one applied;
		// _assignedTeam starts at the enum default, PlayerMouse.
		if (_assignedTeam != _character.Team) {
			_assignedTeam = _character.Team;
			// Renderer.material gives this renderer its own material instance, so the texture and
			// tint do not spread to other objects sharing the asset.
			ModelRenderer.material.SetTexture("_MainTex", GetTeamSkin(_assignedTeam));
			if (BottomRenderer != null) BottomRenderer.material.SetColor("_TintColor", GetTeamColor(_assignedTeam));
			if (TopRenderer != null) TopRenderer.material.SetColor("_TintColor", GetTeamColor(_assignedTeam));
		}

		_rocketStateTimer += Time.deltaTime;

		// Exponential smoothing toward LookDir. For example, with a 0.02 s fixed step the factor
		// is 20 * 0.02 = 0.4, so 40% of the remaining gap closes each frame, whatever the real
		// frame time.
		prevLookDir = prevLookDir + (_character.LookDir - prevLookDir) * 20 * Time.fixedDeltaTime;

		// Skips the rotation while the smoothed direction is zero, since LookRotation needs a
		// non-zero forward vector.
		if (prevLookDir.magnitude > float.Epsilon) {
			Quaternion look = Quaternion.LookRotation(new Vector3(prevLookDir.x, 0, prevLookDir.y), new Vector3(0, 1, 0));
			transform.rotation = look;
		}

		if (ModelAnimator != null) {
			ModelAnimator.SetFloat("Speed", _character.Velocity.magnitude);
			
			if (_weapon != null) {
				ModelAnimator.SetBool("Firing", _weapon.Fire);
			}

		}

		// The event methods reset the timer, so both rocket flags stay set until 0.5 s after the
		// latest event and then drop together.
		if (_rocketStateTimer > 0.5f && _rocketStateEvent) {
			_rocketStateEvent = false;
			ModelAnimator.SetBool("ReadyingRocket", false);
			ModelAnimator.SetBool("FiringRocket", false);
		}
	}

	/// <summary>
	/// Called by name only: RocketLauncher sends it, as it does FiringRocket.
	/// </summary>
	void ReadyingRocket() {
		_rocketStateEvent = true;
		_rocketStateTimer = 0;
		ModelAnimator.SetBool("ReadyingRocket", true);
	}

	void FiringRocket() {
		_rocketStateEvent = true;
		_rocketStateTimer = 0;
		ModelAnimator.SetBool("FiringRocket", true);
	}


	/// <summary>
	/// Both player teams, and any value without a case, give null; the caller passes that straight
	/// to SetTexture.
	/// </summary>
	public Texture GetTeamSkin(Team team) {

		switch (team) {
			case Team.PlayerMouse:
			case Team.PlayerKeyboard:
				break;
			case Team.ChickenGroupA: return TextureA;
			case Team.ChickenGroupB: return TextureB;
			case Team.ChickenEnvironmentNeutral: return TextureNeutral;
			case Team.ChickenEnvironmentAggresive: return TextureAggresive;
			default: break;
		}

		return null;
	}

	/// <summary>
	/// Player teams keep white. Every result, including white, gets alpha 0.15.
	/// </summary>
	public Color GetTeamColor(Team team) {

		Color c = Color.white;

		switch (team) {
			case Team.PlayerMouse:
			case Team.PlayerKeyboard:
				break;
			case Team.ChickenGroupA: c = Color.red;
				break;
			case Team.ChickenGroupB: c = Color.blue;
				break;
			case Team.ChickenEnvironmentNeutral: c = Color.green;
				break;
			case Team.ChickenEnvironmentAggresive: c = Color.black;
				break;
			default: break;
		}

		c.a = 0.15f;
		return c;
	}

}
