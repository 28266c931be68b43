/*
 * A weapon that spawns at most one bullet per 0.2 s of accumulated fixed steps while it is used.
 * Check advances the cooldown on every skill update, and Use fires and resets the cooldown once it
 * exceeds the reload time.
 */
using UnityEngine;

class Uzi : Weapon {

	public const float WeaponReloadTime = 0.2f;

	/// <summary>
	/// Starts far above the reload time, so the first Use fires at once.
	/// </summary>
	float _weaponReloadCheckTime = 10f;


	protected override void Check() {

		// Advances by the fixed step on every UpdateSkill call, including while not firing, so a
		// pause longer than 0.2 s makes the next shot immediate.
		_weaponReloadCheckTime += Time.fixedDeltaTime;

	}

	public override void BeginUse() {
		Debug.Log("Uzi::BeginUse");
	}

	public override void EndUse() {
			Debug.Log("Uzi::EndUse");
	}

	public override void Use() {

		if (_weaponReloadCheckTime > WeaponReloadTime) {
			InstantiateBullet();
			_weaponReloadCheckTime = 0;
		}
	}

	void InstantiateBullet() {

		// Aims on the ground plane: the Vector2's y holds world z.
		Vector2 delta = TargetPosition - new Vector2(transform.position.x, transform.position.z);
		delta.Normalize();
		Vector3 direction3 = new Vector3(delta.x, 0, delta.y);
		Quaternion rotation = Quaternion.LookRotation(direction3, new Vector3(0, 1, 0));
		// Spawned 1.5 units along the aim direction from the shooter's position, with the bullet's
		// Direction set to the same unit vector.
		GameObject go = (GameObject)GameObject.Instantiate(PrefabManager.Bullet, transform.position + direction3 * 1.5f, rotation);
		Bullet b = go.GetComponent<Bullet>();
		b.Direction = delta;
	}
}
