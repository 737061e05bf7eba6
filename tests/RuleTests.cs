using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules the jobs rest on: inputs, settings, collision, exits, saves, spawns and damage.</summary>
public class RuleTests
{
    [Theory]
    [InlineData("press JoystickButton0")]
    [InlineData("click 0 0.5")]
    public void Title_also_starts_on_pad_button_0_or_a_click_on_empty_space(string input)
    {
        using var p = new Play("title");
        p.Do("wait 1", input);
        Assert.True(p.Saw("se se_02"));
        p.WaitScene("titlesel", 50);
    }

    [Fact]
    public void Key_config_refuses_a_key_not_in_the_table_a_click_and_a_repeated_pad_button()
    {
        using var p = new Play("title");
        p.ToMenu();
        p.Do("wait 1", "click Button_1", "click Button_0", "click Button_0", "click Button_1");
        p.Do("press F1", "click 0 0");
        Assert.Equal(2, p.Count("se se_04"));
        Assert.Equal("「上キー」\nを割り当てよう", Text("T_Title_0"));
        p.Do("press W", "press S", "press A", "press D", "press Space", "press P", "click Button_1", "click Button_1");
        p.Do("press JoystickButton2", "press JoystickButton2");
        Assert.Equal(3, p.Count("se se_04"));
        Assert.Equal("「ポーズボタン」\nを割り当てよう", Text("T_Title_0"));
    }

    [Fact]
    public void The_game_reads_the_configured_keys_pad_buttons_and_stick()
    {
        using var p = new Play("title", Slot(0) + "KeyConfig_0_2=0\nKeyConfig_0_4=91\nKeyConfig_1_0=2\n");
        p.LoadSlot(0);
        float x = My.GetPos().x;
        p.Do("hold LeftArrow", "wait 5", "release LeftArrow");
        Assert.Equal(x, My.GetPos().x);
        p.Do("hold A", "wait 5", "release A");
        Assert.True(My.GetPos().x < x);
        p.Do("press Space", "wait 60", "press JoystickButton2", "wait 60");
        Assert.Equal(2, p.Count("se se_08"));
        x = My.GetPos().x;
        p.Do("wait 60", "axis X_1P 1", "wait 5", "axis X_1P 0");
        Assert.True(My.GetPos().x > x);
        p.Do("press Z", "wait 2");
        Assert.Equal(2, p.Count("se se_08"));
    }

    [Fact]
    public void Key_table_looks_up_both_ways_and_answers_unknown_keys()
    {
        var kcs = new KeyCodeSetter();
        for (int i = 0; i < KeyCodeSetter.b_keyc.Length; i++)
        {
            Assert.Equal(i, kcs.KKeyToNum(kcs.KNumToKey(i)));
            Assert.Equal(kcs.KNumToKey(i), kcs.KStrToKey(kcs.KNumToStr(i)));
        }
        Assert.Equal((101, "Enter", KeyCode.UpArrow), (kcs.KKeyToNum(KeyCode.Z), kcs.KKeyToStr(KeyCode.Return), kcs.KStrToKey("↑")));
        Assert.Equal((-1, "", -1, KeyCode.None), (kcs.KKeyToNum(KeyCode.F1), kcs.KKeyToStr(KeyCode.F1), kcs.KStrToNum("?!"), kcs.KStrToKey("?!")));
        Assert.Equal((8, "03ボタン", KeyCode.JoystickButton19), (kcs.PKeyToNum(KeyCode.JoystickButton8), kcs.PNumToStr(3), kcs.PStrToKey("19ボタン")));
        Assert.Equal((-1, "", -1, KeyCode.None), (kcs.PKeyToNum(KeyCode.Z), kcs.PKeyToStr(KeyCode.Z), kcs.PStrToNum("x"), kcs.PStrToKey("x")));
    }

    [Fact]
    public void A_fade_out_overrides_a_fade_in_that_is_still_running_and_the_screen_ends_black()
    {
        using var p = new Play("badend");
        p.Do("wait 10");
        FadeChange.isFadeOut = true;
        p.Do("wait 1");
        Assert.Equal((false, true, 31 / 40f), (FadeChange.isFadeIn, FadeChange.isFadeOut, Sprite("Fade").color.a));
        p.Do("wait 20");
        Assert.Equal((false, false, 1f), (FadeChange.isFadeIn, FadeChange.isFadeOut, Sprite("Fade").color.a));
    }

    // The player's probe points, as Game_MyCtrl.SetChara leaves them.
    static readonly float[] Px = { -6, 5, -2, 1, -8, -8, 7, 7, 0 }, Py = { -22, -22, 9, 9, -16, 3, -16, 3, 0 };

    static Game_SpHitBG Hit(float x, float y, float vx, float vy)
    {
        Game_SpHitBG shb = My.GetSHB();
        shb.SpHitBG(-1, x, y, vx, vy, vx, vy, null, 0, -4, 8, 20, Px, Py);
        return shb;
    }

    [Fact]
    public void Collision_snaps_to_floors_walls_ceilings_bars_and_one_way_floors_only_from_above()
    {
        using (var p = new Play("title", Slot(0)))
        {
            p.LoadSlot(0);
            Game_SpHitBG land = Hit(1400, 72, 0, -4.5f);
            Assert.Equal((1400f, 70f, true), (land.ret_x, land.ret_y, land.ret_vhrec[0]));
            // The wall at columns 25 and 26, from either side.
            Assert.Equal(656f, Hit(660, 70, -5, 0).ret_x);
            Assert.Equal(593f, Hit(590, 70, 5, 0).ret_x);
            // The one-way floor at columns 50 to 53 holds from above and lets a jump through.
            Assert.Equal(118f, Hit(1260, 120, 0, -4.5f).ret_y);
            Assert.Equal(95f, Hit(1260, 90, 0, 5).ret_y);
            Assert.Equal(118f, Hit(1260, 114, 0, -0.1875f).ret_y);
            // The bar at columns 10 to 12 is stood on with the body's middle.
            Assert.Equal(125f, Hit(276, 126, 0, -4).ret_y);
            Assert.Equal(2, My.GetJump());
        }
        using var q = new Play("title", Slot(44, cchange: true));
        q.LoadSlot(0);
        // The block at columns 2 to 4 is a ceiling.
        Assert.Equal(87f, Hit(84, 86, 0, 5).ret_y);
    }

    [Fact]
    public void Exits_pick_the_w_row_of_their_edge_and_screen_and_keep_the_offset()
    {
        using var p = new Play("title", Slot(44, cchange: true));
        p.LoadSlot(0);
        // Area 44 is 2 screens wide and 1 high: rows are top 0-1, right 2, bottom 3-4, left 5.
        for (int i = 0; i < 6; i++) { Game_StageInit.fldwp[i, 0] = 100 + i; Game_StageInit.fldwp[i, 1] = i; }
        Hit(500, 240, 0, 0);
        Assert.Equal(new[] { 101, 1 * 408 + 92, 1 }, Game_WarpJudge.warpp);
        Hit(500, 0, 0, 0);
        Assert.Equal(new[] { 104, 4 * 408 + 92, -1 }, Game_WarpJudge.warpp);
        Hit(816, 70, 0, 0);
        Assert.Equal(new[] { 102, 1, 2 * 240 + 70 }, Game_WarpJudge.warpp);
        Hit(0, 70, 0, 0);
        Assert.Equal(new[] { 105, -1, 5 * 240 + 70 }, Game_WarpJudge.warpp);
        Assert.Equal(2, Game_WarpJudge.gamef);
        Assert.True(FadeChange.isFadeOut);
    }

    [Fact]
    public void Save_keeps_equipment_as_bit_masks_with_its_percentage_and_loads_them_back()
    {
        using (var p = new Play("title", Slot(44, cchange: true)))
        {
            p.LoadSlot(0);
            for (int i = 0; i < 6; i++) Game_WarpJudge.equip[0, i] = true;
            for (int i = 6; i < 13; i++) Game_WarpJudge.equip[1, i] = true;
            Game_WarpJudge.endinged = true;
            var wj = Obj("BGParent_Main").GetComponent<Game_WarpJudge>();
            wj.SaveFile();
            Assert.Contains("File_0_Equip_0=63\nFile_0_Equip_1=8128\n", p.Prefs);
            Assert.Contains("File_0_Per=55\n", p.Prefs);
            Game_WarpJudge.cchange = false;
            Game_WarpJudge.mychara = 1;
            wj.SaveFile();
            Assert.Contains("File_0_Per=53\n", p.Prefs);
            Game_WarpJudge.mychara = 0;
            wj.SaveFile();
            Assert.Contains("File_0_Per=51\n", p.Prefs);
        }
        using var q = new Play("title", "File_0_Per=1\nFile_0_Area=44\nFile_0_CChange=1\nFile_0_Equip_0=63\nFile_0_Equip_1=8128\n");
        q.LoadSlot(0);
        Assert.Equal(Enumerable.Range(0, 26).Select(i => i < 6 || i >= 19),
                     Enumerable.Range(0, 26).Select(i => Game_WarpJudge.equip[i / 13, i % 13]));
    }

    [Fact]
    public void Objects_spawn_inside_the_window_or_as_the_scroll_reaches_them_unless_collected()
    {
        using (var p = new Play("title", Slot(44, cchange: true)))
        {
            p.LoadSlot(0);
            // At the start the shooter (column 3) is in the window; the item (20) and boss (27) are not.
            Assert.Single(Enemies(2));
            Assert.DoesNotContain(Enemies(10), e => e.GetID() >= 0);
            p.Do("hold RightArrow");
            // A scroll of up to 3 a frame passes the edge within the frame.
            p.WaitFor(() => Enemies(10).Any(e => e.GetID() >= 0));
            Assert.InRange(Game_FieldScrl.scrx, 20 * 24 - 456, 20 * 24 - 454);
            Assert.Empty(Enemies(12));
            p.WaitFor(() => Enemies(12).Any());
            Assert.InRange(Game_FieldScrl.scrx, 27 * 24 - 456, 27 * 24 - 454);
        }
        using var q = new Play("title", Slot(44, equip1: 1, cchange: true));
        q.LoadSlot(0);
        q.Do("hold RightArrow", "wait 60");
        Assert.True(Game_FieldScrl.scrx > 20 * 24 - 456);
        Assert.DoesNotContain(Enemies(10), e => e.GetID() >= 0);
    }

    [Fact]
    public void Enemy_contact_costs_one_life_then_safety_and_a_stomp_beats_it_while_a_boss_takes_hits_apart()
    {
        using var p = new Play("title", Slot(0, life: 9, lifeMax: 9));
        p.LoadSlot(0);
        var born = Obj("EnemyParent").GetComponent<Game_EnemyBorn>();
        Vector2 at = My.GetPos();
        born.EnemyBorn(-1, 0, at.x + 30, at.y - 10, null, new float[2]);
        p.WaitFor(() => Game_WarpJudge.mylife[0] == 8, 60);
        p.Do("wait 60");
        Assert.Equal(8, Game_WarpJudge.mylife[0]);
        Assert.True(My.GetMuteki() > 0);
        p.WaitFor(() => My.GetMuteki() == 0, 200);

        GameObject walker = born.EnemyBorn(-1, 0, at.x - 60, at.y - 10, null, new float[2]);
        DropOn(walker.GetComponent<Game_EnemyCtrl>());
        p.WaitFor(() => walker.GetComponent<Game_EnemyCtrl>().GetDie(), 30);
        Assert.True(My.GetCVec().y > 0);
        Assert.Equal(8, Game_WarpJudge.mylife[0]);

        Game_EnemyCtrl boss = born.EnemyBorn(-1, 12, at.x - 150, at.y - 10, null, new float[] { 0, 0 }).GetComponent<Game_EnemyCtrl>();
        p.Do("wait 2");
        DropOn(boss);
        p.WaitFor(() => boss.GetLife() == 3, 30);
        DropOn(boss);
        p.Do("wait 20");
        Assert.Equal(3, boss.GetLife());
        Assert.True(boss.GetMuteki() > 0);
    }

    static void DropOn(Game_EnemyCtrl enemy)
    {
        My.SetPos(new Vector2(enemy.GetPos().x, enemy.GetPos().y + 30));
        My.SetCVec(new Vector2(0, 0));
    }

    [Theory]
    [InlineData("demo_2", 1, 18, 444, 118, "bgm bgm_04", "hiChr_3")]
    [InlineData("demo_3", 0, 44, 204, 70, "bgm bgm_01", "hiChr_0")]
    public void New_games_start_at_each_kind_of_start_point_with_the_palette_music_and_hints(string cutscene, int chara, int area, float x, float y, string music, string hint)
    {
        using var p = new Play("title", "File_0_Per=1\n");
        p.ToMenu();
        p.Do("wait 1", "click Button_0", "click Button_0");
        p.WaitScene("game");
        Engine.LoadScene(cutscene);
        p.WaitScene("game", 700);
        p.WaitFor(() => Game_WarpJudge.gamef == 1);
        p.Do("wait 1");
        Assert.Equal((chara, area), (Game_WarpJudge.mychara, Game_WarpJudge.area));
        Assert.Equal(new Vector2(x, y), My.GetPos());
        Assert.True(p.Saw(music));
        Assert.Equal(hint, Sprite("Hint").sprite.name);
    }
}
