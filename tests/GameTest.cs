/*
 * Base for every test class. Each construction registers the scenes, clears PlayerPrefs, selects
 * the Linux platform, resets timeScale, seeds Random with 7 and routes console output into a
 * buffer that Log reads. Dispose restores the console. Tests run one at a time because these
 * settings are shared static state. StartLevel stores CurrentLevel before it loads build index 3,
 * so the gameplay scene reads that level.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from fresh preferences on this machine's platform, with the log captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Buffer for everything written to Console during one test; tests search it for expected log
    /// lines.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Time.timeScale = 1;
        UnityEngine.Random.InitState(7);
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Log => log.ToString();

    protected static void Load(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
        Engine.Run(0.04f);
    }

    protected static GameManager StartLevel(int level)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        Load(3);
        return Find<GameManager>();
    }

    protected static void Run(float seconds)
    {
        Engine.Run(seconds);
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        // Returns one active object of type T, or null when none exists.
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
