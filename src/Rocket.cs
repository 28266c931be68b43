/*
 * A projectile that speeds up from a tenth of Speed toward Speed, moves along Direction in XZ by
 * setting its transform each physics step, and removes itself after three seconds. On any
 * collision it spawns the Explosion prefab if one is set, then pushes and damages every Character
 * within ExplosionRadius of the struck collider, and destroys itself.
 */
using UnityEngine;

class Rocket : MonoBehaviour
{
    public float Speed;
    public float ExplosionRadius = 2;
    public float Damage=70;

    private float _age = 0;
    public Vector2 Direction { get; set; }
    private float _startingSpeedCoeff = 0.1f;
    private float _currentSpeed = 0;

    // Use this for initialization
    void Start()
    {
        _currentSpeed = Speed*_startingSpeedCoeff;
    }
    void FixedUpdate()
    {
        rigidbody.velocity = Vector3.zero;
        // apply velocity
        transform.position += new Vector3(Direction.x, 0, Direction.y) * _currentSpeed;

        _age += Time.fixedDeltaTime;
        if (_age > 3)
            Destroy(gameObject);
        // Clamped before the increment below.
        if (_currentSpeed >= Speed)
        {
            _currentSpeed = Speed;
        }
        // Adds 90% of Speed per second. Example: with Speed 1 and a 0.02 s step it starts at 0.1
        // and gains 0.018 per step, reaching Speed after about 50 steps.
        _currentSpeed += Speed*(1-_startingSpeedCoeff)*Time.fixedDeltaTime;
    }

    void OnCollisionEnter(Collision collision)
    {
        var characterBehaviours = Environment.Instance.GetBehaviours<Character>();
        // The blast is centred on the struck collider, not on the rocket.
        var position = collision.collider.transform.position;

        if (PrefabManager.Explosion != null)
        {
            var explosion = Instantiate(PrefabManager.Explosion, position, Quaternion.identity);
            // The explosion object is removed after one second.
            Destroy(explosion, 1f);
        }

        int affected = 0;
        foreach (Character character in characterBehaviours)
        {
            // The distance test uses 3D positions, including height.
            if (Vector3.Distance(character.transform.position, position) <= ExplosionRadius)
            {
                affected++;
                Vector3 dir = (character.transform.position-position);
                dir.y = 0;
                dir.Normalize();
                dir *= 5f;
                // A knockback of length 5 away from the blast in XZ, which Character multiplies by
                // its Speed and caps at MaximumSpeed.
                character.SetDirection(new Vector2(dir.x,dir.z));
                character.Health -= Damage;
            }
        }
        Debug.Log("Rocket damaged " + affected + " targets");

        Destroy(gameObject);
    }
}
