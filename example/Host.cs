using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does Unity's part for one run: registers the scenes and resources, loads level 0 and turns
/// typed commands into frames, touches, tilt, keys, clicks and mouse drags. Output goes to Out.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 30f;
    public const string Usage = "commands: frames N | touch left|right|off | tilt X Y | key NAME | click NAME | mouse down X Y | mouse move X Y | mouse up | screen";
    public TextWriter Out;

    public Host(TextWriter output)
    {
        Out = output;
    }

    /// A fresh engine with the saved data in dataDir, the scenes registered and level 0 loaded.
    public void Start(string dataDir)
    {
        EngineHost.Reset();
        FreshStatics();
        Directory.CreateDirectory(dataDir);
        EngineHost.SetPersistentDataPath(dataDir);
        EngineHost.SetDataPath(Path.Combine(dataDir, "Data"));
        EngineHost.SetScreen(1280, 720);
        Scene.Register();
        EngineHost.LoadLevel(0);
        Frames(1);
    }

    /// Each run is a new process for the game: its static fields go back to the values they had
    /// before the first run (arrays copied). GameData is left alone: GameController reads it again
    /// from the saved data at start-up.
    static Dictionary<FieldInfo, object> initialStatics;
    static void FreshStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(GameController).Assembly.GetTypes())
            {
                if (t == typeof(GameData) || t.ContainsGenericParameters) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = Copy(f.GetValue(null));
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> p in initialStatics) p.Key.SetValue(null, Copy(p.Value));
    }

    static object Copy(object v)
    {
        return v is Array ? ((Array)v).Clone() : v;
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineHost.Step(FrameTime);
            // A held touch is Began in its first frame, then Stationary.
            for (int t = 0; t < EngineHost.touches.Count; t++)
            {
                Touch touch = EngineHost.touches[t];
                touch.phase = TouchPhase.Stationary;
                EngineHost.touches[t] = touch;
            }
        }
    }

    /// The active GameObject of that name, or null.
    public static GameObject Find(string name)
    {
        return EngineHost.ActiveObjects().Find(g => g.name == name);
    }

    /// Runs every command line of the input; when it ends, the player leaves the app.
    public void RunInput(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Run(line);
        }
        EngineHost.LeaveApp();
    }

    /// Runs one command line; false when it is not understood.
    public bool Run(string line)
    {
        string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try
        {
            switch (w[0])
            {
                case "frames": Frames(int.Parse(w[1])); return true;
                case "touch":
                    EngineHost.touches.Clear();
                    if (w[1] == "left" || w[1] == "right")
                    {
                        Touch touch = new Touch();
                        touch.position = new Vector2(w[1] == "left" ? Screen.width * 0.25f : Screen.width * 0.75f, Screen.height * 0.5f);
                        touch.phase = TouchPhase.Began;
                        EngineHost.touches.Add(touch);
                    }
                    else if (w[1] != "off") break;
                    return true;
                case "tilt":
                    EngineHost.acceleration = new Vector3(Num(w[1]), Num(w[2]), 0f);
                    return true;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
                    EngineHost.keys.Add(key);
                    Frames(1);
                    EngineHost.keys.Remove(key);
                    return true;
                case "click": return Click(w[1]);
                case "mouse":
                    if (w[1] != "down" && w[1] != "move" && w[1] != "up") break;
                    Finger(w[1], w[1] == "up" ? EngineHost.mousePosition : new Vector3(Num(w[2]), Num(w[3]), 0f));
                    return true;
                case "screen": PrintScreen(); return true;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
        }
        Out.WriteLine(Usage);
        return false;
    }

    /// A finger on the screen (the player runs as Android): mouse button 0 and touch 0 together,
    /// Began/Moved/Ended, one frame each.
    void Finger(string what, Vector3 pos)
    {
        Touch touch = new Touch();
        if (EngineHost.touches.Count > 0) touch = EngineHost.touches[0];
        touch.deltaPosition = (Vector2)(pos - EngineHost.mousePosition);
        touch.position = pos;
        touch.phase = what == "down" ? TouchPhase.Began : what == "move" ? TouchPhase.Moved : TouchPhase.Ended;
        EngineHost.touches.Clear();
        EngineHost.touches.Add(touch);
        EngineHost.mousePosition = pos;
        EngineHost.mouseButtons[0] = what != "up";
        Frames(1);
        if (what == "up") EngineHost.touches.Clear();
    }

    static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// Clicks the active object of that name through its UIEventListener, then runs a frame.
    public bool Click(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            Out.WriteLine("no active object " + name);
            return false;
        }
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            Out.WriteLine(name + " is disabled");
            return false;
        }
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null) listener.onClick(go);
        Frames(1);
        return true;
    }

    public void PrintScreen()
    {
        Out.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "level {0} state {1} speed {2:0.0} distance {3:0.0} score {4} coins {5} gold {6}",
            Application.loadedLevel, GameState.state, CarController.carSpeed, RoadController.distance,
            UIPlaying.score, UIPlaying.countCoins, GameData.goldAmounts));
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
        {
            if (label.enabled && label.alpha > 0f)
            {
                Out.WriteLine("  " + label.gameObject.name + ": " + label.text.Replace("\n", "\\n"));
            }
        }
        string buttons = "";
        foreach (UIEventListener l in UnityEngine.Object.FindObjectsOfType<UIEventListener>())
        {
            UIButton b = l.GetComponent<UIButton>();
            if (l.onClick != null && (b == null || b.isEnabled)) buttons += " " + l.gameObject.name;
        }
        Out.WriteLine("  buttons:" + buttons);
    }
}
