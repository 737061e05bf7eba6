/*
 * Drives the logo, title, main menu, option, sound test and story screens through Play, one test
 * per job, and checks each one against sprites, texts, statics, the prefs file and the host's log.
 * Each test builds a fresh Play, so statics are restored and prefs hold only the text passed in.
 * Saw and Count match log lines by substring. Log lines carry a leading frame number, which the
 * logo test uses to pin its timing.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test for each job of the logo, title, menu and story screens.</summary>
public class MenuJobTests
{
    [Fact]
    public void Logo_plays_music_fades_in_and_out_and_loads_the_title_at_frame_240()
    {
        using var p = new Play("rogo", "BGMVolume=1\n");
        // At BGMVolume=1 the music is expected at volume 0.25, logged on frame 1. After 41 frames
        // the fade cover is still fully clear.
        p.Do("wait 41");
        Assert.True(p.Saw("1 bgm bgm_00 vol 0.25"));
        Assert.Equal(0f, Sprite("Fade").color.a);
        Assert.Equal("rogo", Sprite("rogo").sprite.name);
        // Frame 239 has started the fade-out, but the scene has not changed yet. One more frame
        // makes the cover opaque and loads the title on frame 240.
        p.Do("wait 198");
        Assert.True(FadeChange.isFadeOut);
        p.Do("wait 1");
        Assert.Equal(1f, Sprite("Fade").color.a);
        Assert.True(p.Saw("240 scene title"));

        // With a saved percentage in slot 3, the logo screen shows a character picture instead of
        // the logo from its first frame.
        using var saved = new Play("rogo", "File_3_Per=12\n");
        saved.Do("wait 1");
        Assert.StartsWith("Chr_", Sprite("rogo").sprite.name);
    }

    [Fact]
    public void Title_shows_its_texts_runs_the_parade_loads_settings_and_Return_goes_on()
    {
        // The title reads prefs on its first frame into Title_ButtonCtrl's static key and pad
        // tables. BGMVolume=3 gives 0.75, three times the 0.25 that level 1 gives in the logo
        // test.
        using var p = new Play("title", "KeyConfig_0_4=91\nKeyConfig_1_1=6\nBGMVolume=3\nSEVolume=1\n");
        p.Do("wait 1");
        Assert.Contains("クリック", Text("T_Press"));
        // The year comes from the clock, so the check is built from DateTime.Now.
        Assert.EndsWith(DateTime.Now.Year.ToString(), Text("T_Copyright"));
        Assert.Equal(91, Title_ButtonCtrl.keyconf[0, 4]);
        Assert.Equal(6, Title_ButtonCtrl.padconf[0, 1]);
        Assert.True(p.Saw("bgm bgm_07 vol 0.75"));
        // The parade figure moves right, so its x grows over ten frames.
        float x = Obj("Kigane").transform.position.x;
        p.Do("wait 10");
        Assert.True(Obj("Kigane").transform.position.x > x);
        p.Do("press Return");
        Assert.True(p.Saw("se se_02 vol 0.375"));
        // The scene change follows the start sound and must finish within 50 frames.
        p.WaitScene("titlesel", 50);
    }

    [Fact]
    public void Privacy_link_opens_its_address_and_does_not_start_the_game()
    {
        using var p = new Play("title");
        // The link logs its address, never plays the start sound, and 60 frames later the scene is
        // still the title.
        p.Do("wait 1", "click T_Privacy", "wait 60");
        Assert.True(p.Saw("url https://apps.example/unity/privacy"));
        Assert.False(p.Saw("se se_02"));
        Assert.Equal("title", Engine.SceneName);
    }

    [Fact]
    public void Main_menu_opens_file_select_and_options_animates_when_idle_and_goes_back_to_the_title()
    {
        using var p = new Play("titlesel");
        p.Do("wait 1", "click Button_0");
        Assert.True(Active("Menu_File"));
        p.Do("click Button_8", "click Button_1");
        Assert.True(Active("Menu_Option_P"));
        // The idle animation counts from the last click. After 1799 quiet frames the picture is
        // still the first one.
        p.Do("click Button_3", "wait 1799");
        Assert.Equal("grapChr_0", Sprite("Menu_G").sprite.name);
        // The 1800th frame switches the picture and plays its sound.
        p.Do("wait 1");
        Assert.True(p.Saw("se se_32"));
        Assert.Equal("grapChr_1", Sprite("Menu_G").sprite.name);
        p.Do("click Button_2");
        p.WaitScene("title", 50);
    }

    [Fact]
    public void Save_slot_starts_the_story_when_empty_and_loads_the_saved_game_otherwise()
    {
        using (var empty = new Play("titlesel"))
        {
            // Slot buttons are numbered two apart, as LoadSlot's n * 2 shows, so Button_2 is slot
            // 1. Empty, it starts the story and filen records slot 1.
            empty.Do("wait 1", "click Button_0", "click Button_2");
            empty.WaitScene("demo_0", 50);
            Assert.Equal(1, Game_WarpJudge.filen);
        }
        // equip1: 5 is binary 101, so items 0 and 2 of row 1 are set and item 1 is not. Life and
        // max life are stored under the saved character, index 1.
        using var p = new Play("title", Slot(5, chara: 1, life: 2, lifeMax: 4, equip1: 5, cchange: true));
        p.LoadSlot(0);
        Assert.Equal(5, Game_WarpJudge.area);
        Assert.Equal(1, Game_WarpJudge.mychara);
        Assert.Equal(new[] { 2, 4 }, new[] { Game_WarpJudge.mylife[1], Game_WarpJudge.mylifem[1] });
        Assert.True(Game_WarpJudge.equip[1, 0] && !Game_WarpJudge.equip[1, 1] && Game_WarpJudge.equip[1, 2]);
        Assert.True(Game_WarpJudge.cchange);
        // The game resumes on the area's save point.
        Assert.Equal(new Vector2(1 * 24 + 12, 2 * 24 + 22), My.GetPos());
    }

    [Fact]
    public void Delete_button_held_300_frames_ticks_and_removes_the_slot()
    {
        string other = "File_1_Per=7\n";
        using var p = new Play("titlesel", Slot(0) + other);
        // The delete button is held down. At 299 frames slot 0's keys are still in prefs.
        p.Do("wait 1", "click Button_0", "mousedown Button_1", "wait 299");
        Assert.Contains("File_0_", p.Prefs);
        // On frame 300 only slot 0's lines are removed, and the other slot's line is left exactly
        // as it was. The hold has played 20 ticks and one removal sound, and the slot button is
        // labelled for a new game again.
        p.Do("wait 1", "mouseup");
        Assert.Equal(other, p.Prefs.Replace("\r", ""));
        Assert.Equal(20, p.Count("se se_00"));
        Assert.True(p.Saw("se se_31"));
        Assert.Equal("[1] 始めから", Text("T_Button_0"));
    }

    [Fact]
    public void Key_config_takes_six_keys_and_two_pad_buttons_shows_and_saves_them_and_resets()
    {
        using var p = new Play("title");
        p.ToMenu();
        // Opens key setup through the options. It then takes six keys in the order the later
        // display lists them, and after two more clicks two pad buttons.
        p.Do("wait 1", "click Button_1", "click Button_0", "click Button_0", "click Button_1");
        p.Do("press W", "press S", "press A", "press D", "press Space", "press P");
        p.Do("click Button_1", "click Button_1", "press JoystickButton2", "press JoystickButton5");
        // Each input is saved on its own KeyConfig line, with row 0 for keys and row 1 for pad
        // buttons.
        Assert.Contains("KeyConfig_0_0=98\nKeyConfig_0_1=88\nKeyConfig_0_2=0\nKeyConfig_0_3=26\nKeyConfig_0_4=91\nKeyConfig_0_5=73\n" +
                        "KeyConfig_1_0=2\nKeyConfig_1_1=5", p.Prefs.Replace("\r", ""));
        p.Do("click Button_0");
        Assert.Equal("上　：W\n下　：S\n左　：A\n右　：D\n跳　：スペース\n停止：P", Text("T_Title_0"));
        // Reset removes every KeyConfig line from prefs and puts the key table back to its
        // starting values.
        p.Do("click Button_0", "click Button_3");
        Assert.DoesNotContain("KeyConfig", p.Prefs);
        Assert.Equal(new[,] { { 96, 30, 62, 82, 101, 80 } }, Title_ButtonCtrl.keyconf);
    }

    [Fact]
    public void Volume_sets_music_and_effect_levels_and_confirm_saves_them()
    {
        using var p = new Play("title");
        p.ToMenu();
        // With no saved levels, the music source is at 0.75 once the volume screen is open.
        p.Do("wait 1", "click Button_1", "click Button_1", "click Button_3");
        Assert.Equal(0.75f, Obj("SoundManager").GetComponent<SoundManager>().bgmSource.volume);
        p.Do("click Button_5");
        Assert.True(p.Saw("se se_00 vol 0.375"));
        // Confirm writes both levels to prefs and returns to the option menu.
        p.Do("click Button_8");
        Assert.Contains("BGMVolume=3\nSEVolume=1", p.Prefs.Replace("\r", ""));
        Assert.True(Active("Menu_Option_P"));
    }

    [Fact]
    public void Sound_test_steps_and_plays_tracks_picks_at_random_and_leaves()
    {
        using var p = new Play("titlesel");
        p.Do("wait 1", "click Button_1", "click Button_2");
        Assert.True(p.Saw("bgm stop"));
        // The shown track number runs one above the bgm index. After two steps it shows 01, and
        // playing it logs bgm_00.
        p.Do("click Button_0", "click Button_1", "click Button_1");
        Assert.Equal("01", Text("T_Title_1"));
        p.Do("click Button_2");
        Assert.True(p.Saw("bgm bgm_00"));
        p.Do("click Button_3", "click Button_5");
        // Effect numbers are shown as the se index itself, so 33 plays se_33.
        Assert.Equal("33", Text("T_Title_3"));
        Assert.True(p.Saw("se se_33"));
        // A right click picks at random. The check reads the shown number back and matches the
        // newest log line, so it holds for any pick.
        p.Do("rclick Button_2");
        Assert.Contains($"bgm bgm_{int.Parse(Text("T_Title_1")) - 1:D2}", p.Log[^1]);
        p.Do("rclick Button_5");
        Assert.Contains("se se_" + Text("T_Title_3"), p.Log[^1]);
        p.Do("click Button_6");
        Assert.True(Active("Menu_Option_P"));
    }

    [Theory]
    [InlineData("titlesel")]
    [InlineData("over")]
    public void Flyer_clicked_bursts_into_eight_pieces(string scene)
    {
        using var p = new Play(scene);
        // In both scenes the flyer appears by itself, and the test waits up to 600 frames for it.
        p.WaitFor(() => Active("TitleSel_Enemy(Clone)"));
        p.Do("click TitleSel_Enemy(Clone)");
        Assert.True(p.Saw("se se_33"));
        // The burst makes clash pieces with eight distinct clh values. The flyer itself is gone
        // one frame later.
        Assert.Equal(8, Engine.All("TitleSel_Clash(Clone)").Select(o => o.GetComponent<TitleSel_ClashCtrl>().clh).Distinct().Count());
        p.Do("wait 1");
        Assert.False(Active("TitleSel_Enemy(Clone)"));
    }

    [Fact]
    public void Pseudo_cursor_shows_on_arrows_moves_clicks_with_Return_and_hides_for_the_mouse()
    {
        using var p = new Play("titlesel");
        // An arrow key shows the pseudo cursor.
        p.Do("wait 1", "press DownArrow");
        Assert.True(Sprite("SelectCircle").enabled);
        // The expected spot, checked to three decimals, comes after 17 frames moving up and left
        // and 10 more moving up.
        p.Do("hold UpArrow", "hold LeftArrow", "wait 17", "release LeftArrow", "wait 10", "release UpArrow");
        Assert.Equal(-0.51f, Obj("SelectCircle").transform.position.x, 3);
        Assert.Equal(0.81f, Obj("SelectCircle").transform.position.y, 3);
        // Return clicks whatever the cursor is over, here the file-slot button.
        p.Do("press Return");
        Assert.True(Active("Menu_File"));
        // Any mouse movement hides the cursor again.
        p.Do("move 1 1", "wait 1");
        Assert.False(Sprite("SelectCircle").enabled);
    }

    [Fact]
    public void Story_shows_seven_pages_a_key_skips_one_and_the_game_follows()
    {
        using var p = new Play("titlesel");
        p.Do("wait 1", "click Button_0", "click Button_0");
        p.WaitScene("demo_0");
        // The first page shows 60 frames after the scene loads.
        p.Do("wait 60");
        for (int page = 0; page < 7; page++)
        {
            Assert.Equal("Chr_" + page, Sprite("Story").sprite.name);
            // Each key press plus 25 frames turns one page, from Chr_0 to Chr_6.
            p.Do("press Space", "wait 25");
        }
        // After the seventh page the game loads with the music stopped and starts in area 0.
        p.WaitScene("game", 60);
        Assert.True(p.Saw("bgm stop"));
        p.Do("wait 1");
        Assert.Equal(0, Game_WarpJudge.area);
    }
}
