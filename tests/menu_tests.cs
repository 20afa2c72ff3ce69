/*
 * Drives main_menu through menu_scene and checks what the stubs print, the prefs saved to file and
 * static fields such as GameManager.level_no. Each test builds a fresh scene, feeds inputs one
 * frame at a time through Run, and asserts on the returned lines. Prefs set before Build are the
 * ones Awake and Start read. An input ending in R names a Rect field of main_menu, which Frame
 * clicks at its centre, while 1280x800 serves as a frame with no click, used only to see what is
 * drawn.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share static state, don't run in parallel.
public class menu_tests
{
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before each one: deleting the prefs
    /// file makes every test a first start, and the writer catches all that is printed from Build
    /// on.
    /// </summary>
    public menu_tests()
    {
        File.Delete("playerprefs.txt");
        Console.SetOut(output);
    }

    // Runs a frame for each input and returns what was printed since the last call.
    string Run(params string[] inputs)
    {
        foreach (string input in inputs)
        {
            menu_scene.Frame(input);
        }
        // Clearing after reading makes the next Run return only new lines; a Run with no inputs
        // returns just what Build printed.
        string lines = output.ToString();
        output.GetStringBuilder().Clear();
        return lines;
    }

    /// <summary>
    /// Splitting gives one more piece than there are matches: "a,b,c" split on "," gives 3 pieces,
    /// so 2.
    /// </summary>
    static int Count(string lines, string part) => lines.Split(part).Length - 1;

    [Fact]
    public void first_start_saves_defaults_and_asks_for_ads()
    {
        menu_scene.Build();
        Assert.Contains("AdsManager OnLoadingGameplay", Run());
        // With no prefs file, Start has saved one unlocked level and a "0" for each of the five
        // shields.
        Assert.Equal(1, PlayerPrefs.GetInt("levels_unlocked"));
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal("0", PlayerPrefs.GetString("shield_" + i));
        }
    }

    [Fact]
    public void saved_mutes_start_with_the_active_look()
    {
        // Set before Build so that the menu's Start reads both mutes.
        PlayerPrefs.SetString("Sound", "yes");
        PlayerPrefs.SetString("Music", "yes");
        menu_scene.Build();
        string lines = Run("settings_btnR");
        // GUI.Button prints active when the style's normal is the same object as its active state.
        Assert.Contains("Button sound_btn \"\" active", lines);
        Assert.Contains("Button music_btn \"\" active", lines);
    }

    [Fact]
    public void main_menu_is_drawn_scaled_to_the_screen()
    {
        menu_scene.Build();
        string lines = Run("1920x1080");
        Assert.Contains("DrawTexture bg (0,0,1920,1080)", lines);
        foreach (string part in new[] { "title", "play_btn", "settings_btn", "rate_us_btn", "more_games_btn", "hover_watchBtn", "share_btn", "close_btn" })
        {
            // The spaces around the name keep rate_us_btn from matching inside quit_rate_us_btn.
            Assert.Contains(" " + part + " ", lines);
        }
    }

    [Fact]
    public void missions_open_by_levels_unlocked()
    {
        // With 20 levels unlocked, exactly one mission button is still drawn locked.
        PlayerPrefs.SetInt("levels_unlocked", 20);
        menu_scene.Build();
        string lines = Run("play_btnR");
        Assert.Contains("Button mission_selection_btn[1]", lines);
        Assert.Equal(1, Count(lines, "Button missionb_selection_locked_btn"));
        // Clicking the third mission plays the click sound but draws no level button.
        lines = Run("mission_selection_btnR[2]");
        Assert.Contains("PlayOneShot click", lines);
        Assert.DoesNotContain("level_btn", lines);
        Run("back_btnR");
        Assert.Contains("Button play_btn", Run("1280x800"));
    }

    [Fact]
    public void levels_open_up_to_levels_unlocked_and_hand_the_level_on()
    {
        PlayerPrefs.SetInt("levels_unlocked", 13);
        menu_scene.Build();
        // With 13 unlocked, the second mission shows three open levels and seven locked; the
        // trailing space counts only the style named exactly level_btn.
        string lines = Run("play_btnR", "mission_selection_btnR[1]");
        Assert.Contains("AdsManager OnExit", lines);
        Assert.Equal(3, Count(lines, "Button level_btn "));
        Assert.Equal(7, Count(lines, "Button level_locked_btn"));
        Assert.Contains("Label customStyles[2] \"3\"", lines);
        Run("back_btnR");
        Assert.Contains("Button mission_selection_btn[1]", Run("1280x800"));
        // Level button 3 of the second mission hands level 13 on, after which no button is drawn
        // even on a play click.
        lines = Run("mission_selection_btnR[1]", "level_btnR[3]");
        Assert.Contains("AdsManager ShowInterstitial", lines);
        Assert.Equal(13, GameManager.level_no);
        Assert.DoesNotContain("Button", Run("play_btnR"));
    }

    [Fact]
    public void settings_flip_sound_and_music()
    {
        menu_scene.Build();
        // soundR and music_btnR each flip one setting, so two rounds go from unmuted to muted and
        // back.
        Run("settings_btnR", "soundR", "music_btnR");
        Assert.Equal("yes", PlayerPrefs.GetString("Sound"));
        Assert.Equal("yes", PlayerPrefs.GetString("Music"));
        Assert.True(GameManager1.isSoundMute && GameManager1.isMusicMute);
        string lines = Run("soundR", "music_btnR");
        Assert.Contains("Button sound_btn \"\" active", lines);
        Assert.Contains("Button music_btn \"\" active", lines);
        Assert.Equal("no", PlayerPrefs.GetString("Sound"));
        Assert.Equal("no", PlayerPrefs.GetString("Music"));
        Assert.False(GameManager1.isSoundMute || GameManager1.isMusicMute);
        // Leaving through both back buttons shows the two styles as focused and opens the privacy
        // policy page.
        lines = Run("privatePolicy_backR", "settings_backR");
        Assert.Contains("Button sound_btn \"\" focused", lines);
        Assert.Contains("Button music_btn \"\" focused", lines);
        Assert.Contains("OpenURL http://www.studio.example/privacypolicy.html", lines);
        Assert.Contains("Button play_btn", Run("1280x800"));
    }

    [Fact]
    public void rate_us_opens_the_store_page()
    {
        menu_scene.Build();
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game.main", Run("rate_us_btnR"));
    }

    [Fact]
    public void more_games_shows_its_view_and_stops_the_menu()
    {
        menu_scene.Build();
        // The menu is disabled here, so Call skips its Update and OnGUI and no Button line is
        // printed.
        Assert.Contains("SetActive moreGames True", Run("more_games_btnR"));
        Assert.DoesNotContain("Button", Run("play_btnR", "Escape"));
        menu_scene.menu.enabled = true;
        // The Escape came while the menu was disabled, so re-enabling it shows no quit dialog.
        Assert.DoesNotContain("quit_bg", Run("1280x800"));
    }

    [Fact]
    public void share_hands_on_the_store_link()
    {
        menu_scene.Build();
        Assert.Contains("Share https://play.google.com/store/apps/details?id=com.example.game.main", Run("share_btnR"));
    }

    [Fact]
    public void quit_dialog_buttons()
    {
        menu_scene.Build();
        string lines = Run("close_btnR");
        Assert.Contains("DrawTexture quit_bg", lines);
        Assert.Contains("AdsManager OnExit", lines);
        Run("no_btnR");
        Assert.DoesNotContain("quit_bg", Run("1280x800"));
        // no_btn closes the dialog and a later close and yes_btn quits.
        Assert.Contains("Quit", Run("close_btnR", "yes_btnR"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game.main", Run("quit_rate_us_btnR"));
        string[] games = { "one", "two", "three&hl=en" };
        for (int i = 0; i < 3; i++)
        {
            // hot_games_btnR holds three rects; index i opens the store page of games[i].
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game." + games[i], Run($"hot_games_btnR[{i}]"));
        }
    }

    [Fact]
    public void escape_closes_the_innermost_panel_else_toggles_quit()
    {
        menu_scene.Build();
        Run("settings_btnR");
        // Escape closes the innermost open panel: settings, then the level list back to the main
        // menu, then the mission list; on the bare menu it opens and then closes the quit dialog.
        Assert.DoesNotContain("sound_btn", Run("Escape"));
        Run("play_btnR", "mission_selection_btnR[0]");
        string lines = Run("Escape");
        Assert.DoesNotContain("level_btn", lines);
        Assert.Contains("Button play_btn", lines);
        Run("play_btnR");
        Assert.DoesNotContain("mission_selection_btn", Run("Escape"));
        Assert.Contains("quit_bg", Run("Escape"));
        Assert.DoesNotContain("quit_bg", Run("Escape"));
    }

    [Fact]
    public void reward_adds_coins_and_shows_its_messages()
    {
        PlayerPrefs.SetInt("total_coins", 250);
        menu_scene.Build();
        // Finished is a public main_menu method: it adds 100 coins, 250 to 350, and shows its
        // popup in place of the main menu.
        string lines = Run("Finished");
        Assert.Equal(350, PlayerPrefs.GetInt("total_coins"));
        Assert.Contains("Label customStyles[17] \"Awarded with 100 coins.\"", lines);
        Assert.Contains("Label customStyles[17] \"Congratulations!!!\"", lines);
        Assert.DoesNotContain("play_btn", lines);
        Assert.Contains("Rewarded close", Run("rewardedclose_btnR"));
        lines = Run("1280x800");
        Assert.Contains("Button play_btn", lines);
        Assert.DoesNotContain("Congratulations", lines);
        // A second reward closed from the popup leaves 350 + 100 = 450 in the store component.
        Run("Finished", "congrats_bar_popUp_closeR");
        Assert.Equal(450, menu_scene.menu.GetComponent<store>().total_coins);
        Assert.Contains("AdsManager OnExit", Run("watchVideo"));
    }

    [Fact]
    public void start_play_loads_the_game_with_a_level()
    {
        PlayerPrefs.SetInt("levels_unlocked", 13);
        menu_scene.Build();
        GameManager.level_no = 5;
        // From the main menu start_play replaces 5 with 13, the unlocked count; after a mission is
        // opened it keeps 12 but still replaces 0.
        string lines = Run("start_play");
        Assert.Equal(13, GameManager.level_no);
        Assert.Contains("AdsManager HideBanner", lines);
        Assert.Contains("LoadLevelAsync 1", lines);
        Assert.Contains("Label customStyles[18] \"Loading...\" (620,380,0,0)", lines);
        Assert.DoesNotContain("Button", lines);
        menu_scene.Build();
        Run("play_btnR", "mission_selection_btnR[1]");
        GameManager.level_no = 12;
        Run("start_play");
        Assert.Equal(12, GameManager.level_no);
        GameManager.level_no = 0;
        Run("start_play");
        Assert.Equal(13, GameManager.level_no);
    }

    [Fact]
    public void click_plays_unless_sound_is_muted()
    {
        menu_scene.Build();
        Assert.Contains("PlayOneShot click", Run("share_btnR"));
        // click_sound reads the pref at each Click, so setting it after Build mutes the very next
        // click.
        PlayerPrefs.SetString("Sound", "yes");
        Assert.DoesNotContain("PlayOneShot", Run("share_btnR"));
    }

    [Fact]
    public void shield_choice_focuses_one_shield()
    {
        PlayerPrefs.SetInt("shield_1", 3);
        menu_scene.Build();
        // No input opens the shield panel, so its private flag is set by reflection.
        typeof(main_menu).GetField("is_shield_selection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu_scene.menu, true);
        string lines = Run("1280x800");
        // Shield 1's saved 3 is shown, with one select button and four buy buttons.
        Assert.Contains("Label customStyles[9] \"3\"", lines);
        Assert.Equal(4, Count(lines, "Button buy_btn"));
        Assert.Equal(1, Count(lines, "Button select_btn"));
        // The colon form makes Frame invoke set_btn_display with the int 2.
        Run("set_btn_display:2");
        GUIStyle[] shields = menu_scene.menu.shield_btn;
        for (int i = 0; i < 5; i++)
        {
            // Assert.Same compares references: only shield 2's normal is its focused state, each
            // other's is its active one.
            Assert.Same(i == 2 ? shields[i].focused : shields[i].active, shields[i].normal);
        }
    }

    [Fact]
    public void menu_runs_without_ads()
    {
        menu_scene.Build(ads: false);
        // Without the ads object, the test expects no AdsManager line and no SendMessage warning,
        // yet the level still loads.
        string lines = Run("close_btnR", "no_btnR", "watchVideo", "play_btnR", "mission_selection_btnR[0]", "level_btnR[1]", "start_play");
        Assert.DoesNotContain("AdsManager", lines);
        Assert.DoesNotContain("SendMessage", lines);
        Assert.Contains("LoadLevelAsync 1", lines);
    }

    [Fact]
    public void click_on_no_button_does_nothing()
    {
        menu_scene.Build();
        // The centre of title_R lies on no button, so there is no click sound and the main menu is
        // drawn in both frames.
        string lines = Run("title_R", "1280x800");
        Assert.DoesNotContain("PlayOneShot", lines);
        Assert.Equal(2, Count(lines, "Button play_btn"));
        Assert.DoesNotContain("mission_selection_bg", lines);
    }
}
