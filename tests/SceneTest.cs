using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh engine with the scene "Main" loaded and its first frame run.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Engine.AddScene("Main", MainScene.Fill);
        SceneManager.LoadScene("Main");
        Engine.Step(1f / 60f);
    }

    protected static GameObject Find(string name) => MainScene.Find(name);
    protected static T Find<T>(string name) => MainScene.Find<T>(name);
    protected static void Run(float seconds) => Engine.Run(seconds);

    protected static void Click(string name)
    {
        Engine.PointerDown(Find(name));
        Engine.PointerClick(Find(name));
    }

    // Start, then the whole transition: fade out 3 s, black 1 s, fade in 3 s, control delay 1 s.
    protected static void StartGame()
    {
        Click("StartButton");
        Run(8.1f);
    }

    // What the action logged.
    protected static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
