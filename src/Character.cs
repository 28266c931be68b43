/*
 * A team member that moves in the XZ plane, registers with Environment and answers neighbour
 * queries. Each physics step it damps the rigidbody and updates attached CharacterSkills. It then
 * turns the direction given through SetDirection into a Velocity capped at MaximumSpeed, moves the
 * transform by it, and clears the direction, so a caller must call SetDirection every step to keep
 * it moving. When Health falls below zero and InfiniteHealth is off, it spawns a corpse and
 * destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Entity))]
class Character : EnvironmentBehaviour
{
    public float SpeedDamping = 1.8f;
    public float Speed = 0.2f;
    public float MaximumSpeed = 10.0f;
    public float MaximumHealth;
    public bool InfiniteHealth;
    public Team Team;
    public float Health { get; set; }

    private CharacterSkill[] _characterSkills;

    /// <summary>
    /// Maps world x and z to the 2D x and y, keeping the current height when set.
    /// </summary>
    public Vector2 Position
    {
        get
        {
            return new Vector2(transform.position.x, transform.position.z);
        }
        set { transform.position = new Vector3(value.x, transform.position.y, value.y); }
    }

    public Vector2 Velocity { get; private set; }
    public Vector2 LookDir { get; set; }

    private Vector2 _direction;
    public bool Dead { get; private set; }
    /// <summary>
    /// Captured in OnStart so other code can raise MaximumSpeed for a time and restore it later.
    /// </summary>
    public float BaseMaxSpeed { get; private set; }

    protected override void OnStart()
    {
        base.OnStart();

        LookDir = new Vector2(transform.forward.x, transform.forward.z);
        Velocity = Vector2.zero;

        Health = MaximumHealth;
        BaseMaxSpeed = MaximumSpeed;

        _characterSkills = GetComponents<CharacterSkill>();

        Dead = false;
    }

    protected override void OnDelete()
    {
        base.OnDelete();
    }

    void FixedUpdate()
    {
        // The rigidbody velocity is damped each step by the factor 1 - SpeedDamping * Time.fixedDeltaTime.
        rigidbody.velocity *= 1 - SpeedDamping * Time.fixedDeltaTime;

        foreach (CharacterSkill characterSkill in _characterSkills)
        {
            characterSkill.UpdateSkill();
        }
        {
            // Example: a direction (1,0) with Speed 0.2 gives a velocity of 0.2 units per second,
            // clamped to MaximumSpeed.
            Velocity = _direction*Speed;

            if (Velocity.magnitude > MaximumSpeed)
            {
                Velocity = Velocity.normalized * MaximumSpeed;
            }
        }

        // Below 0.1 the facing is kept, so a character that stops does not lose its heading.
        if (Velocity.magnitude > 0.1f)
        {
            LookDir = Velocity.normalized;
        }
        if (!InfiniteHealth && Health < 0)
        {
            // The corpse is placed one unit below the character.
            Instantiate(PrefabManager.Corpse, transform.position - new Vector3(0, 1f, 0), transform.rotation);
            Dead = true;
            Destroy(gameObject);
        }

        transform.position += new Vector3(Velocity.x, 0, Velocity.y) * Time.fixedDeltaTime;
        // Cleared so a direction is used for one step only.
        _direction = Vector2.zero;
    }


    public void SetDirection(Vector2 direction)
    {
        _direction = direction;
    }

    /// <summary>
    /// Scans every registered Character, skipping itself and any whose relation to this team is not
    /// the one asked for. The distance test uses full 3D positions, including height. It returns a
    /// read-only list.
    /// </summary>
    public IEnumerable<Character> GetCharacters(TeamRelation teamRelation, float checkRadius)
    {
        List<Character> retVal = new List<Character>();
        foreach (Character character in Environment.GetBehaviours<Character>())
        {
            if (TeamManager.GetRelationship(Team, character.Team) == teamRelation && character != this)
                if ((character.transform.position - transform.position).magnitude < checkRadius) retVal.Add(character);
        }
        return retVal.AsReadOnly();
    }

    /// <summary>
    /// Same 3D radius scan over registered Obstacles, with no team filter.
    /// </summary>
    public IEnumerable<Obstacle> GetObstacles(float checkRadius)
    {
        List<Obstacle> retVal = new List<Obstacle>();
        foreach (Obstacle obstacle in Environment.GetBehaviours<Obstacle>())
        {
            if ((obstacle.transform.position - transform.position).magnitude < checkRadius) retVal.Add(obstacle);
        }
        return retVal.AsReadOnly();
    }
}
