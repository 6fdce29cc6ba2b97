using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the program through its Host: statics as a fresh process has them, the saved data
/// in a temp folder (optionally seeded with "key value" lines of an earlier run's save file), and
/// the engine's log, which must stay free of exceptions.
/// </summary>
public sealed class Game : IDisposable
{
    public Host Host;
    public readonly string Dir;
    readonly StringWriter output = new StringWriter(), log = new StringWriter();

    public Game(params string[] saved)
    {
        Dir = Path.Combine(Path.GetTempPath(), "race-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Dir);
        if (saved.Length > 0)
            File.WriteAllLines(Path.Combine(Dir, "PlayerPrefs.txt"), Array.ConvertAll(saved, s =>
                s.Split(' ')[0] + "\t" + (s.Contains('.') ? "float" : "int") + "\t" + s.Split(' ')[1]));
        Start();
    }

    /// The process ends (memory is lost) and the program starts again on the same saved data.
    public void Restart()
    {
        EngineHost.SetPersistentDataPath(Path.Combine(Dir, "elsewhere"));
        PreviewLabs.PlayerPrefs.GetInt("", 0);
        Start();
    }

    void Start()
    {
        Android.AndroidPlatform.isFeatureViewHidden = false;
        EngineHost.log = log;
        Host = new Host(output);
        Host.Start(Dir);
    }

    /// Runs command lines through the host and returns what they printed.
    public string Run(params string[] lines)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in lines) Assert.True(Host.Run(line), line);
        return output.ToString().Substring(from);
    }

    public string Screen() { return Run("screen"); }
    public void Frames(int n) { Host.Frames(n); }
    public float Seconds(float s) { Host.Frames((int)Math.Round(s * 30)); return s; }

    /// Frames until the condition holds (at most max); false if it never did.
    public bool Until(Func<bool> done, int max = 3000)
    {
        for (int i = 0; i < max; i++)
        {
            if (done()) return true;
            Host.Frames(1);
        }
        return done();
    }

    /// From the main menu: Play, NEXT (the selected car), PLAY (the selected map), through the
    /// transit scene into the race. quiet clicks the debug toggle that switches traffic off and
    /// turns the scene's barrier switch off, for tests about other things.
    public Game Race(bool quiet = false, bool toPlay = true)
    {
        Run("click btPlay", "click btPlay_Select_Buy", "click btMapPlay");
        Assert.True(Until(() => Application.loadedLevel != 2 && GameController.instance != null, 10));
        if (quiet)
        {
            Run("click Click_ai");
            X_Global.Instance.IsShowBarrier = false;
        }
        if (toPlay) Assert.True(Until(() => GameState.state == GameState.State.Play, 200));
        return this;
    }

    /// Tilts the device until the car is within 0.6 of x, then holds it level.
    public void SteerTo(float x)
    {
        Assert.True(Until(() =>
        {
            float dx = x - Car.transform.position.x;
            Run("tilt " + (Math.Abs(dx) < 0.6f ? 0 : Math.Sign(dx) * 0.5f) + " 0");
            return Math.Abs(dx) < 0.6f;
        }, 200));
        Frames(6);
    }

    /// Tilts hard right into the roadside until the car crashes, then levels the device.
    public void CrashIntoSide()
    {
        Run("tilt 1 0");
        Assert.True(Until(() => GameState.state == GameState.State.Crash, 300));
        Run("tilt 0 0");
    }

    public static GameController Ctrl { get { return GameController.instance; } }
    public static Car Car { get { return Ctrl.carCtrl.currentCar; } }
    public static GameProp Props { get { return Ctrl.gameProp; } }
    public static UIStore Store { get { return Ctrl.uiCtrl.uiMainMenu.uiStore; } }
    public static GameObject Find(string name) { return Host.Find(name); }
    public static string Label(string name) { return Find(name).GetComponent<UILabel>().text; }
    public string Log { get { return log.ToString(); } }
    public string Saved { get { return File.ReadAllText(Path.Combine(Dir, "PlayerPrefs.txt")); } }

    public void Dispose()
    {
        EngineHost.log = Console.Error;
        try { Directory.Delete(Dir, true); } catch (IOException) { }
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
