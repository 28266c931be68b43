/*
 * Base for skills that Character runs through UpdateSkill every physics step; Start caches the
 * owning Character.
 */
using UnityEngine;

abstract class CharacterSkill : MonoBehaviour
{
    public Character Character { get; private set; }

    void Start()
    {
        Character = GetComponent<Character>();
    }

    public abstract void UpdateSkill();
}
