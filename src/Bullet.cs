/*
 * Moves a projectile by Speed units per physics step along Direction in the XZ plane by setting
 * its transform. It clears the rigidbody velocity, removes itself after three seconds, and on any
 * collision takes Damage from a hit Character before destroying itself.
 */
using UnityEngine;

class Bullet : MonoBehaviour
{
    public float Speed;
    public float Damage;

    private float _age = 0;
    public Vector2 Direction { get; set; }

    void FixedUpdate()
    {
        rigidbody.velocity = Vector3.zero;
        // apply velocity
        transform.position += new Vector3(Direction.x, 0, Direction.y) * Speed;

        _age += Time.fixedDeltaTime;
        if (_age > 3)
            Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        var character=collision.gameObject.GetComponent<Character>();
        if (character != null)
        {
            character.Health -= Damage;
        }
        Destroy(gameObject);
    }

}
