using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's world is one static whole, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the example does: scenes and objects from Scenes, frames through the stand-in.
/// </summary>
static class Run
{
    /// <summary>
    /// An empty world, time running, no input held.
    /// </summary>
    public static void Reset()
    {
        Input.heldKeys.Clear();
        Input.mouseButton0Held = false;
        Time.timeScale = 1;
        Probe.Woken.Clear();
        Scenes.Load("empty");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Scenes.Frame();
    }

    /// <summary>
    /// Presses mouse button 0 at that pixel (from the bottom left) for a frame, then releases it.
    /// </summary>
    public static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseButton0Held = true;
        Frames(1);
        Input.mouseButton0Held = false;
        Frames(1);
    }

    public static IEnumerable<Character> Characters(Team team) =>
        Environment.Instance.GetBehaviours<Character>().Where(c => c.Team == team).ToList();

    public static Character Find(Team team) => Characters(team).First();

    public static void Kill(Team team)
    {
        foreach (var character in Characters(team)) character.Health = -1;
        Frames(2);
    }
}

/// <summary>
/// Put on a prefab, it tells the test of each copy that the game makes, and of its end.
/// </summary>
class Probe : MonoBehaviour
{
    public static readonly List<Probe> Woken = new List<Probe>();
    public bool Destroyed;

    void Awake() { Woken.Add(this); }

    void OnDestroy() { Destroyed = true; }
}
