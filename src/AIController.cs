/*
 * Runs the AI of one Character each physics step. Every attached AIBehaviour first runs Think,
 * then the controller sums their importance values and calls DoJob only on behaviours whose share
 * of that sum reaches MinimumImportanceRatio. Movement behaviours report vectors through
 * AddDirectionEffect during DoJob. The controller averages those vectors, limits how far the
 * result may turn from the Character's LookDir in one step, and passes it to
 * Character.SetDirection. The accumulators are reset at the top of each step, so an effect only
 * counts in the step it was added.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
class AIController : MonoBehaviour
{
    /// <summary>
    /// Example: one behaviour at importance 700 and four at 1 give a total of 704, and each 1/704
    /// share is about 0.0014, so only the first behaviour's DoJob runs.
    /// </summary>
    public const float MinimumImportanceRatio = 0.05f; // importanceValueRatio/totalImportanceValue
    private Character _character;

    private AIBehaviour[] _aiBehaviours;

    private Vector2 _currentCalculatedDirection = Vector2.zero;
    private bool _dummyMovementCheck;
    private int _totalMovementEffectCount;

    void Start()
    {
        _character = GetComponent<Character>();
        _aiBehaviours = GetComponents<AIBehaviour>();
    }

    void FixedUpdate()
    {
        // Reset before any DoJob runs, because AddDirectionEffect only accumulates.
        _currentCalculatedDirection = Vector2.zero;
        _totalMovementEffectCount = 0;

        foreach (AIBehaviour aiBehaviour in _aiBehaviours)
        {
            // Think runs on every behaviour before any importance is read, so a behaviour can set
            // its importance in Think and return it later.
            aiBehaviour.Think();
        }

        float sumImportanceValue = 0.0f;
        {
            // calculate total importance
            foreach (AIBehaviour aiBehaviour in _aiBehaviours)
            {
                var importance = aiBehaviour.CalculateAndGetImportanceValue();
                sumImportanceValue += importance;
            }
        }

        float inverseTotalImportance = 1 / sumImportanceValue;
        {
            foreach (AIBehaviour aiBehaviour in _aiBehaviours)
            {
                if (aiBehaviour.CurrentImportanceValue * inverseTotalImportance >= MinimumImportanceRatio)
                {
                    aiBehaviour.DoJob();
                }
            }
        }

        if (_totalMovementEffectCount > 0)
        {
            // Averages the effects; for example, (1,0) and (0,1) sum to (1,1) and become
            // (0.5,0.5).
            _currentCalculatedDirection *= 1.0f / _totalMovementEffectCount;
            var newDirectionClone = _currentCalculatedDirection;
            var prevDirectionClone = _character.LookDir.normalized;
            var length = _currentCalculatedDirection.magnitude;
            var newDir = _currentCalculatedDirection.normalized;
            // Angle between the current facing and the wanted direction, from the dot product of
            // two unit vectors.
            float angle = Mathf.Acos(Vector2.Dot(prevDirectionClone, newDir));
            var MaxRotationSpeedInRadians = Mathf.PI;
            // The turn rate is capped at PI radians per second; with a 0.02 s step that is about
            // 0.063 radians per step.
            if (angle > MaxRotationSpeedInRadians * Time.fixedDeltaTime)
            {
                // The sign of the 2D cross product tells whether the shortest turn is
                // counterclockwise.
                var isCounterClockwise = prevDirectionClone.x * newDir.y - prevDirectionClone.y * newDir.x > 0;
                var angleToRotate = MaxRotationSpeedInRadians * Time.fixedDeltaTime;
                angleToRotate *= isCounterClockwise ? 1 : -1;
                var temp = Vector2.zero;
                // Standard 2D rotation of the old facing by the capped angle, then rescaled to the
                // averaged vector's length so speed is kept.
                temp.x = prevDirectionClone.x*Mathf.Cos(angleToRotate)- prevDirectionClone.y*Mathf.Sin(angleToRotate);
                temp.y = prevDirectionClone.x*Mathf.Sin(angleToRotate) + prevDirectionClone.y*Mathf.Cos(angleToRotate);
                newDirectionClone = temp*length;
            }

            _character.SetDirection(newDirectionClone);
        }
    }

    /// <param name="direction">max magnitude is 1</param>
    public void AddDirectionEffect(Vector2 direction)
    {
        // The count is kept so FixedUpdate can turn the sum into a mean.
        _totalMovementEffectCount++;
        _currentCalculatedDirection += direction;
    }
}
