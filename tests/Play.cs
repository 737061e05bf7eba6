using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host as a player uses it: started at a scene with a prefs file, driven by typed commands,
/// its log kept. A logged script error or a refused command fails the test.
/// </summary>
public sealed class Play : IDisposable
{
    public readonly List<string> Log = new List<string>();
    readonly string prefs = Path.GetTempFileName();

    public Play(string scene, string saved = "", RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int width = 400, int height = 240)
    {
        Statics.Restore();
        File.WriteAllText(prefs, saved);
        Host.Output = line =>
        {
            if (line.Contains(" error ") || line.Contains(" ? ")) throw new InvalidOperationException(line);
            Log.Add(line);
        };
        Host.Start(scene, platform, width, height, prefs, 1);
    }

    public void Dispose() => File.Delete(prefs);

    public void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Run(c);
    }

    /// <summary>Runs frames until the scene is loaded; fails after the limit.</summary>
    public void WaitScene(string scene, int limit = 600)
    {
        for (int i = 0; i < limit && Engine.SceneName != scene; i++) Engine.Step();
        Assert.Equal(scene, Engine.SceneName);
    }

    /// <summary>Runs frames until the condition holds; fails after the limit.</summary>
    public void WaitFor(Func<bool> condition, int limit = 600)
    {
        for (int i = 0; i < limit && !condition(); i++) Engine.Step();
        Assert.True(condition());
    }

    public bool Saw(string text) => Log.Any(l => l.Contains(text));
    public int Count(string text) => Log.Count(l => l.Contains(text));
    public string Prefs => File.ReadAllText(prefs);

    public static GameObject Obj(string name) => GameObject.Find(name);
    public static SpriteRenderer Sprite(string name) => Obj(name).GetComponent<SpriteRenderer>();
    public static string Text(string name) => Obj(name).GetComponent<Text>().text;
    public static bool Active(string name) => Obj(name) != null;
    public static Game_MyCtrl My => Obj("My(Clone)").GetComponent<Game_MyCtrl>();

    public static List<Game_EnemyCtrl> Enemies(int num) =>
        Enumerable.Range(0, Obj("EnemyParent").transform.childCount)
                  .Select(i => Obj("EnemyParent").transform.GetChild(i).GetComponent<Game_EnemyCtrl>())
                  .Where(e => e.GetNum() == num && e.gameObject != null).ToList();

    /// <summary>A finger down for one frame on a name or world "X Y", then a frame after it is lifted.</summary>
    public void Tap(string target) => Do("touch " + target, "wait 1", "untouch", "wait 1");

    /// <summary>From the title (which loads the settings): on to the menu screen.</summary>
    public void ToMenu()
    {
        Do("wait 1", "press Return");
        WaitScene("titlesel");
    }

    /// <summary>From the title: opens save slot n and waits until the game plays.</summary>
    public void LoadSlot(int n)
    {
        ToMenu();
        Do("wait 1", "click Button_0", "click Button_" + n * 2);
        WaitScene("game");
        WaitFor(() => Game_WarpJudge.gamef == 1);
    }

    /// <summary>From the title: a new game in empty slot 0, the story skipped, until the game plays.</summary>
    public void NewGame()
    {
        ToMenu();
        Do("wait 1", "click Button_0", "click Button_0");
        WaitScene("demo_0");
        for (int i = 0; i < 20 && Engine.SceneName == "demo_0"; i++) Do("press Space", "wait 25");
        WaitScene("game");
        WaitFor(() => Game_WarpJudge.gamef == 1);
    }

    /// <summary>A saved slot 0: its area, character, life and items (equip bit masks), with the switch.</summary>
    public static string Slot(int area, int chara = 0, int life = 3, int lifeMax = 3, int equip0 = 0, int equip1 = 0, bool cchange = false) =>
        $"File_0_Per=1\nFile_0_Area={area}\nFile_0_MyChara={chara}\nFile_0_MyLife_{chara}={life}\n" +
        $"File_0_MyLifeM_{chara}={lifeMax}\nFile_0_Equip_0={equip0}\nFile_0_Equip_1={equip1}\nFile_0_CChange={(cchange ? 1 : 0)}\n";

    /// <summary>Puts every static of the game back as it was before the first test.</summary>
    static class Statics
    {
        static readonly List<(FieldInfo field, object value)> first =
            typeof(Game_WarpJudge).Assembly.GetTypes()
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.IsGenericTypeDefinition)
                .Select(f => (f, Copy(f.GetValue(null)))).ToList();

        public static void Restore()
        {
            foreach (var (field, value) in first) field.SetValue(null, Copy(value));
        }

        static object Copy(object v) => v is Array a ? a.Clone() : v is IList l ? Activator.CreateInstance(v.GetType(), l) : v;
    }
}
