/*
 * Component whose only member is an empty private OnDie method.
 */
using UnityEngine;

class CharacterDeadController : MonoBehaviour
{
    private void OnDie()
    {
        
    }
}
