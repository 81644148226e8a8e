using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the example's scene with its own PlayerPrefs file and reads what it prints.
/// </summary>
public abstract class Harness : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.GetTempFileName();

    protected Harness()
    {
        File.Delete(prefs);
        Host.PrefsPath = prefs;
        Console.SetOut(output);
        Game.Launch();
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    protected string Output { get { return output.ToString(); } }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Game.Run(command);
        }
    }

    /// <summary>
    /// A mouse drag from the middle of the screen, then time for the cubes to settle.
    /// </summary>
    protected static void Swipe(int dx, int dy)
    {
        Do("mouse down 500 900", "mouse move " + (500 + dx) + " " + (900 + dy), "mouse up", "wait 0.3");
    }

    /// <summary>
    /// Launches again on the same PlayerPrefs file, as a new start of the program.
    /// </summary>
    protected void Relaunch(string savedPrefs = null)
    {
        if (savedPrefs != null)
        {
            File.WriteAllText(prefs, savedPrefs);
        }
        Game.Launch();
    }

    protected static GameObject Find(string name) { return Host.Find(name); }
    protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }
    protected static Vector3 At(string name) { return Find(name).transform.position; }
    protected static int Stars() { return new[] { "star_1", "star_2", "star_3" }.Count(s => Find(s) != null); }
}
