/*
 * Builds small scenes for the tests through the engine stand-in, and reads what they print: the
 * audio lines on standard output and the Debug lines on standard error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene : IDisposable
{
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;
    readonly StringWriter audio = new StringWriter();
    protected readonly StringWriter log = new StringWriter();
    int playsRead;

    protected Scene()
    {
        Host.Reset();
        UnityEngine.Random.InitState(1);
        Console.SetOut(audio);
        Console.SetError(log);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
    }

    protected static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    protected static void Press(KeyCode key)
    {
        Input.Hold(key);
        Host.Frame();
        Input.Release(key);
    }

    // Runs one frame and gives the audio lines it printed.
    protected List<string> Step()
    {
        Host.Frame();
        List<string> lines = audio.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).ToList();
        List<string> fresh = lines.Skip(playsRead).ToList();
        playsRead = lines.Count;
        return fresh;
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.001f)
    {
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");
    }
}
