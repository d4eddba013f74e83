/*
 * Runs the example's scenes as a player would and captures all console output so tests can read
 * what the game logged. Each test gets a fresh instance, which clears the engine loop, redirects
 * the console and seeds randomness. Helpers then load scenes, step frames, press keys and send
 * messages by object name. Dispose restores the console and fails the test if the engine loop
 * recorded errors.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes as a player would: loads, frames, keys and sends, reading the output.
public abstract class Play : IDisposable
{
    /// <summary>
    /// Holds the original writer so Dispose can restore it; tests run one at a time because
    /// Console.SetOut swaps a process-wide writer.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        EngineLoop.Clear();
        Console.SetOut(output);
        Scenes.Register();
        // A fixed seed makes random placement repeat from run to run.
        UnityEngine.Random.InitState(7);
    }

    protected string Output => output.ToString();

    protected static void Load(string scene)
    {
        EngineLoop.LoadScene(scene);
        EngineLoop.Frame(0.1f);
    }

    protected static void Game(int currentScene = 0, int tutorialDone = 1)
    {
        PlayerPrefs.SetInt("Tu", tutorialDone);
        PlayerPrefs.SetInt("CurrentScene", currentScene);
        Load("GamePlay");
    }

    protected static GameObject Find(string name) => EngineLoop.Find(name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static bool Shown(string name) => Find(name).activeInHierarchy;

    protected static void Send(string name, string method, object arg = null) => Find(name).SendMessage(method, arg);

    protected static void Wait(float seconds) => EngineLoop.Run(seconds);

    protected static void Press(KeyCode key)
    {
        EngineLoop.Press(key);
        EngineLoop.Frame(0.1f);
    }

    protected static void Move(string name, float x, float y, float z) => Find(name).transform.position = new Vector3(x, y, z);

    public void Dispose()
    {
        // The console is restored before the recorded errors are written, so they reach the real
        // console rather than the captured output.
        Console.SetOut(console);
        EngineLoop.errors.ForEach(Console.WriteLine);
        Assert.Empty(EngineLoop.errors);
    }
}
