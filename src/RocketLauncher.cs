/*
 * A Weapon that fires a rocket toward TargetPosition once its timer exceeds WeaponReloadTime.
 * Check advances the timer, BeginUse resets it and sends ReadyingRocket, and Use sends
 * FiringRocket, spawns the rocket and resets the timer.
 */
using UnityEngine;

class RocketLauncher : Weapon
{
    public const float WeaponReloadTime = 5.0f;
    /// <summary>
    /// Starts at zero, so the first shot waits the full five seconds.
    /// </summary>
    private float _weaponReloadCheckTime = 0;

    protected override void Check()
    {
        _weaponReloadCheckTime += Time.fixedDeltaTime;
    }

    public override void BeginUse()
    {
        Debug.Log("RocketLauncher::BeginUse");
        // Each BeginUse restarts the full wait.
        _weaponReloadCheckTime = 0;
        // DontRequireReceiver means no error is raised when nothing on the object handles the
        // message.
        SendMessage("ReadyingRocket", SendMessageOptions.DontRequireReceiver);
    }


    public override void EndUse()
    {
        Debug.Log("RocketLauncher::EndUse");
    }

    public override void Use()
    {
        if (_weaponReloadCheckTime > WeaponReloadTime)
        {
            SendMessage("FiringRocket", SendMessageOptions.DontRequireReceiver);
            InstantiateRocket();
            _weaponReloadCheckTime = 0;
        }

    }

    void InstantiateRocket()
    {
        var t = (TargetPosition - new Vector2(transform.position.x, transform.position.z)).normalized;
        Vector3 direction = new Vector3(t.x, 0, t.y);
        Quaternion rotationToUse = Quaternion.LookRotation(direction, new Vector3(0,1,0));
        // Spawn point 1.5 units ahead in XZ, at the launcher's height.
        Vector2 initialPos = new Vector2(transform.position.x, transform.position.z) + t*1.5f;
        var rocketGameObject = Instantiate(PrefabManager.Rocket, new Vector3(initialPos.x,transform.position.y, initialPos.y), rotationToUse) as GameObject;
        Rocket rocket = rocketGameObject.GetComponent<Rocket>();
        //arbitrary 1.5 to avoid self collision
        rocket.Direction = t;
    }
}
