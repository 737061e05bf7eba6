/*
 * Drives the game through the Play host with one scenario per test. Each test builds a Play for a
 * starting scene, in some cases with a save made by Slot. It then feeds commands through Do (hold,
 * release, press, wait, click, touch), Tap, WaitFor and WaitScene. It checks the static fields of
 * Game_WarpJudge, Game_StageInit and Game_FieldScrl, as well as sprites, texts, the Prefs text and
 * what Saw and Count report. Where a test needs a second Play, the first one's using block ends
 * before the next is built.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test for each job of the game, its endings and the phone.</summary>
public class GameJobTests
{
    [Fact]
    public void Play_starts_on_the_ground_runs_scrolls_jumps_and_lands_with_music_and_a_hint()
    {
        using var p = new Play("title");
        p.NewGame();
        // A new game starts at (1524, 70), and y 70 is the height the landing check below must
        // return to.
        Assert.Equal(new Vector2(1524, 70), My.GetPos());
        Assert.True(p.Saw("bgm bgm_01"));
        Assert.True(p.Saw("se se_06"));
        Assert.Equal("hiChr_2", Sprite("Hint").sprite.name);
        int scroll = Game_FieldScrl.scrx;
        p.Do("hold LeftArrow", "wait 60", "release LeftArrow");
        // From x 1524, sixty frames of LeftArrow must end between 1350 and 1400, a move of 124 to
        // 174 units, about 2 to 3 a frame.
        Assert.InRange(My.GetPos().x, 1350, 1400);
        Assert.True(Game_FieldScrl.scrx < scroll);
        Assert.True(p.Saw("se se_07"));
        p.Do("hold Z", "wait 20", "release Z");
        // Twenty frames of held Z must both log se_08 and lift y above 120, at least 50 over the
        // start height of 70.
        Assert.True(p.Saw("se se_08") && My.GetPos().y > 120);
        p.WaitFor(() => My.GetJump() == 0);
        Assert.Equal(70, My.GetPos().y);
        Assert.True(p.Saw("se se_09"));
    }

    [Fact]
    public void Enemies_from_the_stage_table_are_stomped_and_shoot_and_shots_cost_life()
    {
        // Area 18 with the character that magma does not hurt.
        using var p = new Play("title", Slot(18, chara: 1, equip1: 2));
        p.LoadSlot(0);
        Game_EnemyCtrl walker = Enemies(0).Single();
        p.WaitFor(() => walker.GetPos().x > My.GetPos().x - 66);
        p.Do("hold Z");
        p.WaitFor(() => walker.GetDie(), 80);
        p.Do("release Z");
        Assert.True(p.Saw("se se_25"));
        Assert.Equal(3, Game_WarpJudge.mylife[1]);
        // Counts se_24 first, so the wait below needs a new shot rather than one logged earlier.
        int shots = p.Count("se se_24");
        p.WaitFor(() => p.Count("se se_24") > shots);
        Assert.NotEmpty(Enemies(14));
        // The hopper and the shots come on until one touches.
        p.WaitFor(() => Game_WarpJudge.mylife[1] == 2);
        Assert.True(p.Saw("se se_12"));
    }

    [Fact]
    public void Item_raises_equipment_and_max_life_and_the_save_point_heals_and_saves()
    {
        using var p = new Play("title", Slot(0, life: 1));
        p.LoadSlot(0);
        p.Do("hold LeftArrow", "wait 42", "release LeftArrow", "hold Z", "wait 30", "release Z");
        p.Do("hold LeftArrow", "wait 14", "release LeftArrow", "wait 5");
        Assert.True(p.Saw("se se_23"));
        Assert.True(Game_WarpJudge.equip[0, 6]);
        Assert.Equal(4, Game_WarpJudge.mylifem[0]);
        p.Do("hold RightArrow");
        p.WaitFor(() => My.GetPos().x >= 1400);
        p.Do("release RightArrow", "wait 2");
        Assert.True(p.Saw("se se_22"));
        Assert.Equal(4, Game_WarpJudge.mylife[0]);
        // 64 is 1 << 6, the same flag as equip[0, 6] above; the trailing newline keeps the match
        // from taking a longer value such as 640.
        Assert.Contains("File_0_Equip_0=64\n", p.Prefs);
        Assert.Contains("File_0_MyLife_0=4\n", p.Prefs);
        Assert.Contains("File_0_Per=3\n", p.Prefs);
    }

    [Theory]
    [InlineData(0, "demo_1")]
    [InlineData(1, "demo_3")]
    public void Edges_warp_by_the_w_table_and_area_44_without_the_switch_plays_a_cutscene(int chara, string cutscene)
    {
        using var p = new Play("title", Slot(5, chara, equip0: 1));
        p.LoadSlot(0);
        p.Do("hold LeftArrow");
        // Walking left out of area 5 enters area 0 at x 1631; walking right from there re-enters
        // area 5 at x 1.
        p.WaitFor(() => Game_WarpJudge.area == 0);
        Assert.Equal(new Vector2(1631, 70), My.GetPos());
        p.Do("release LeftArrow", "hold RightArrow");
        p.WaitFor(() => Game_WarpJudge.area == 5);
        Assert.Equal(new Vector2(1, 70), My.GetPos());
        // Presses Z every 21 frames (a press plus 20 waited), at most 30 times, while the scene is
        // still game, then expects the cutscene given by the chara column.
        for (int i = 0; i < 30 && Engine.SceneName == "game"; i++) p.Do("press Z", "wait 20");
        p.WaitScene(cutscene);
    }

    [Fact]
    public void Pause_shows_life_equipment_and_radar_and_switches_character_unless_busy()
    {
        // equip0: 16 sets only bit 4, so slot 4 and slot 0 are expected to show different sprites
        // below.
        using var p = new Play("title", Slot(44, life: 2, equip0: 16, cchange: true));
        p.LoadSlot(0);
        // The game reads the buttons a frame after they are taken.
        p.Do("press Return", "wait 1");
        Assert.True(Game_WarpJudge.pausef && Active("Menu_YM") && !Active("Life"));
        Assert.Equal("charaChr_0", Sprite("Menu_Chara").sprite.name);
        // Compared as strings: Vector2 formats with 0.###, so sizes match to three decimals
        // instead of needing equal floats.
        Assert.Equal(new Vector2(16, 16).ToString(), Sprite("Menu_LifeG").size.ToString());
        Assert.Equal("equipChr_5", Sprite("Menu_Equip_4").sprite.name);
        Assert.Equal("equipChr_0", Sprite("Menu_Equip_0").sprite.name);
        Assert.False(Sprite("Menu_Ladar_4").enabled);
        p.Do("press Z", "wait 1");
        Assert.Equal(1, Game_WarpJudge.mychara);
        Assert.Equal("charaChr_1", Sprite("Menu_Chara").sprite.name);
        // Once SetKiga0(true) is set, the same Z press must log se_04 and leave mychara at 1.
        My.SetKiga0(true);
        p.Do("press Z", "wait 1");
        Assert.True(p.Saw("se se_04"));
        Assert.Equal(1, Game_WarpJudge.mychara);
        p.Do("press Return", "wait 1");
        Assert.True(!Game_WarpJudge.pausef && Active("Life") && !Active("Menu_YM"));
    }

    [Fact]
    public void Abilities_of_the_first_character_grab_launch_glide_and_kick()
    {
        // equip0: 15 sets bits 0 to 3, the four flags that the boss test sets through equip[0,
        // id].
        using var p = new Play("title", Slot(0, life: 9, lifeMax: 9, equip0: 15));
        p.LoadSlot(0);
        // Wall grab on tile 3, and a jump from it.
        My.SetPos(new Vector2(30 * 24 + 12, 70));
        p.Do("press Z");
        p.WaitFor(() => My.GetKiga0(), 30);
        Assert.True(p.Saw("se se_14"));
        p.Do("wait 10", "press Z");
        Assert.False(My.GetKiga0());
        // Bar launch from tile 6.
        My.SetPos(new Vector2(20 * 24 + 12, 70));
        p.WaitFor(() => My.GetJump() == 0 && My.GetBarJumpStand());
        p.Do("press Z");
        Assert.True(p.Saw("se se_16"));
        p.WaitFor(() => My.GetPos().y > 200, 60);
        Assert.True(p.Saw("se se_17"));
        // Glide: a held jump falls slowly.
        p.WaitFor(() => My.GetJump() == 0, 200);
        p.Do("hold Z", "wait 40");
        Assert.True(My.GetKiga2());
        // -0.375 is exactly representable as a float, so an exact compare can pass.
        Assert.Equal(-0.375f, My.GetCVec().y);
        p.Do("release Z");
        // Wall kick off the wall at columns 25 and 26.
        My.SetPos(new Vector2(27 * 24 + 8, 70));
        p.WaitFor(() => My.GetJump() == 0);
        // Z and LeftArrow start together; the second Z comes 10 frames later, and the kick must
        // then make GetCVec's x positive.
        p.Do("press Z", "hold LeftArrow", "wait 10", "press Z", "release LeftArrow");
        Assert.True(My.GetKiga3() && My.GetCVec().x > 0);
        Assert.True(p.Saw("se se_19"));
    }

    [Fact]
    public void Abilities_of_the_second_character_ghost_on_a_bar_and_smash_blocks()
    {
        using var p = new Play("title", Slot(18, chara: 1, life: 9, lifeMax: 9, equip1: 7));
        p.LoadSlot(0);
        // Ghost: standing on the bar (tile 1), down turns it on and up turns it off.
        My.SetPos(new Vector2(7 * 24 + 12, 180));
        p.WaitFor(() => My.GetJump() == 2);
        p.Do("press DownArrow");
        Assert.True(My.GetShira0());
        Assert.True(p.Saw("se se_20"));
        p.Do("wait 10", "press UpArrow", "wait 1");
        Assert.False(My.GetShira0());
        // Smash: walking into the breakable tile 5 breaks it.
        My.SetPos(new Vector2(22 * 24 + 12, 118));
        p.Do("hold RightArrow", "wait 30", "release RightArrow");
        Assert.True(p.Saw("se se_21"));
        // 4 * 34 + 24 = 160 is the fld index that must be 0 after the smash.
        Assert.Equal(0, Game_StageInit.fld[4 * 34 + 24]);
    }

    [Fact]
    public void Spikes_and_magma_cost_life_and_at_zero_the_character_bursts_and_the_game_is_over()
    {
        using (var spikes = new Play("title", Slot(0, life: 3)))
        {
            spikes.LoadSlot(0);
            My.SetPos(new Vector2(1020, 70));
            spikes.Do("hold LeftArrow", "wait 10");
            Assert.Equal(2, Game_WarpJudge.mylife[0]);
            Assert.True(spikes.Saw("se se_12"));
        }
        using var p = new Play("title", Slot(18, life: 2));
        p.LoadSlot(0);
        p.Do("wait 1");
        Assert.Equal(1, Game_WarpJudge.mylife[0]);
        // A hit stuns for 10 frames, then 134 frames of safety.
        p.Do("wait 143");
        Assert.Equal(1, Game_WarpJudge.mylife[0]);
        p.Do("wait 1");
        Assert.Equal(0, Game_WarpJudge.mylife[0]);
        Assert.True(p.Saw("se se_13") && p.Saw("bgm stop"));
        Assert.Equal(24, Enemies(15).Count);
        p.WaitScene("over", 300);
        Assert.Equal(7, Over_ButtonCtrl.s_distn);
    }

    [Fact]
    public void Bosses_are_stomped_down_and_drop_their_items_and_the_final_boss_fights_only_with_all_of_them()
    {
        // Bosses 0 to 3 in areas 5, 2, 3 and 4, with 4, 6, 8 and 10 lives.
        foreach (var (area, id) in new[] { (5, 0), (2, 1), (3, 2), (4, 3) })
        {
            using var p = new Play("title", Slot(area, life: 9, lifeMax: 9));
            p.LoadSlot(0);
            Game_EnemyCtrl boss = Enemies(12).Single();
            Assert.True(p.Saw("bgm bgm_06"));
            StompDown(p, boss);
            // Each boss logs 4 + 2 * id stomps: the boss of area 4, id 3, gives 4 + 6 = 10.
            Assert.Equal(4 + 2 * id, p.Count("se se_25"));
            // The drop is the kind-10 entry whose GetID is -1; standing on it for 2 frames sets
            // equip[0, id].
            Game_EnemyCtrl item = Enemies(10).Single(e => e.GetID() == -1);
            My.SetPos(item.GetPos());
            p.Do("wait 2");
            Assert.True(Game_WarpJudge.equip[0, id]);
        }
        // Area 44 with cchange and no items: walking right sets clearf and reaches demo_4 without
        // the fight, and the save then holds area 5 and Endinged=1.
        using (var q = new Play("title", Slot(44, cchange: true)))
        {
            q.LoadSlot(0);
            q.Do("hold RightArrow");
            q.WaitFor(() => Game_WarpJudge.clearf, 200);
            q.Do("release RightArrow");
            q.WaitScene("demo_4", 300);
            Assert.Contains("File_0_Area=5\n", q.Prefs);
            Assert.Contains("File_0_Endinged=1\n", q.Prefs);
        }
        // Item 18, the last one, lies by the right exit of area 18, which leads to area 44.
        using var r = new Play("title", Slot(18, life: 9, lifeMax: 9, equip0: 8191, equip1: 8191 - 32, cchange: true));
        r.LoadSlot(0);
        r.Do("hold RightArrow");
        // Presses Z up to 20 times, 30 frames apart, while the area is still 18, with RightArrow
        // held.
        for (int i = 0; i < 20 && Game_WarpJudge.area == 18; i++) r.Do("press Z", "wait 30");
        r.WaitFor(() => Game_WarpJudge.area == 44, 100);
        Assert.True(Game_WarpJudge.equip[1, 5]);
        r.WaitFor(() => Enemies(12).Any(), 300);
        r.Do("release RightArrow");
        int stomps = r.Count("se se_25");
        StompDown(r, Enemies(12).Single());
        // The final boss must take 25 stomps, counted from the se_25 total taken just before.
        Assert.Equal(25, r.Count("se se_25") - stomps);
        r.WaitScene("demo_4", 300);
        r.WaitScene("staff", 5000);
    }

    /// <summary>
    /// Runs up to 80 rounds of 100 frames (8000 in all). Each round sets the current character's
    /// life to 9, places the position given by My.SetPos 40 units above the boss, and waits. The
    /// loop ends once boss.gameObject compares equal to null, which by the engine's Object equality
    /// also holds for a destroyed object.
    /// </summary>
    static void StompDown(Play p, Game_EnemyCtrl boss)
    {
        for (int i = 0; i < 80 && boss.gameObject != null; i++)
        {
            Game_WarpJudge.mylife[Game_WarpJudge.mychara] = 9;
            My.SetPos(new Vector2(boss.GetPos().x, boss.GetPos().y + 40));
            p.Do("wait 100");
        }
    }

    [Fact]
    public void Game_over_continues_from_the_save_or_goes_to_the_title()
    {
        // Starting directly on the over scene with a save, Button_0 must resume in the saved area
        // 18 as character 1.
        using (var p = new Play("over", Slot(18, chara: 1, cchange: true)))
        {
            p.Do("wait 1", "click Button_0");
            p.WaitScene("game");
            p.Do("wait 1");
            Assert.Equal(18, Game_WarpJudge.area);
            Assert.Equal(1, Game_WarpJudge.mychara);
        }
        // With no save given, Button_1 leads back to the title.
        using var q = new Play("over");
        q.Do("wait 1", "click Button_1");
        q.WaitScene("title");
    }

    [Fact]
    public void Cutscenes_lead_on_to_the_game_as_the_next_character_and_the_endings()
    {
        using (var p = new Play("demo_1"))
        {
            p.WaitScene("demo_2");
            p.WaitScene("game");
            p.WaitFor(() => Game_WarpJudge.gamef == 1);
            p.Do("wait 1");
            // One tuple compare checks character, area and cchange together.
            Assert.Equal((1, 18, false), (Game_WarpJudge.mychara, Game_WarpJudge.area, Game_WarpJudge.cchange));
            Assert.Equal(new Vector2(444, 118), My.GetPos());
            Assert.True(p.Saw("bgm bgm_04"));
            Assert.Equal("hiChr_3", Sprite("Hint").sprite.name);
        }
        using (var p = new Play("demo_3"))
        {
            p.WaitScene("game");
            p.WaitFor(() => Game_WarpJudge.gamef == 1);
            p.Do("wait 1");
            Assert.Equal((0, 44, true), (Game_WarpJudge.mychara, Game_WarpJudge.area, Game_WarpJudge.cchange));
            Assert.Equal(new Vector2(204, 70), My.GetPos());
            Assert.True(p.Saw("bgm bgm_01"));
        }
        using (var p = new Play("demo_4"))
        {
            p.WaitScene("demo_5");
            p.WaitScene("badend");
        }
        using (var p = new Play("demo_5"))
        {
            // i / 13 and i % 13 walk both rows of 13 flags, setting all 26. Unlike the demo_4 run
            // above, which reached badend, this run must reach staff.
            for (int i = 0; i < 26; i++) Game_WarpJudge.equip[i / 13, i % 13] = true;
            p.WaitScene("staff");
        }
    }

    [Fact]
    public void Staff_roll_shows_eleven_credits_a_held_key_speeds_it_and_a_key_ends_the_photo()
    {
        using var p = new Play("staff");
        var shown = new System.Collections.Generic.HashSet<string>();
        // Steps one frame at a time, at most 3500, and collects each distinct non-empty Talk_Lines
        // text. The loop stops as soon as the scene changes, so Engine.Frame is then the frame on
        // which endphoto began.
        for (int i = 0; i < 3500 && Engine.SceneName == "staff"; i++)
        {
            p.Do("wait 1");
            if (Active("Talk_Lines") && Text("Talk_Lines") != "") shown.Add(Text("Talk_Lines"));
        }
        Assert.Equal(11, shown.Count);
        Assert.Equal("endphoto", Engine.SceneName);
        Assert.Equal(3477, Engine.Frame);
        p.Do("wait 41", "press Space");
        p.WaitScene("title", 50);

        using var fast = new Play("staff");
        // Holding Space must reach endphoto within 1900 frames, against 3477 without it.
        fast.Do("hold Space");
        fast.WaitScene("endphoto", 1900);
    }

    [Fact]
    public void Bad_end_ignores_keys_while_it_fades_in_then_goes_to_the_title_on_a_key()
    {
        using var p = new Play("badend");
        // The Space on frame 5 must log nothing; the press 36 frames later must log se_03.
        p.Do("wait 4", "press Space", "wait 36");
        Assert.False(p.Saw("se se_03"));
        p.Do("press Space");
        Assert.True(p.Saw("se se_03"));
        p.WaitScene("title", 50);
    }

    [Fact]
    public void Phone_says_tap_fits_the_camera_uses_options_A_and_is_played_by_taps_and_the_touch_pad()
    {
        using (var p = new Play("title", platform: RuntimePlatform.Android, width: 1080, height: 1920))
        {
            p.Do("wait 1");
            Assert.Equal("画面をタップだ！", Text("T_Press"));
            // 1920 / 30 = 64 and 1080 / 50 = 21.6, so the expected size is 64 / 21.6 * 1.2 ≈
            // 3.556.
            Assert.Equal(1920 / 30f / (1080 / 50f) * 1.2f, Obj("Main Camera").GetComponent<Camera>().orthographicSize);
            // Tap takes either screen pixels as "x y" or an object name such as Button_1.
            p.Tap("0 0");
            p.WaitScene("titlesel");
            p.Do("wait 1");
            p.Tap("Button_1");
            Assert.True(Active("Menu_Option_A"));
            p.Tap("Button_3");
            p.Tap("Button_0");
            p.Tap("Button_0");
            p.WaitScene("demo_0");
            p.Do("wait 60");
            // Taps up to 7 times, 24 frames apart, while demo_0 lasts.
            for (int i = 0; i < 7 && Engine.SceneName == "demo_0"; i++) { p.Tap("0 0"); p.Do("wait 24"); }
            p.WaitScene("game", 100);
            p.WaitFor(() => Game_WarpJudge.gamef == 1);
            Assert.True(Sprite("GPad_Left").enabled);
            float x = My.GetPos().x;
            p.Do("touch GPad_Left", "wait 10", "untouch");
            Assert.True(My.GetPos().x < x - 10);
        }
        // On the default platform set by a Play without a platform argument, the GPad_Left sprite
        // must be disabled.
        using var desktop = new Play("title", Slot(0));
        desktop.LoadSlot(0);
        Assert.False(Sprite("GPad_Left").enabled);
    }
}
