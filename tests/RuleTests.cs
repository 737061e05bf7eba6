/*
 * Checks the rules the screens rest on: title and key-setup input, the keys read during play, the
 * fade override, tile collision, screen exits, the save format, spawning and damage timing. Most
 * tests load slot 0, built by Slot at a chosen area. They then drive input or call game methods
 * directly, namely SpHitBG through Hit, SaveFile and EnemyBorn. Results are read back from
 * statics, the prefs file and the player. Hit reuses the player's probe object, so reading
 * My.GetSHB() right after Hit sees that call's flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules the jobs rest on: inputs, settings, collision, exits, saves, spawns and damage.</summary>
public class RuleTests
{
    [Fact]
    public void Title_also_starts_on_a_click_on_empty_space()
    {
        using var p = new Play("title");
        // A click at world position 0, 0.5, away from every button, also starts the game.
        p.Do("wait 1", "click 0 0.5");
        Assert.True(p.Saw("se se_02"));
        p.WaitScene("titlesel", 50);
    }

    [Fact]
    public void Key_config_refuses_a_key_not_in_the_table_and_a_repeated_pad_button()
    {
        using var p = new Play("title");
        p.ToMenu();
        p.Do("wait 1", "click Button_1", "click Button_0", "click Button_0", "click Button_1");
        // F1 is refused with the error sound, and the prompt stays on the first key.
        p.Do("press F1");
        Assert.Equal(1, p.Count("se se_04"));
        Assert.Equal("「上キー」\nを割り当てよう", Text("T_Title_0"));
        p.Do("press W", "press S", "press A", "press D", "press Space", "press P", "click Button_1", "click Button_1");
        // The second press of the same pad button is refused, so the prompt stays on the last pad
        // entry.
        p.Do("press JoystickButton2", "press JoystickButton2");
        Assert.Equal(2, p.Count("se se_04"));
        Assert.Equal("「ポーズボタン」\nを割り当てよう", Text("T_Title_0"));
    }

    [Fact]
    public void The_game_reads_the_configured_keys_pad_buttons_and_stick()
    {
        using var p = new Play("title", Slot(0) + "KeyConfig_0_2=0\nKeyConfig_0_4=91\nKeyConfig_1_0=2\n");
        p.LoadSlot(0);
        float x = My.GetPos().x;
        // Once the left key is reassigned, the arrow no longer moves the player.
        p.Do("hold LeftArrow", "wait 5", "release LeftArrow");
        Assert.Equal(x, My.GetPos().x);
        p.Do("hold A", "wait 5", "release A");
        Assert.True(My.GetPos().x < x);
        // Each jump is followed by 60 frames so the player lands before the next one. Space and
        // the configured pad button each count as one jump sound.
        p.Do("press Space", "wait 60", "press JoystickButton2", "wait 60");
        Assert.Equal(2, p.Count("se se_08"));
        x = My.GetPos().x;
        // The stick axis moves the player right, as the keys do.
        p.Do("wait 60", "axis X_1P 1", "wait 5", "axis X_1P 0");
        Assert.True(My.GetPos().x > x);
        // An unassigned key makes no jump, so the count stays at 2.
        p.Do("press Z", "wait 2");
        Assert.Equal(2, p.Count("se se_08"));
    }

    [Fact]
    public void A_fade_out_overrides_a_fade_in_that_is_still_running_and_the_screen_ends_black()
    {
        using var p = new Play("badend");
        p.Do("wait 10");
        // Forcing the fade-out ten frames into the fade-in clears the fade-in flag on the next
        // frame. Alpha is then expected at 31/40.
        FadeChange.isFadeOut = true;
        p.Do("wait 1");
        Assert.Equal((false, true, 31 / 40f), (FadeChange.isFadeIn, FadeChange.isFadeOut, Sprite("Fade").color.a));
        // Twenty frames later both flags are clear and the cover is fully black.
        p.Do("wait 20");
        Assert.Equal((false, false, 1f), (FadeChange.isFadeIn, FadeChange.isFadeOut, Sprite("Fade").color.a));
    }

    // The player's probe points, as Game_MyCtrl.SetChara leaves them.
    static readonly float[] Px = { -6, 5, -2, 1, -8, -8, 7, 7, 0 }, Py = { -22, -22, 9, 9, -16, 3, -16, 3, 0 };

    /// <summary>
    /// Passes the same velocity twice and the probe arrays Px and Py, then returns the player's own
    /// probe object with its results.
    /// </summary>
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
            // Falling from 72 at -4.5 would reach 67.5, so it is snapped up to the floor at 70 and
            // the vertical flag is set.
            Game_SpHitBG land = Hit(1400, 72, 0, -4.5f);
            Assert.Equal((1400f, 70f, true), (land.ret_x, land.ret_y, land.ret_vhrec[0]));
            // The wall at columns 25 and 26, from either side, sets the horizontal flag.
            Assert.Equal((656f, true), (Hit(660, 70, -5, 0).ret_x, My.GetSHB().ret_vhrec[1]));
            Assert.Equal((593f, true), (Hit(590, 70, 5, 0).ret_x, My.GetSHB().ret_vhrec[1]));
            // The one-way floor at columns 50 to 53 holds from above and lets a jump through.
            Assert.Equal(118f, Hit(1260, 120, 0, -4.5f).ret_y);
            // From 90 going up by 5 the body passes through to 95. From 114, slightly below the
            // top, a slow fall is still lifted to 118.
            Assert.Equal(95f, Hit(1260, 90, 0, 5).ret_y);
            Assert.Equal(118f, Hit(1260, 114, 0, -0.1875f).ret_y);
            // The bar at columns 10 to 12 is stood on with the body's middle.
            Assert.Equal(125f, Hit(276, 126, 0, -4).ret_y);
            Assert.Equal(2, My.GetJump());
        }
        using var q = new Play("title", Slot(44, cchange: true));
        q.LoadSlot(0);
        // The block at columns 2 to 4 is a ceiling, which is not a horizontal hit.
        Assert.Equal((87f, false), (Hit(84, 86, 0, 5).ret_y, My.GetSHB().ret_vhrec[1]));
    }

    [Fact]
    public void Top_and_bottom_exits_pick_the_w_row_of_their_screen_and_keep_the_offset()
    {
        using var p = new Play("title", Slot(1));
        p.LoadSlot(0);
        // Area 1 is 2 screens wide and 1 high: rows are top 0-1, right 2, bottom 3-4, left 5.
        Hit(500, 240, 0, 0);
        Assert.Equal(new[] { 0, 0 * 408 + 92, 1 }, Game_WarpJudge.warpp);
        // Touching y 0 picks area 18 with the middle value 1 * 408 + 92 and direction -1.
        Hit(500, 0, 0, 0);
        Assert.Equal(new[] { 18, 1 * 408 + 92, -1 }, Game_WarpJudge.warpp);
        // A fall out of the bottom comes in at the top of the next area.
        p.WaitFor(() => Game_WarpJudge.area == 18, 100);
        // The player enters area 18 at the same x, 500, just inside the top at 239.
        Assert.Equal(new Vector2(500, 239), My.GetPos());
    }

    [Fact]
    public void Save_keeps_equipment_as_bit_masks_and_counts_the_switch_and_the_ending_in_its_percentage()
    {
        using var p = new Play("title", Slot(44, cchange: true));
        p.LoadSlot(0);
        // Six items in row 0 give mask 63. Items 6 to 12 in row 1 give 8192 - 64 = 8128.
        for (int i = 0; i < 6; i++) Game_WarpJudge.equip[0, i] = true;
        for (int i = 6; i < 13; i++) Game_WarpJudge.equip[1, i] = true;
        Game_WarpJudge.endinged = true;
        var wj = Obj("BGParent_Main").GetComponent<Game_WarpJudge>();
        wj.SaveFile();
        Assert.Contains("File_0_Equip_0=63\nFile_0_Equip_1=8128\n", p.Prefs);
        // With the switch and the ending set, the percentage is 55.
        Assert.Contains("File_0_Per=55\n", p.Prefs);
        Game_WarpJudge.cchange = false;
        Game_WarpJudge.mychara = 1;
        // Clearing the switch and changing the character drops it to 53.
        wj.SaveFile();
        Assert.Contains("File_0_Per=53\n", p.Prefs);
    }

    [Fact]
    public void Objects_spawn_inside_the_window_or_as_the_scroll_reaches_them_unless_collected()
    {
        using (var p = new Play("title", Slot(44, cchange: true)))
        {
            p.LoadSlot(0);
            // At the start the shooter (column 3) and the item (10) are in the window; the boss (27) is not.
            Assert.Single(Enemies(2));
            // The item is counted by an ID of zero or more.
            Assert.Single(Enemies(10), e => e.GetID() >= 0);
            Assert.Empty(Enemies(12));
            // Holding right scrolls the screen until the boss's column comes into reach.
            p.Do("hold RightArrow");
            // A scroll of up to 3 a frame passes the edge within the frame.
            p.WaitFor(() => Enemies(12).Any());
            // The boss spawns once scrx is within one of 27 * 24 - 455, which is 193.
            Assert.InRange(Game_FieldScrl.scrx, 27 * 24 - 456, 27 * 24 - 454);
        }
        // Bit 0 of row 1 marks the item as collected, so it never spawns.
        using var q = new Play("title", Slot(44, equip1: 1, cchange: true));
        q.LoadSlot(0);
        Assert.DoesNotContain(Enemies(10), e => e.GetID() >= 0);
    }

    [Fact]
    public void After_a_hit_the_player_is_safe_for_a_while_and_a_stomped_boss_cannot_be_hit_again_at_once()
    {
        using var p = new Play("title", Slot(0, life: 9, lifeMax: 9));
        p.LoadSlot(0);
        var born = Obj("EnemyParent").GetComponent<Game_EnemyBorn>();
        Vector2 at = My.GetPos();
        // An enemy spawned 30 to the right and 10 below touches the player. Life goes from 9 to 8.
        born.EnemyBorn(-1, 0, at.x + 30, at.y - 10, null, new float[2]);
        p.WaitFor(() => Game_WarpJudge.mylife[0] == 8, 60);
        p.Do("wait 60");
        // Sixty more frames leave life at 8 because the invincibility counter is still running. It
        // then runs down to 0 within 200 frames.
        Assert.Equal(8, Game_WarpJudge.mylife[0]);
        Assert.True(My.GetMuteki() > 0);
        p.WaitFor(() => My.GetMuteki() == 0, 200);

        // The boss is spawned to the left, and the player is dropped onto it twice.
        Game_EnemyCtrl boss = born.EnemyBorn(-1, 12, at.x - 150, at.y - 10, null, new float[] { 0, 0 }).GetComponent<Game_EnemyCtrl>();
        p.Do("wait 2");
        DropOn(boss);
        // The first stomp takes its life to 3.
        p.WaitFor(() => boss.GetLife() == 3, 30);
        DropOn(boss);
        p.Do("wait 20");
        // A second stomp within 20 frames leaves it at 3 because the boss's own counter is
        // running.
        Assert.Equal(3, boss.GetLife());
        Assert.True(boss.GetMuteki() > 0);
    }

    [Fact]
    public void The_climber_keeps_to_its_wall_and_the_swimmers_to_their_water_until_stomped()
    {
        using var p = new Play("title", Slot(1, life: 9, lifeMax: 9));
        p.LoadSlot(0);
        // Between the water (columns 10 to 17) and the climber's step (columns 22 and 23).
        My.SetPos(new Vector2(460, 70));
        p.Do("wait 30");
        var kinds = new[] { 3, 7, 8 }.Select(n => Enemies(n).Single()).ToArray();
        var seen = kinds.Select(e => new System.Collections.Generic.List<Vector2>()).ToArray();
        for (int f = 0; f < 200; f++)
        {
            p.Do("wait 1");
            for (int i = 0; i < 3; i++) seen[i].Add(kinds[i].GetPos());
        }
        (float, float) Span(int i, System.Func<Vector2, float> axis) => (seen[i].Min(axis), seen[i].Max(axis));
        // The climber goes up and down beside the step; the swimmers across and up and down the water.
        Assert.Equal((516f, 516f), Span(0, v => v.x));
        // Over 200 frames the climber keeps x 516 and moves 24 to 48 up and down.
        Assert.InRange(Span(0, v => v.y).Item2 - Span(0, v => v.y).Item1, 24, 48);
        // The first swimmer stays at y 60 and ranges across.
        Assert.Equal((60f, 60f), Span(1, v => v.y));
        Assert.InRange(Span(1, v => v.x).Item1, 240, 350);
        Assert.InRange(Span(1, v => v.x).Item2, 400, 432);
        // The second stays at x 372 and moves 40 to 50 up and down.
        Assert.Equal((372f, 372f), Span(2, v => v.x));
        Assert.InRange(Span(2, v => v.y).Item2 - Span(2, v => v.y).Item1, 40, 50);
        foreach (Game_EnemyCtrl e in kinds)
        {
            // Each enemy gets up to five stomps, 10 frames apart. All three must die, each playing
            // the defeat sound once.
            for (int i = 0; i < 5 && !e.GetDie(); i++) { DropOn(e); p.Do("wait 10"); }
            Assert.True(e.GetDie());
        }
        Assert.Equal(3, p.Count("se se_25"));
    }

    static void DropOn(Game_EnemyCtrl enemy)
    {
        // Puts the player 30 above the enemy with zero velocity, so it falls onto it.
        My.SetPos(new Vector2(enemy.GetPos().x, enemy.GetPos().y + 30));
        My.SetCVec(new Vector2(0, 0));
    }
}
