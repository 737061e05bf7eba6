// Stand-in host (not the Unity player): builds, at each scene load, what the engine's scene and
// prefab files would hold for the scripts: the named objects they look up, their components and
// inspector values, with every public array at the size its code indexes. Art and sound are
// missing: sprites and clips are named blank placeholders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    // Layers: menu buttons, title-screen flyers, and one for each of the six touch pad buttons.
    const int ButtonLayer = 5, FlyerLayer = 8, PadLayer = 10;
    // Names of the touch pad buttons, in the order Game_GetButton reads them.
    static readonly string[] Pads = { "GPad_Up", "GPad_Down", "GPad_Left", "GPad_Right", "GPad_Jump", "GPad_Pause" };

    public static void Build(string scene)
    {
        GameObject camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraSizeSet>();
        // Scenes that do not ask for a fade-in start uncovered.
        GameObject fade = Obj("Fade");
        Sprite(fade, new Color(0, 0, 0, scene == "demo_4" ? 0 : 1));
        fade.AddComponent<FadeChange>();
        if (GameObject.Find("SoundManager") == null) SoundManager();
        switch (scene)
        {
            case "rogo":
                Sprite(Obj("rogo"));
                Script<RogoTimer>("RogoTimer").Chr = Art("Chr", 12);
                break;
            case "title": Title(); break;
            case "titlesel": TitleSel(); break;
            case "demo_0":
                Sprite(Obj("Story"), new Color(1, 1, 1, 0));
                Script<Demo0_ButtonCtrl>("Demo0_ButtonCtrl").Chr = Art("Chr", 7);
                break;
            case "demo_1":
                Obj("BGParent").AddComponent<BGParent>();
                Actor("Kigane", 2.32f);
                foreach (string n in new[] { "Kigane_F", "Kigane_T_0", "Kigane_T_1" }) Sprite(Obj(n)).enabled = false;
                Script<Demo1_ButtonCtrl>("Demo1_ButtonCtrl").Chr = Art("Chr", 8);
                break;
            case "demo_2": Script<Demo2_ButtonCtrl>("Demo2_ButtonCtrl"); break;
            case "demo_3":
                Obj("BGParent").AddComponent<BGParent>();
                Actor("Kigane", -2.32f);
                Actor("Shirakane", 2.32f);
                foreach (string n in new[] { "Kigane_F", "Shirakane_F", "Kigane_T", "Shirakane_T" }) Sprite(Obj(n)).enabled = false;
                Script<Demo3_ButtonCtrl>("Demo3_ButtonCtrl").Chr = Art("Chr", 14);
                break;
            case "demo_4":
                Obj("BGParent").AddComponent<BGParent>();
                Actor("Kigane", 0);
                Actor("Shirakane", 0);
                Actor("Missile", 0);
                Script<Demo4_ButtonCtrl>("Demo4_ButtonCtrl").Chr = Art("Chr", 6);
                break;
            case "demo_5":
                Sprite(Obj("backg"));
                Sprite(Obj("Fade_White"), new Color(1, 1, 1, 0));
                Script<Demo5_ButtonCtrl>("Demo5_ButtonCtrl");
                break;
            case "game": Game(); break;
            case "over":
                GameObject back = Obj("Over_ButtonCtrl");
                Sprite(back);
                var over = back.AddComponent<Over_ButtonCtrl>();
                over.backChr = Art("backChr", 13);
                over.ckLM = 1 << ButtonLayer;
                Button(null, 0, "Button_0");
                Button(null, 1, "Button_1");
                SelectCircle();
                break;
            case "badend":
            case "staff":
                Sprite(Obj("backg_0"));
                Sprite(Obj("backg_1"));
                Sprite(Obj("Fade_White"));
                if (scene == "badend") Script<BadEnd_ButtonCtrl>("BadEnd_ButtonCtrl");
                else
                {
                    Obj("Talk_Lines").AddComponent<Text>();
                    Script<Staff_ButtonCtrl>("Staff_ButtonCtrl");
                }
                break;
            case "endphoto":
                Sprite(Obj("EndPhoto"));
                Script<EndPhoto_ButtonCtrl>("EndPhoto_ButtonCtrl");
                break;
            default: throw new ArgumentException("no scene " + scene);
        }
    }

    public static void BuildPrefabs()
    {
        Engine.Prefabs["My"] = Engine.Asset(() => Character<Game_MyCtrl>("My", "1P", "LiftCol_1"));
        Engine.Prefabs["Enemy"] = Engine.Asset(() => Character<Game_EnemyCtrl>("Enemy", "Enemy", "LiftCol_E"));
        Engine.Prefabs["BGChip"] = Engine.Asset(() =>
        {
            GameObject go = Obj("BGChip");
            Sprite(go);
            go.AddComponent<BGChip>();
            return go;
        });
        Engine.Prefabs["Staff_Flame"] = Engine.Asset(() =>
        {
            GameObject go = Obj("Staff_Flame", 0, 1.2f);
            Sprite(go);
            go.AddComponent<Staff_FlameCtrl>().Chr = Art("Chr", 8);
            return go;
        });
        Engine.Prefabs["TitleSel_Enemy"] = Engine.Asset(() =>
        {
            GameObject go = Obj("TitleSel_Enemy");
            go.layer = FlyerLayer;
            Sprite(go);
            Box(go, 0.24f, 0.24f);
            var flyer = go.AddComponent<TitleSel_EnemyCtrl>();
            flyer.Chr = Art("Chr", 2);
            flyer.ckLM = new LayerMask[] { 1 << ButtonLayer, 1 << FlyerLayer };
            return go;
        });
        Engine.Prefabs["TitleSel_Clash"] = Engine.Asset(() =>
        {
            GameObject go = Obj("TitleSel_Clash");
            Sprite(go);
            go.AddComponent<TitleSel_ClashCtrl>().Chr = Art("Chr", 4);
            return go;
        });
    }

    // The player's and the enemies' prefab: drawn at one pixel per 0.01 units, with a one-pixel
    // sensor under the feet for lifts.
    static GameObject Character<T>(string name, string tag, string liftTag) where T : MonoBehaviour, new()
    {
        GameObject go = Obj(name);
        go.tag = tag;
        go.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        Sprite(go);
        Box(go, 16, 32);
        go.AddComponent<T>();
        GameObject lift = Obj("LiftCol", go.transform);
        lift.tag = liftTag;
        Box(lift, 1, 1);
        return go;
    }

    static void SoundManager()
    {
        GameObject go = Obj("SoundManager");
        var sm = go.AddComponent<global::SoundManager>();
        sm.bgmSource = go.AddComponent<AudioSource>();
        sm.seSource = go.AddComponent<AudioSource>();
        // The title tune (7) and the staff roll's (8) play once; the rest loop.
        sm.bgmloopf = Enumerable.Range(0, 11).Select(i => i != 7 && i != 8).ToArray();
        // Unity clips have no public constructor and take their length from the sound data; here
        // bgm_07 lasts 6 seconds, every other track 90, and each of the 34 sound effects 1.
        sm.bgmtrack = Enumerable.Range(0, 11).Select(i => new AudioClip($"bgm_{i:D2}", i == 7 ? 6 : 90)).ToArray();
        sm.setrack = Enumerable.Range(0, 34).Select(i => new AudioClip($"se_{i:D2}", 1)).ToArray();
    }

    static void Title()
    {
        // In Unity a Text draws only under a Canvas and comes with a RectTransform; these Text
        // objects sit on plain objects with no Canvas component above them.
        Obj("T_Press").AddComponent<Text>();
        Obj("T_Copyright").AddComponent<Text>();
        Sprite(Obj("Kigane", -2.8f, -0.6f));
        Sprite(Obj("Shirakane", -3.2f, -0.6f));
        Sprite(Obj("Enemy", -2.2f, -0.6f));
        Script<Title_ButtonCtrl>("Title_ButtonCtrl").Chr = Art("Chr", 17);
        GameObject link = Obj("T_Privacy", 1.5f, -1.05f);
        link.AddComponent<Text>().text = "Privacy Policy";
        Box(link, 0.8f, 0.2f);
        link.AddComponent<Title_PrivacyLink>();
    }

    static void TitleSel()
    {
        GameObject back = Obj("TitleSel_ButtonCtrl");
        Sprite(back);
        var sel = back.AddComponent<TitleSel_ButtonCtrl>();
        sel.backChr = Art("backChr", 13);
        sel.grapChr = Art("grapChr", 5);
        sel.ckLM = 1 << ButtonLayer;

        GameObject main = Obj("Menu_Main");
        Sprite(Obj("Menu_G", Obj("Menu_B", main.transform).transform), "grapChr_0");
        Buttons(main, 3);
        GameObject file = Obj("Menu_File");
        GameObject canvas = Obj("Menu_Canvas", file.transform);
        for (int i = 0; i < 8; i++) Obj("T_Button_" + i, canvas.transform).AddComponent<Text>();
        Buttons(file, 9);
        Buttons(Obj("Menu_Option_A"), 4);
        Buttons(Obj("Menu_Option_P"), 4);
        foreach (var (menu, buttons) in new[] { ("Menu_KConfig", 4), ("Menu_KConfigQ", 2), ("Menu_KConfiging", 0) })
        {
            GameObject go = Obj(menu);
            Obj("T_Title_0", go.transform).AddComponent<Text>();
            Buttons(go, buttons);
        }
        Buttons(Obj("Menu_Volume"), 9);
        GameObject test = Obj("Menu_STest");
        Obj("T_Title_1", test.transform).AddComponent<Text>();
        Obj("T_Title_3", test.transform).AddComponent<Text>();
        Buttons(test, 7);
        SelectCircle();
    }

    static void Game()
    {
        GameObject main = Obj("BGParent_Main");
        main.AddComponent<BGParent>();
        main.AddComponent<Game_FieldScrl>();
        main.AddComponent<Game_StageInit>().bgChr = Art("bgChr", 13);
        main.AddComponent<Game_WarpJudge>().stChr = Art("stChr", 8);
        var pause = main.AddComponent<Game_PauseCtrl>();
        pause.charaChr = Art("charaChr", 2);
        pause.lifeChr = Art("lifeChr", 8);
        pause.equipChr = Art("equipChr", 13);
        Sprite(Obj("backg"));
        Obj("EnemyParent").AddComponent<Game_EnemyBorn>();
        GameObject life = Obj("Life", -1.9f, 1.05f);
        foreach (string n in new[] { "LifeG", "LifeB", "LifeL", "LifeR" }) Sprite(Obj(n, life.transform));
        Sprite(Obj("DarkFade")).enabled = false;
        foreach (string menu in new[] { "Menu_NM", "Menu_YM" })
        {
            GameObject top = Obj("Menu_T", Obj(menu).transform);
            Sprite(Obj("Menu_Chara", top.transform));
            GameObject bar = Obj("Menu_Life", top.transform);
            foreach (string n in new[] { "Menu_LifeG", "Menu_LifeB", "Menu_LifeL", "Menu_LifeR" }) Sprite(Obj(n, bar.transform));
            for (int i = 0; i < 6; i++) Sprite(Obj("Menu_Equip_" + i, top.transform));
            if (menu == "Menu_YM")
            {
                GameObject radar = Obj("Menu_Ladar", top.transform);
                Sprite(Obj("Menu_Ladar_P", radar.transform));
                for (int i = 0; i < 26; i++) Sprite(Obj("Menu_Ladar_" + i, radar.transform));
            }
        }
        GameObject hint = Obj("Hint", 0, 0.9f);
        Sprite(hint);
        hint.AddComponent<Game_HintCtrl>().hiChr = Art("hiChr", 12);
        GameObject buttons = Obj("Game_GetButton");
        buttons.AddComponent<Game_GetButton>().ckLM = Enumerable.Range(0, 6).Select(i => (LayerMask)(1 << (PadLayer + i))).ToArray();
        // The pad: arrows at the lower left, jump and pause at the lower right.
        float[,] at = { { -1.5f, -0.5f }, { -1.5f, -1.0f }, { -1.8f, -0.75f }, { -1.2f, -0.75f }, { 1.6f, -0.9f }, { 1.6f, 1.0f } };
        for (int i = 0; i < 6; i++)
        {
            GameObject pad = Obj(Pads[i], at[i, 0], at[i, 1]);
            pad.layer = PadLayer + i;
            Sprite(pad);
            Box(pad, 0.3f, 0.3f);
            pad.AddComponent<GPadErase>();
        }
    }

    // A character of a cutscene, standing on the floor line.
    static void Actor(string name, float x) => Sprite(Obj(name, x, -0.6f));

    static void SelectCircle()
    {
        GameObject go = Obj("SelectCircle");
        Sprite(go);
        go.AddComponent<SelectCircleCtrl>().Chr = Art("Chr", 3);
    }

    // Menu buttons, tagged Button_0 up to Button_(n-1), in two columns.
    static void Buttons(GameObject menu, int n)
    {
        for (int i = 0; i < n; i++) Button(menu.transform, i, menu.name + "_Button_" + i);
    }

    static void Button(Transform parent, int i, string name)
    {
        GameObject go = Obj(name, parent);
        go.transform.position = new Vector3(i % 2 == 0 ? -0.5f : 0.5f, 0.8f - i / 2 * 0.4f, 0);
        go.tag = "Button_" + i;
        go.layer = ButtonLayer;
        Box(go, 0.8f, 0.3f);
    }

    static T Script<T>(string name) where T : MonoBehaviour, new() => Obj(name).AddComponent<T>();

    static GameObject Obj(string name, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Obj(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static SpriteRenderer Sprite(GameObject go, string sprite = null)
    {
        SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
        sr.sprite = new Sprite(sprite ?? go.name);
        return sr;
    }

    static SpriteRenderer Sprite(GameObject go, Color color)
    {
        SpriteRenderer sr = Sprite(go);
        sr.color = color;
        return sr;
    }

    static void Box(GameObject go, float w, float h) => go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);

    /// <summary>
    /// Unity makes sprites from textures with Sprite.Create and has no constructor taking a name;
    /// here Art("Chr", 3) gives blank sprites named Chr_0, Chr_1 and Chr_2.
    /// </summary>
    static Sprite[] Art(string field, int n) => Enumerable.Range(0, n).Select(i => new Sprite(field + "_" + i)).ToArray();
}
