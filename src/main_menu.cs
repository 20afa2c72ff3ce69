/*
 * A Unity IMGUI main menu that draws screens for settings, quit confirmation, mission and level
 * selection, shield choice and a reward pop-up, all as one OnGUI method chosen by boolean flags.
 * Awake loads the sound, music and shield counts from PlayerPrefs, and Start reads the
 * unlocked-level count and looks up the ads object. Update handles the Escape key and tells the
 * ads manager each frame that gameplay is loading. Button handlers flip the flags, write
 * PlayerPrefs and static GameManager fields, and start the async scene load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class main_menu : MonoBehaviour {
    /// <summary>
    /// Static so the next scene can read it after the load; reset to 0 in Awake and set only when a
    /// shield is chosen before Play.
    /// </summary>
    public static int shield_value;
    /// <summary>
    /// Layout size in which every Rect below is written; OnGUI scales it to the real screen.
    /// </summary>
    float native_width = 1280;
    float native_height = 800;

    public GameObject moreGames;

    /// <summary>
    /// Runs before Start, so the shield counts and mute states are ready before the first OnGUI.
    /// </summary>
    void Awake()
    {
        isVideoAdAvailable = false;
        isWatched = false;
        shield_value = 0;
        shield_selected = -1;
        get_shield_count_array();

        // Checking whether sound effects or bg music is disabled or not
        if (PlayerPrefs.GetString("Music") == "yes")
        {
            // A stored "yes" means the channel is muted, and the button's normal look is swapped
            // for its active look to show that; any other value or a missing key counts as
            // unmuted.
            isMusicMute = true;
            music_btn.normal = music_btn.active;
        }
        else
        {
            isMusicMute = false;
            music_btn.normal = music_btn.focused;
        }
        if (PlayerPrefs.GetString("Sound") == "yes")
        {
            isSoundMute = true;
            sound_btn.normal = sound_btn.active;
        }
        else
        {
            isSoundMute = false;
            sound_btn.normal = sound_btn.focused;
        }
    }

    /// <summary>
    /// Called from Start and again on every Update, and does nothing when no AdsManager instance
    /// exists.
    /// </summary>
    private void notifyLoadingGameplay()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnLoadingGameplay();
        }
    }

    float rx;
    float ry;

    /// <summary>
    /// These flags pick which screen OnGUI draws, and several can be true at once, in which case
    /// the later blocks draw on top.
    /// </summary>
    bool is_level_selection;
    bool is_quit_dia;
    bool is_mission_selection;
    bool is_loading;

    store store_script;
    bool is_shield_selection;
    bool is_store_prompt;
    bool is_setting;

    int selected_mission;
    int levels_unlocked;

    /// <summary>
    /// Fixes the length of shield_count_array, so shield_btn and shield_btnR need at least this
    /// many entries.
    /// </summary>
    int max_type_of_shields = 5;

    /// <summary>
    /// Stays null if no object tagged "ads_obj" exists, and then show_ads, showBanner and
    /// hidebanner do nothing.
    /// </summary>
    GameObject ads_obj;

    public CanvasGroup MG;

	// Use this for initialization
	void Start () {
        // Must be on the same GameObject, since OnGUI reads store_script.is_store_selected every
        // frame without a null check.
        store_script = gameObject.GetComponent<store>();
            // The first launch starts with one level unlocked.
            if (!PlayerPrefs.HasKey("levels_unlocked"))
            {
                PlayerPrefs.SetInt("levels_unlocked", 1);
            }
        levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");
        if (GameObject.FindGameObjectWithTag("ads_obj") != null)
        {
            ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
        }
        notifyLoadingGameplay();
        // Keeps the screen from dimming while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

    /// <summary>
    /// Forwards to AdsManager.OnExit only when an instance exists.
    /// </summary>
    public void watchVideo()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnExit();
        }
    }

    /// <summary>
    /// Shows the banner only when both the tagged ads object and an AdsManager instance exist.
    /// </summary>
    void showBanner()
    {
        if (ads_obj != null)
        {
            if (AdsManager.Instance)
                AdsManager.Instance.ShowBanner();
        }
    }
    
    public GUISkin skin;

    public Texture2D bg;

    public Texture2D title;
    public Rect title_R;
    public GUIStyle play_btn;
    public Rect play_btnR;
    public GUIStyle settings_btn;
    public Rect settings_btnR;
    public GUIStyle rate_us_btn;
    public Rect rate_us_btnR;
    public GUIStyle share_btn;
    public Rect share_btnR;
    public GUIStyle more_games_btn;
    public Rect more_games_btnR;
    public GUIStyle store_btn;
    public Rect store_btnR;
    public GUIStyle close_btn;
    public Rect close_btnR;

    public GUIStyle rewardedclose_btn;
    public Rect rewardedclose_btnR;

    public GUIStyle video_btn;
    public Rect video_btnR;

    public Texture2D quit_bg;
    public Rect quit_bgR;
    public GUIStyle yes_btn;
    public Rect yes_btnR;
    public GUIStyle no_btn;
    public Rect no_btnR;
    public GUIStyle quit_more_games_btn;
    public Rect quit_more_games_btnR;
    public GUIStyle quit_rate_us_btn;
    public Rect quit_rate_us_btnR;
    public GUIStyle[] hot_games_btn;
    public Rect[] hot_games_btnR;

    /// <summary>
    /// Read by index in the quit dialog's hot-games loop, so hot_games_btnR must not be longer than
    /// this array.
    /// </summary>
    string[] links = new string[3] { "https://play.google.com/store/apps/details?id=com.example.game.one", 
                                     "https://play.google.com/store/apps/details?id=com.example.game.two",
                                     "https://play.google.com/store/apps/details?id=com.example.game.three&hl=en" 
                                   };

    public Texture2D level_selection_bg;
    public Texture2D level_selection_title;
    public Rect level_selection_titleR;
    public GUIStyle level_btn;
    public GUIStyle level_locked_btn;
    public Rect[] level_btnR;
    public GUIStyle back_btn;
    public Rect back_btnR;

    public GUIStyle[] mission_selection_btn;
    public Rect[] mission_selection_btnR;
    public GUIStyle missionb_selection_locked_btn;
    public Texture2D mission_selection_bg;
    public Texture2D mission_selection_label;
    public Rect mission_selection_labelR;
    public Rect play_btn_onShieldR;

    public GUIStyle[] shield_btn;
    public Rect[] shield_btnR;

    /// <summary>
    /// Owned shield count per type, filled from the "shield_N" keys by get_shield_count_array.
    /// </summary>
    int[] shield_count_array;
    /// <summary>
    /// -1 means no shield chosen; set_btn_display sets it to a type index.
    /// </summary>
    int shield_selected;

    public GUIStyle select_btn;
    public GUIStyle buy_btn;

    public Texture2D store_propmt_bg;
    public Rect store_prompt_bgR;
    public GUIStyle remove_ads_btn;
    public Rect remove_ads_btnR;

    [HideInInspector]
    public Texture2D settings_bg;
    public Rect settings_bgR;
    bool isSoundMute;
    bool isMusicMute;
    public GUIStyle sound_btn;
    public Rect soundR;
    public Texture2D hover_watchBtn;
    public Rect hover_watchBtn_bgR;

    public Texture2D congrats_bar;
    public Rect congrats_barR;
    public GUIStyle congrats_bar_popUp_close;
    public Rect congrats_bar_popUp_closeR;

    public GUIStyle music_btn;
    public Rect music_btnR;
    public Rect settings_backR;

    public GUIStyle privatePolicyback_btn;
    public Rect privatePolicy_backR;

    bool isVideoAdAvailable;

    public Share share_script;

    public void ShowInterstatialAd()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnExit();
        }
    }


    // Update is called once per frame
    bool isWatched;
    bool isRewardVideoComplete;

    /// <summary>
    /// Escape closes the innermost open screen first: settings, then level selection, then mission
    /// selection. Only when none is open does it toggle the quit dialog.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (is_setting)
            {
                is_setting = false;
            }
            else if (is_level_selection)
            {
                is_level_selection = false;
            }
            else if (is_mission_selection)
            {
                is_mission_selection = false;
            }

            else
                is_quit_dia = !is_quit_dia;
        }
        // Runs every frame, after the key handling.
        notifyLoadingGameplay();
       
    }

    /// <summary>
    /// Immediate-mode GUI: this runs several times per frame, and each GUI.Button both draws and
    /// returns true on the click. The flag blocks below are checked in order, so an open quit
    /// dialog is drawn over whatever screen came before it.
    /// </summary>
    void OnGUI()
    {
        if (is_loading)
        {
            // Drawn before the scaling matrix is set, so the label sits at the centre of the real
            // screen in pixels.
            GUI.Label(new Rect(Screen.width / 2 - 20, Screen.height / 2 - 20, 0, 0), "Loading...", skin.customStyles[18]);
                return;
        }

        // While the store is open nothing here is drawn, so the store component's own GUI has the
        // screen.
        if (store_script.is_store_selected)
        {
            return;
        }

        // Example: a 1920x1200 screen gives rx = 1.5 and ry = 1.5, so every native Rect is
        // stretched to fill it.
        rx = Screen.width / native_width;
        ry = Screen.height / native_height;

        // Every Rect after this is in 1280x800 native units; the matrix also stretches unevenly
        // when the aspect ratio differs.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1));

        // The home screen shows only when no other screen or reward pop-up is open.
        if (!is_level_selection && !is_quit_dia && !is_mission_selection && !is_store_prompt && !is_setting &&!isWatched)
        {
            GUI.DrawTexture(new Rect(0, 0, native_width, native_height), bg);

            GUI.DrawTexture(title_R, title);
            if (GUI.Button(play_btnR, "", play_btn))
            {
                Camera.main.SendMessage("Click");
                is_mission_selection = true;
            }
            if (GUI.Button(settings_btnR, "", settings_btn))
            {
                Camera.main.SendMessage("Click");
                is_setting = true; 
            }
            if (GUI.Button(rate_us_btnR,"", rate_us_btn))
            {
                Camera.main.SendMessage("Click");
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
            }
            if (GUI.Button(more_games_btnR, "", more_games_btn))
            {
                Camera.main.SendMessage("Click");
                moreGames.SetActive(true);
                // Disabling the behaviour stops its OnGUI, so the menu disappears while the
                // moreGames object is shown.
                FindObjectOfType<main_menu>().enabled = false;
            }

            // With no video ready, a static texture is drawn in place of the video button.
            if (isVideoAdAvailable)
            {
                if (GUI.Button(video_btnR, "", video_btn))
                {
                    if (AdsManager.Instance)
                    {
                        AdsManager.Instance.OnExit();
                    }

                }
            }
            else if(!isVideoAdAvailable)
            {
                GUI.DrawTexture(hover_watchBtn_bgR, hover_watchBtn);
            }
            if (GUI.Button(share_btnR, "", share_btn))
            {
                Camera.main.SendMessage("Click");
                share_script.CallToShare();
            }
            if (GUI.Button(close_btnR,"", close_btn))
            {

                Camera.main.SendMessage("Click");
                is_quit_dia = true;
                // Opens the quit dialog and calls the ads manager's OnExit at the same time.
                ShowInterstatialAd();
            }
        }
        else if (isWatched)
        {
            // The reward screen replaces the home screen while isWatched is set by Finished.
            GUI.DrawTexture(new Rect(0, 0, native_width, native_height), bg);

            GUI.DrawTexture(title_R, title);
            if (isWatched)
            {
                GUI.DrawTexture(congrats_barR, congrats_bar);
                GUI.Label(new Rect(700, 405.5f, 0, 0), "Awarded with 100 coins.", skin.customStyles[17]);
                if (GUI.Button(congrats_bar_popUp_closeR, "", congrats_bar_popUp_close))
                {
                    // Refreshes the store's coin display, since Finished has already written the
                    // new total_coins value.
                    GetComponent<store>().updateCoins();
                    isWatched = false;
                }
            }
        }

        // The settings screen draws its own full background, so it covers anything drawn earlier
        // in this frame.
        if (is_setting)
        {
            GUI.DrawTexture(new Rect(0, 0, native_width, native_height), bg);
            GUI.DrawTexture(settings_bgR, settings_bg);

            if (GUI.Button(soundR, "", sound_btn))
            {
                // Each tap flips the muted state and keeps the local flag, the button look,
                // PlayerPrefs and GameManager1's static flag in step.
                if (!isSoundMute) 
                {
                    Camera.main.SendMessage("Click");
                    sound_btn.normal = sound_btn.active;
                    isSoundMute = true;
                    PlayerPrefs.SetString("Sound", "yes");
                    GameManager1.isSoundMute = true;
                }
                else
                {
                    Camera.main.SendMessage("Click");
                    sound_btn.normal = sound_btn.focused;
                    isSoundMute = false;
                    PlayerPrefs.SetString("Sound", "no");
                    GameManager1.isSoundMute = false;
                }
            }
            if (GUI.Button(music_btnR, "", music_btn))
            {
                if (!isMusicMute)
                {
                    Camera.main.SendMessage("Click");
                    music_btn.normal = music_btn.active;
                    isMusicMute = true;
                    PlayerPrefs.SetString("Music", "yes");
                    GameManager1.isMusicMute = true;
                }
                else
                {
                    Camera.main.SendMessage("Click");
                    music_btn.normal = music_btn.focused;
                    isMusicMute = false;
                    PlayerPrefs.SetString("Music", "no");
                    GameManager1.isMusicMute = false;
                }
            }

            if (GUI.Button(privatePolicy_backR, "", privatePolicyback_btn))
            {
                Camera.main.SendMessage("Click");
                Application.OpenURL("http://www.studio.example/privacypolicy.html");
            }
            if (GUI.Button(settings_backR,"" ,back_btn ))
            {
                Camera.main.SendMessage("Click");
                is_setting = false;
            }
        }

        // Drawn without a full background, so the quit panel sits over the current screen.
        if (is_quit_dia)
        {
            GUI.DrawTexture(quit_bgR, quit_bg);
            if (GUI.Button(yes_btnR,"", yes_btn))
            {
                Camera.main.SendMessage("Click");
                Application.Quit();
            }
            if (GUI.Button(no_btnR, "", no_btn))
            {
                Camera.main.SendMessage("Click");
                is_quit_dia = false;
            }
            if (GUI.Button(quit_more_games_btnR, "", quit_more_games_btn))
            {
                Camera.main.SendMessage("Click");
            }
            if (GUI.Button(quit_rate_us_btnR, "", quit_rate_us_btn))
            {
                Camera.main.SendMessage("Click");
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game.main");
            }

            // The loop runs over hot_games_btnR, so hot_games_btn needs at least as many styles.
            for (int i = 0; i < hot_games_btnR.Length; i++)
            {
                if (GUI.Button(hot_games_btnR[i], "", hot_games_btn[i]))
                {
                    Camera.main.SendMessage("Click");
                    Application.OpenURL(links[i]);
                }
            }
        }

        // Each mission covers ten levels.
        if (is_mission_selection)
        {
            GUI.DrawTexture(new Rect(0, 0, native_width, native_height), mission_selection_bg);
            for (int i = 0; i < mission_selection_btnR.Length; i++)
            {
                // Example: with levels_unlocked = 11, mission 0 (needs more than 0) and mission 1
                // (needs more than 10) can be opened, and mission 2 (needs more than 20) shows the
                // locked style.
                if (levels_unlocked > i * 10)
                {
                    if (GUI.Button(mission_selection_btnR[i], "", mission_selection_btn[i]))
                    {
                        ShowInterstatialAd();
                        Camera.main.SendMessage("Click");
                        selected_mission = i;
                        is_mission_selection = false;
                        is_level_selection = true;
                    }
                }
                else
                {
                    if (GUI.Button(mission_selection_btnR[i],"", missionb_selection_locked_btn))
                    {
                        Camera.main.SendMessage("Click");
                    }
                }
            }
            if (GUI.Button(back_btnR,"", back_btn))
            {
                Camera.main.SendMessage("Click");
                is_mission_selection = false;
                is_level_selection = false;
            }
        }

        if (is_level_selection)
        {
            GUI.DrawTexture(new Rect(0, 0, native_width, native_height), level_selection_bg);

            // Example: selected_mission 1 gives levels 11 to 20; button i is labelled i but starts
            // level 10 + i.
            int max_level = 1 + selected_mission * 10;

            // Buttons use indices 1 to 10, so level_btnR needs at least 11 entries; index 0 is
            // never read.
            for (int i = 1; i <= 10; i++)
            {
                // A level is open when its number is no higher than levels_unlocked; with
                // levels_unlocked = 13 in mission 1, buttons 1 to 3 are open.
                if (levels_unlocked >= max_level)
                {
                    if (GUI.Button(level_btnR[i], "", level_btn))
                    {
                        show_ads();
                        Camera.main.SendMessage("Click");
                        GameManager.level_no = max_level;
                        // Setting this flag makes the early return at the top of OnGUI hide the
                        // whole menu on the next pass.
                        store_script.is_store_selected = true;
                    }
                    GUI.Label(level_btnR[i], i.ToString(), skin.customStyles[2]);
                }
                else
                {
                    if (GUI.Button(level_btnR[i], "", level_locked_btn))
                    {
                        Camera.main.SendMessage("Click");
                    }
                }
                // Advances to the next level number in step with the button index.
                max_level++;
            }
            if (GUI.Button(back_btnR,"", back_btn))
            {
                Camera.main.SendMessage("Click");
                is_level_selection = false;
                is_mission_selection = true;
            }
        }

        // Each shield button shows its owned count and, 270 units below it, either a Buy button
        // when the count is zero or less, or a Select button.
        if (is_shield_selection)
        {
            GUI.DrawTexture(new Rect(0, 0, native_width, native_height), bg);
            for (int i = 0; i < shield_count_array.Length; i++)
            {
                if (GUI.Button(shield_btnR[i],"", shield_btn[i]))
                {
                    Camera.main.SendMessage("Click");
                }

                GUI.Label(shield_btnR[i], shield_count_array[i].ToString(), skin.customStyles[9]);

                if (shield_count_array[i] <= 0)
                {
                    if (GUI.Button(new Rect(shield_btnR[i].x, shield_btnR[i].y + 270, 250, 60), "", buy_btn))
                    {
                        Camera.main.SendMessage("Click");
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(shield_btnR[i].x, shield_btnR[i].y + 270, 250, 60), "", select_btn))
                    {
                        Camera.main.SendMessage("Click");
                        // Highlights this shield and records it as shield_selected.
                        set_btn_display(i);
                    }
                }

            }
            if (GUI.Button(play_btn_onShieldR, "", play_btn))
            {
                Camera.main.SendMessage("Click");
                // Once set, the next OnGUI only draws the loading label.
                is_loading = true;

                if (shield_selected != -1)
                {
                    // Example: shield 2 gives 100 + 2 * 20 = 140; with no selection, shield_value
                    // keeps the 0 set in Awake.
                    shield_value = 100 + shield_selected * 20;
                }
                StartCoroutine(load_level());
            }
        }

        // Both answers return to mission selection; Yes also opens the store, which hides this
        // menu.
        if (is_store_prompt)
        {
            GUI.DrawTexture(new Rect(0, 0, native_width, native_height), bg);

            GUI.DrawTexture(store_prompt_bgR, store_propmt_bg);
            if (GUI.Button(yes_btnR,"", yes_btn))
            {
                Camera.main.SendMessage("Click");
                is_store_prompt = false;
                is_mission_selection = true;
                store_script.is_store_selected = true;
            }
            if (GUI.Button(no_btnR,"", no_btn))
            {
                Camera.main.SendMessage("Click");
                is_store_prompt = false;
                is_mission_selection = true;
            }
        }
        // Drawn last, so this reward pop-up sits on top of every screen; its close button clears
        // both reward flags.
        if (isRewardVideoComplete)
        {
            GUI.DrawTexture(congrats_barR, congrats_bar);
            GUI.Label(new Rect(700, 200.5f, 0, 0), "Congratulations!!!", skin.customStyles[17]);
            GUI.Label(new Rect(700, 405.5f, 0, 0), "You have been Awarded with 100 coins.", skin.customStyles[17]);
            if (GUI.Button(rewardedclose_btnR, "", rewardedclose_btn))
            {
                Debug.Log("Rewarded close");
                isRewardVideoComplete = false;
                isWatched = false;
            }
        }
    }

    void showHeyzap()
    {
    }



    /// <summary>
    /// Loads the scene named "1" without blocking the GUI, which keeps drawing the loading label
    /// meanwhile.
    /// </summary>
    IEnumerator load_level()
    {
        yield return Application.LoadLevelAsync("1");
    }

    /// <summary>
    /// Missing "shield_N" keys are created with 0, so every later read finds a value.
    /// </summary>
    public void get_shield_count_array()
    {
        shield_count_array = new int[max_type_of_shields];
        for (int i = 0; i < max_type_of_shields; i++)
        {
            if (!PlayerPrefs.HasKey("shield_" + i.ToString()))
            {
                PlayerPrefs.SetInt("shield_" + i.ToString(), 0);
            }
            shield_count_array[i] = PlayerPrefs.GetInt("shield_" + i.ToString());
        }
    }

    /// <summary>
    /// The chosen shield gets its focused look and every other shield gets its active look, so only
    /// one looks selected at a time.
    /// </summary>
    public void set_btn_display(int selected_item)
    {
        for (int i = 0; i < shield_count_array.Length; i++)
        {
            if (i == selected_item)
            {
                shield_btn[i].normal = shield_btn[i].focused;
                shield_selected = i;
            }
            else
            {
                shield_btn[i].normal = shield_btn[i].active;
            }
        }
    }

    /// <summary>
    /// Falls back to the highest unlocked level when no level is set or level selection is not
    /// open.
    /// </summary>
    public void start_play()
    {
        if (GameManager.level_no == 0)
        {
            GameManager.level_no = levels_unlocked;
        }
        if (!is_level_selection)
        {
            GameManager.level_no = levels_unlocked;
        }

        // Turns on the loading label, hides the banner, asks for an interstitial, then starts the
        // scene load.
        is_loading = true;
        hidebanner();
        show_ads();
        StartCoroutine(load_level());
    }

    /// <summary>
    /// Sends the request as a Unity message to the tagged ads object.
    /// </summary>
    public void show_ads()
    {
        if (ads_obj != null)
        {
            ads_obj.SendMessage("ShowInterstitial");
        }
    }

    /// <summary>
    /// Adds 100 to the saved total_coins, which starts from 0 when the key is missing. Setting both
    /// flags shows the reward screen and pop-up on the next OnGUI pass.
    /// </summary>
    public void Finished()
    {
        PlayerPrefs.SetInt("total_coins", PlayerPrefs.GetInt("total_coins", 0) + 100);
        isRewardVideoComplete = true;
        isWatched = true;
    }

    /// <summary>
    /// Hides the banner only when both the tagged ads object and an AdsManager instance exist.
    /// </summary>
    public void hidebanner()
    {
        if (ads_obj != null)
        {
            if (AdsManager.Instance)
                AdsManager.Instance.HideBanner();
        }
    }
}
