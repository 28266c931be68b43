/*
 * Holds prefab references set on its public fields and exposes them through static properties
 * backed by the instance stored in Awake.
 */
using UnityEngine;

class PrefabManager : MonoBehaviour
{
    public GameObject PlayerPrefab;
    public GameObject ChickenPrefab;
    public GameObject BulletPrefab;
    public GameObject RocketPrefab;
    public GameObject ExplosionPrefab;
    public GameObject CorpsePrefab;
    /// <summary>
    /// The static getters read this field, so they work only after Awake has run. If there are
    /// several instances, the last one to wake wins.
    /// </summary>
    private static PrefabManager _instance;

    public static GameObject Player { get { return _instance.PlayerPrefab; } }
    public static GameObject Chicken { get { return _instance.ChickenPrefab; } }
    public static GameObject Bullet { get { return _instance.BulletPrefab; } }
    public static GameObject Rocket { get { return _instance.RocketPrefab; } }
    public static GameObject Explosion { get { return _instance.ExplosionPrefab; } }
    public static GameObject Corpse{ get { return _instance.CorpsePrefab; } }

    void Awake()
    {
        _instance = this;
    }
}
