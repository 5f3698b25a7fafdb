/*
 * Base for the xUnit game tests. Each instance restarts the game through Host on a fresh temporary
 * PlayerPrefs file and captures console output, so tests can read scene changes and platform calls
 * from it. Helpers send commands and look up objects by name.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh through example/'s host, with PlayerPrefs in a temporary file.</summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.GetTempFileName();
    protected readonly StringWriter output = new StringWriter();

    protected GameTest() { Begin(false); }

    protected void Begin(bool android)
    {
        // GameData fields are static, so Begin resets them on every restart. The assembly runs its
        // tests one at a time because GameData and Console are shared.
        Console.SetOut(output);
        GameData.currentLevel = 1;
        GameData.firstLoadScene = true;
        GameData.retryCount = 0;
        GameData.isPC = true;
        Host.Start(android, prefs);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    protected static void Run(params string[] commands) { foreach (string c in commands) Host.Execute(c); }
    protected static GameObject Find(string name) { return Host.Find(name); }
    protected static T Get<T>(string name) where T : class { return Host.Find(name).GetComponent<T>(); }
    protected static string Scene { get { return Application.loadedLevelName; } }

    /// <summary>Through the start screen, the level buttons and the loading screen.</summary>
    protected static void EnterLevel(int n)
    {
        // Level n opens only when level n-1 has a saved grade. The 2.1 s wait covers the loading
        // screen, which J6 shows ends between 1.9 and 2.1 s.
        if (n > 1) PlayerPrefs.SetInt("Level" + (n - 1), 1);
        Run("click b_StartGame", "click Button_" + n, "wait 2.1");
        Assert.Equal("Level" + n, Scene);
    }

    /// <summary>
    /// Relies on Host.Find throwing for an unknown name.
    /// </summary>
    protected static bool Exists(string name) { try { Host.Find(name); return true; } catch (Exception) { return false; } }
}
