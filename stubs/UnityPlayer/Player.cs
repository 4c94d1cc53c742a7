// Stand-in for the Unity player on the phone: launches SpaceVortexScene and plays it at 50 frames a second,
// driven by typed commands, one a line, from stdin or from the file named on the command line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        var player = new Player(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        string line;
        while ((line = input.ReadLine()) != null) player.Run(line);
        player.Quit();
        return 0;
    }

    static Dictionary<FieldInfo, object> s_startStatics;

    // A new launch: the game's statics as at start (as a new process would have them), PlayerPrefs from the file,
    // the scene loaded.
    public Player(string prefsPath)
    {
        Engine.Reset(prefsPath);
        if (s_startStatics == null)
        {
            s_startStatics = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(Global).Assembly.GetTypes())
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly && !t.ContainsGenericParameters) s_startStatics[f] = f.GetValue(null);
        }
        // Only non-constant, non-readonly fields are captured and restored, so a readonly static
        // keeps the object it got on the first launch, and a mutable one carries its contents into
        // later launches, unlike a new process.
        foreach (KeyValuePair<FieldInfo, object> start in s_startStatics) start.Key.SetValue(null, start.Value);
        Engine.LoadScene(SpaceVortexScene.Build);
    }

    public void Quit() { PlayerPrefs.Save(); }

    public static void Wait(float seconds)
    {
        // Time moves only in whole frames: the seconds are divided by the frame time and rounded
        // to even, so at 50 frames a second wait 1 runs 50 frames and wait 0.01 runs none.
        for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0; i--) Engine.Frame();
    }

    // The object at a path such as Canvas/beginLayer/opGroup/btn_shop, shown or not.
    public static GameObject Find(string path)
    {
        // Unlike Unity's GameObject.Find, inactive objects are found too, since only the root is
        // matched by name and the rest of the path goes through Transform.Find.
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in Engine.roots)
            if (root.name == parts[0])
                return parts.Length == 1 ? root : root.transform.Find(parts[1])?.gameObject;
        return null;
    }

    public void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        Console.WriteLine("> " + line);
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
        Func<int, string> rest = i => string.Join(" ", w, i, w.Length - i);
        switch (w[0])
        {
            case "seed": UnityEngine.Random.InitState((int)num(1)); break;
            case "wait": Wait(num(1)); break;
            case "touch": Touch(num(1), num(2), 0, 0); break;
            case "swipe": Touch(num(1), num(2), num(3), 5); break;
            case "tap": Shown(w[1], go => Engine.Click(go)); break;
            case "drag": Shown(w[1], go => Engine.Drag(go, num(2))); break;
            case "hit": Hit(w[1]); break;
            case "send": Shown(rest(2), go => go.SendMessage(w[1])); break;
            case "show": Show(Find(w.Length > 1 ? rest(1) : "Canvas")?.transform, 0); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    // A finger presses, slides dx over the given frames, and lifts.
    static void Touch(float x, float y, float dx, int moves)
    {
        Engine.SetTouches(new UnityEngine.Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
        Engine.Frame();
        for (int i = 1; i <= moves; i++)
        {
            Engine.SetTouches(new UnityEngine.Touch { phase = TouchPhase.Moved, position = new Vector2(x + dx * i / moves, y) });
            Engine.Frame();
        }
        Engine.SetTouches(new UnityEngine.Touch { phase = TouchPhase.Ended, position = new Vector2(x + dx, y) });
        Engine.Frame();
        Engine.SetTouches();
    }

    static void Shown(string path, Action<GameObject> action)
    {
        GameObject go = Find(path);
        if (go == null) Console.WriteLine(path + " does not exist");
        else if (!go.activeInHierarchy) Console.WriteLine(path + " is not shown");
        else { action(go); Engine.Frame(); }
    }

    // The physics stand-in: the plane touches the first shown object of that name that has a Collider.
    static void Hit(string name)
    {
        GameObject sphere = GameObject.Find("Sphere");
        Collider other = null;
        foreach (GameObject root in Engine.roots)
            if ((other = FindCollider(root.transform, name)) != null) break;
        if (sphere == null) Console.WriteLine("the plane is not shown");
        else if (other == null) Console.WriteLine("no shown " + name);
        else { Engine.Trigger(sphere, other); Engine.Frame(); }
    }

    static Collider FindCollider(Transform t, string name)
    {
        if (!t.gameObject.activeInHierarchy) return null;
        if (t.name == name && t.GetComponent<Collider>() != null) return t.GetComponent<Collider>();
        for (int i = 0; i < t.childCount; i++)
        {
            Collider c = FindCollider(t.GetChild(i), name);
            if (c != null) return c;
        }
        return null;
    }

    static void Show(Transform t, int depth)
    {
        if (t == null || !t.gameObject.activeInHierarchy) return;
        string line = new string(' ', 2 * depth) + t.name;
        Text text = t.GetComponent<Text>();
        if (text != null) line += " \"" + text.text + "\"";
        Camera camera = t.GetComponent<Camera>();
        if (camera != null) line += " fov=" + camera.fieldOfView.ToString("0.##", CultureInfo.InvariantCulture);
        Image image = t.GetComponent<Image>();
        if (image != null && image.sprite != null) line += " [" + image.sprite.name + "]";
        if (image != null && image.fillAmount < 1) line += " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
        if (image != null && image.color.a < 1) line += " alpha=" + image.color.a.ToString("0.##", CultureInfo.InvariantCulture);
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null && toggle.isOn) line += " (on)";
        Button button = t.GetComponent<Button>();
        if (button != null && !button.interactable) line += " (disabled)";
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }
}
