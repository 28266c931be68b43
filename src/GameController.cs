/*
 * Tracks the match state. Each physics step while Playing, it counts the allies of PlayerMouse and
 * of PlayerKeyboard. When either count reaches zero it switches to Over and freezes time by
 * setting Time.timeScale to 0.
 */
using UnityEngine;

class GameController : MonoBehaviour
{
    public enum State { Playing, Over}
    public static int PlayerMouseChickenCount
    {
        get
        {
            int counter = 0;
            // A 10000-unit radius query; it excludes the player itself, so only other allies are
            // counted.
            foreach (Character character in _instance.PlayerMouse.GetCharacters(TeamRelation.Ally, 10000))
            {
                counter++;
            }
            return counter;
        }
    }
    public static int PlayerKeyboardChickenCount
    {
        get
        {
            int counter = 0;
            foreach (Character character in _instance.PlayerKeyboard.GetCharacters(TeamRelation.Ally, 10000))
            {
                counter++;
            }
            return counter;
        }
    }
    private Environment _environment;
    public Character PlayerMouse;
    public Character PlayerKeyboard;
    private static GameController _instance;
    /// <summary>
    /// Reads through the static instance, so it is valid only after Awake has run.
    /// </summary>
    public static State CurrentState {get { return _instance._state; }}
    private State _state;

    void Awake()
    {
        _instance = this;
        _environment = GetComponent<Environment>();
        // Time.timeScale is global, so Awake sets it back to 1 in case a finished game left it at
        // 0.
        Time.timeScale = 1;
    }
    void FixedUpdate()
    {
        if (_state == State.Playing)
        {
            if (PlayerMouseChickenCount == 0 ||  PlayerKeyboardChickenCount==0)
            {
                _state = State.Over;
                Time.timeScale = 0;
            }
        }
    }
}
