/*
 * A Weapon that fires a bullet toward TargetPosition at most once per WeaponReloadTime. Check adds
 * the step time to a timer, and Use fires and resets the timer once more than 0.5 seconds have
 * passed.
 */
using UnityEngine;

class MachineGun : Weapon
{
    public const float WeaponReloadTime = 0.5f;
    /// <summary>
    /// Starts above WeaponReloadTime, so the first Use fires at once.
    /// </summary>
    private float _weaponReloadCheckTime = 10;

    protected override void Check()
    {
        _weaponReloadCheckTime += Time.fixedDeltaTime;
    }

    public override void BeginUse()
    {
        Debug.Log("MachineGun::BeginUse");
    }
    

    public override void EndUse()
    {
        Debug.Log("MachineGun::EndUse");
    }

    public override void Use()
    {
        if (_weaponReloadCheckTime > WeaponReloadTime)
        {
            InstantiateBullet();
            _weaponReloadCheckTime = 0;
        }

    }

    void InstantiateBullet()
    {
        // Unit direction from the gun to the target in the XZ plane.
        var t = (TargetPosition - new Vector2(transform.position.x, transform.position.z)).normalized;
        Vector3 direction = new Vector3(t.x, 0, t.y);
        Quaternion rotationToUse = Quaternion.LookRotation(direction, new Vector3(0, 1, 0));
        // The bullet spawns 1.5 units ahead along that direction and faces it.
        var bulletGameObject = Instantiate(PrefabManager.Bullet, transform.position + 1.5f * direction, rotationToUse) as GameObject;
        Bullet bullet = bulletGameObject.GetComponent<Bullet>();
        bullet.Direction = t;
    }
}
