using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the player's own start and steps, with PlayerPrefs in a file of its own.
/// </summary>
public abstract class Session : IDisposable
{
    private static readonly float focal = Screen.height / 2f / (float)Math.Tan(Math.PI / 6);
    private readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    protected Session()
    {
        PlayerPrefs.path = prefs;
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    protected static string Step(string line) => Program.Step(line);

    protected static Gameplay Play(bool mouse)
    {
        Program.Start(mouse);
        Step("p 2");
        return Find<Gameplay>("Level");
    }

    protected static T Find<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T).Name);

    /// <summary>
    /// The mouse step that puts the Gameplay hand at (x, y) of the level.
    /// </summary>
    protected static string Hand(float x, float y) => Mouse(512 + (x + 14) * focal / 4.5f, 384 + (y + 15) * focal / 4.5f);

    /// <summary>
    /// The mouse step that puts the hammer at height y.
    /// </summary>
    protected static string Hammer(float y) => Mouse(512, 384 + (y + 15) * focal / 30);

    private static string Mouse(float x, float y) => FormattableString.Invariant($"mouse={x},{y}");

    protected static bool Near(Vector3 a, Vector3 b) => Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) + Math.Abs(a.z - b.z) < 0.01;

    protected static List<GameObject> Flakes() => GameObject.live.Where(g => g.alive && g.GetComponent("SnowflakeScript") != null).ToList();

    /// <summary>
    /// Hovers the hand over the upper belt until it takes a flake, and returns that flake.
    /// </summary>
    protected static GameObject Grab(Action eachFrame = null)
    {
        HandScript hand = Find<HandScript>("Hand");
        Step(Hand(-15.5f, -15.4f));
        for (int i = 0; i < 300 && !hand.holdingFlake; i++)
        {
            eachFrame?.Invoke();
            Step("");
        }
        Step("");
        return Flakes().Single(f => Near(f.transform.position, hand.transform.position));
    }
}
