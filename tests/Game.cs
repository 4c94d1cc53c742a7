using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One launch of the game in the player, its printed output captured. The engine is static: one game at a time.
public sealed class Game : IDisposable
{
    readonly StringWriter m_log = new StringWriter();
    readonly TextWriter m_console = Console.Out;
    readonly string m_prefs = Path.GetTempFileName();
    Player m_player;

    public Game(int seed = 1)
    {
        Console.SetOut(m_log);
        m_player = new Player(m_prefs);
        UnityEngine.Random.InitState(seed);
    }

    public string Log { get { return m_log.ToString(); } }

    // Runs the player's commands, one a line; returns what they printed.
    public string Run(string commands)
    {
        int start = m_log.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n')) m_player.Run(line);
        return m_log.ToString().Substring(start);
    }

    // Past the logo, then a touch at mid-screen starts a run.
    public void StartRun(float seconds = 0)
    {
        Run("wait 3.5\ntouch 540 960\nwait " + seconds);
    }

    public void Relaunch()
    {
        m_player.Quit();
        m_player = new Player(m_prefs);
    }

    public static GameObject Find(string path) { return Player.Find(path); }
    public static bool Shown(string path) { return Find(path).activeInHierarchy; }
    public static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
    public static string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }

    // The number that the shown digit sprites under path spell.
    public static string Digits(string path)
    {
        string digits = "";
        Transform t = Find(path).transform;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) digits += t.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite.name;
        return digits;
    }

    public static float CameraZ { get { return Camera.main.transform.position.z; } }

    // Plays on until the condition holds; false when it never did.
    public bool WaitFor(Func<bool> condition, float seconds = 60)
    {
        for (int i = 0; i < seconds * 50 && !condition(); i++) Engine.Frame();
        return condition();
    }

    public void Dispose()
    {
        Console.SetOut(m_console);
        File.Delete(m_prefs);
        Assert.DoesNotContain("Exception", m_log.ToString());
    }
}
