// Stand-in host (not the Unity player): starts the engine stand-in at a scene and carries out
// typed commands, one a line; '#' starts a comment. Every line it prints begins with the frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Where the log and the answers to show and prefs go.</summary>
    public static Action<string> Output = Console.WriteLine;

    public static void Start(string scene = "rogo", RuntimePlatform platform = RuntimePlatform.WindowsPlayer,
                             int width = 400, int height = 240, string prefs = null, int? seed = null)
    {
        // Unity's Screen.width and Screen.height are read-only and follow the display; here the
        // host sets them, 400 by 240 unless given.
        Screen.width = width;
        Screen.height = height;
        // Application.platform is read-only in Unity; here the host chooses it.
        Application.platform = platform;
        Engine.Reset();
        PlayerPrefs.Open(prefs);
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Engine.Log = line => Output(Engine.Frame + " " + line);
        Engine.BuildScene = Scenes.Build;
        Scenes.BuildPrefabs();
        Engine.LoadScene(scene);
    }

    public static void Run(string line)
    {
        int hash = line.IndexOf('#');
        string[] w = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        string rest = string.Join(" ", w.Skip(1));
        try
        {
            switch (w[0])
            {
                // The Unity player runs frames on its own; here only wait, press, click and rclick
                // run frames, so hold, mousedown, move, axis and touch take effect at the next of
                // them.
                case "wait": for (int n = int.Parse(w[1]); n > 0; n--) Engine.Step(); break;
                case "press": Input.Hold(Key(w[1])); Engine.Step(); Input.Release(Key(w[1])); break;
                case "hold": Input.Hold(Key(w[1])); break;
                case "release": Input.Release(Key(w[1])); break;
                case "click": Click(rest, KeyCode.Mouse0); break;
                case "rclick": Click(rest, KeyCode.Mouse1); break;
                case "mousedown": Input.mousePosition = Target(rest); Input.Hold(KeyCode.Mouse0); break;
                case "mouseup": Input.Release(KeyCode.Mouse0); break;
                case "move": Input.mousePosition = Target(rest); break;
                case "axis": Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
                case "touch": Input.AddTouch(Target(rest)); break;
                case "untouch": Input.ClearTouches(); break;
                case "show": Show(rest); break;
                case "prefs":
                    foreach (var kv in PlayerPrefs.All) Output($"{Engine.Frame} pref {kv.Key}={kv.Value}");
                    break;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            Output($"{Engine.Frame} ? {e.Message} (in: {line.Trim()})");
        }
    }

    static KeyCode Key(string name) =>
        Enum.TryParse(name, out KeyCode k) && Enum.IsDefined(k) ? k : throw new ArgumentException("no key " + name);

    static void Click(string target, KeyCode button)
    {
        Input.mousePosition = Target(target);
        Input.Hold(button);
        Engine.Step();
        Input.Release(button);
    }

    // A name or tag of an active object with a collider (its centre), or world "X Y"; the answer
    // is the screen pixel that shows it.
    static Vector3 Target(string target)
    {
        string[] xy = target.Split(' ');
        Vector3 world;
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                           && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            world = new Vector3(x, y, 0);
        else
            world = (Engine.FindCollider(target) ?? throw new ArgumentException("no target " + target)).Center;
        return Camera.main.WorldToScreenPoint(world);
    }

    // The state of each object so named: what it shows, says, collides with and plays.
    static void Show(string name)
    {
        var found = Engine.All(name).ToList();
        if (found.Count == 0) Output($"{Engine.Frame} {name}: none");
        foreach (GameObject go in found)
        {
            var parts = new List<string> { go.activeInHierarchy ? "active" : "inactive", "pos " + go.transform.position };
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sr)
                parts.Add($"sprite {sr.sprite?.name ?? "none"}{(sr.enabled ? "" : " hidden")} color {sr.color}"
                          + $"{(sr.flipX ? " flipX" : "")}{(sr.flipY ? " flipY" : "")} size {sr.size}");
            if (go.GetComponent<Text>() is Text tx) parts.Add("text \"" + tx.text.Replace("\n", "\\n") + "\"");
            if (go.GetComponent<Collider2D>() is Collider2D col)
                parts.Add($"collider {col.Center} size {col.Size}{(col.enabled ? "" : " off")}");
            if (go.GetComponent<Camera>() is Camera cam)
                parts.Add("camera size " + cam.orthographicSize.ToString("0.###", CultureInfo.InvariantCulture));
            if (go.GetComponent<AudioSource>() is AudioSource au)
                parts.Add($"audio {au.clip?.name ?? "none"} vol {au.volume.ToString("0.####", CultureInfo.InvariantCulture)}"
                          + (au.isPlaying ? " playing" : " stopped"));
            Output($"{Engine.Frame} {name}: {string.Join(", ", parts)}");
        }
    }
}
