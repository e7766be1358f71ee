/*
 * Drives the menu scene end to end: first launch and data upgrade, page transitions, level select,
 * language, sound, controls scale, gallery, ad removal and the social screens. Each test seeds
 * player prefs, loads scene 0, sends clicks, keys and frame runs, then checks widget states,
 * stored prefs and captured log lines, mostly ending with NoErrors. Several tests then load a game
 * scene to show that a menu choice carries into play.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene and the settings and services it reaches.
/// </summary>
public class MenuJobTests : GameTest {

    [Fact]
    public void LaunchUpgradesDataAppliesSettingsAndPersists() {
        // Each line of the prefs file holds a tab-separated type, key and value. It stores sounds
        // volume 0 and five trophy ids but no dataversion, so launch treats the data as needing
        // the upgrade.
        string prefs = Path.GetTempFileName();
        File.WriteAllText(prefs, "float\tsoundsvolume\t0\nstring\ttrophies\tACHIEVEMENT_ID_TROPHY_1%7CACHIEVEMENT_ID_TROPHY_2%7CACHIEVEMENT_ID_TROPHY_3%7CACHIEVEMENT_ID_TROPHY_4%7CACHIEVEMENT_ID_TROPHY_5\n");
        EngineHost.SetPrefsFile(prefs);
        Load(0);

        // Launch writes dataversion 1.1, takes the system language when none is stored and creates
        // the service controllers.
        Assert.Equal("1.1", PlayerPrefs.GetString("dataversion"));
        Assert.Equal(Application.systemLanguage.ToString(), PlayerPrefs.GetString("Language"));
        foreach (string controller in new[] { "SocialApiController", "AdController", "OpenIAB", "MusicController", "AnalyticsController" }) {
            Assert.NotNull(GameObject.Find(controller));
        }
        // The stored zero volume is applied to the listener, and the menu track plays.
        Assert.Equal(0f, AudioListener.volume);
        AudioSource music = GameObject.Find("MusicController").audio;
        Assert.True(music.isPlaying);
        Assert.Equal("menu", music.clip.name);
        // The upgrade counted the five stored trophies.
        Assert.Contains("ACHIEVEMENT_ID_FIVE_TROPHIES", Show(Social.ShowAchievementsUI));

        // Resetting the host and reading the same file again shows that the upgrade and the volume
        // were written back to disk, not only held in memory.
        EngineHost.Reset();
        EngineHost.SetPrefsFile(prefs);
        Assert.Equal("1.1", PlayerPrefs.GetString("dataversion"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("soundsvolume", 1f));
        NoErrors();
        File.Delete(prefs);
    }

    [Fact]
    public void MenuPagesOpenBehindTheBlindAndBackOrEscapeReturns() {
        PlayerPrefs.SetString("trophies", "ACHIEVEMENT_ID_TROPHY_1");
        Load(0);
        // Each entry names a menu button and the page it opens, separated by a space.
        string[] pages = { "StoryButton StoryPanel", "SurvivalButton SurvivalPanel", "HelpButton HelpPanel",
            "ControlsButton ControlsScalePanel", "LanguageButton LanguagePanel", "GalleryButton GalleryPanel" };
        for (int i = 0; i < pages.Length; i++) {
            string[] names = pages[i].Split(' ');
            // Right after the click the page is still hidden; after a second it is shown, with
            // BackButton visible and the main buttons hidden.
            string log = Show(() => Do("click " + names[0]));
            Assert.False(Find(names[1]).activeSelf);
            Do("run 1");
            Assert.True(Find(names[1]).activeInHierarchy);
            Assert.True(Find("BackButton").activeSelf);
            Assert.False(Find("MenuButtons").activeSelf);
            // Even pages close with BackButton and odd pages with Escape, so the six pages cover
            // both ways back.
            Do(i % 2 == 0 ? "click BackButton" : "key Escape");
            Do("run 1");
            Assert.False(Find(names[1]).activeSelf);
            Assert.True(Find("MenuButtons").activeSelf);
            Assert.False(Find("BackButton").activeSelf);
            if (i == 0) {
                Assert.Contains("[Analytics] screen \"Player Go To Story\"", log);
            }
        }
        // With no page open, Escape on the main menu asks the application to quit.
        Assert.Contains("Application.Quit()", Show(() => { Do("key Escape"); Do("run 1"); }));
        Assert.True(EngineHost.QuitRequested);
        NoErrors();
    }

    [Fact]
    public void LevelSelectShowsOpenAndLockedLevelsAndLoadsAnOpenOne() {
        PlayerPrefs.SetString("Language", "English");
        PlayerPrefs.SetString("storylevels", "1|9|10|4");
        Load(0);
        Do("click StoryButton");
        Do("run 1");
        // Stored level 4 shows its picture and title, while level 2, never stored, keeps its lock
        // and the ??? title.
        Assert.False(Find("Level4Lock").activeSelf);
        Assert.True(Find("Level4Image").activeSelf);
        Assert.Equal("Frozen River", Find("Level4Title").GetComponent<UILabel>().text);
        Assert.True(Find("Level2Lock").activeSelf);
        Assert.False(Find("Level2Image").activeSelf);
        Assert.Equal("???", Find("Level2Title").GetComponent<UILabel>().text);
        // The list starts centred on the highest open level, the fourth cell.
        Assert.Equal(-900f, Find("StoryScroll").transform.localPosition.x);

        // Clicking a locked level loads nothing: the scene stays 0 and no loading placeholder
        // appears. LevelMore then moves the list to -2400.
        Do("click Level2");
        Do("click LevelMore");
        Do("run 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.False(Find("LoadingPlaceholder").activeSelf);
        Assert.Equal(-2400f, Find("StoryScroll").transform.localPosition.x);

        // Clicking an open level reports analytics, shows the placeholder at once and loads scene
        // 4 within 0.1 s.
        Assert.Contains("Player Go To Level Index 4", Show(() => Do("click Level4")));
        Assert.True(Find("LoadingPlaceholder").activeSelf);
        Do("run 0.1");
        Assert.Equal(4, Application.loadedLevel);
        NoErrors();
    }

    [Fact]
    public void LanguageButtonsRelabelTheMenuChangeTheFlagAndPersist() {
        PlayerPrefs.SetString("Language", "English");
        Load(0);
        // Starting from stored English, the label and flag match English. The Russian button
        // relabels the menu, switches the flag, stores the language and returns to the main
        // buttons.
        Assert.Equal("Story", Find("StoryButtonLabel").GetComponent<UILabel>().text);
        Assert.Equal("eng", Find("LanguageFlag").GetComponent<UISprite>().spriteName);
        Do("click LanguageButton");
        Do("run 1");
        Do("click RussianButton");
        Do("run 1");
        Assert.Equal("История", Find("StoryButtonLabel").GetComponent<UILabel>().text);
        Assert.Equal("rus", Find("LanguageFlag").GetComponent<UISprite>().spriteName);
        Assert.Equal("Russian", PlayerPrefs.GetString("Language"));
        Assert.False(Find("LanguagePanel").activeSelf);
        Assert.True(Find("MenuButtons").activeSelf);

        // Chinese has no button in this menu; its setter is the one the language buttons call.
        ApplicationController app = ApplicationController.instance;
        // The common font has no replacement before Chinese is set and points at the Chinese font
        // after.
        Assert.Null(app.commonFont.replacement);
        app.CurrentLanguage = "Chinese";
        UISprite flag = Find("LanguageFlag").GetComponent<UISprite>();
        Assert.Equal("chn", flag.spriteName);
        Assert.Same(app.chineseFont, app.commonFont.replacement);
        // The flag of a menu that is gone no longer follows the language.
        Load(1);
        app.CurrentLanguage = "English";
        Assert.Equal("chn", flag.spriteName);
        NoErrors();
    }

    [Fact]
    public void SoundAndMusicSwitchesToggleVolumesSignsAndPrefs() {
        Load(0);
        // Clicking each switch zeroes its volume, shows its off sign and stores 0. Because
        // GetFloat is given a default of 1, a 0 can only come from a written key.
        Assert.False(Find("SoundOffSign").activeSelf);
        Assert.False(Find("MusicOffSign").activeSelf);
        Do("click SoundCheckbox");
        Do("click MusicCheckbox");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0f, GameObject.Find("MusicController").audio.volume);
        Assert.True(Find("SoundOffSign").activeSelf);
        Assert.True(Find("MusicOffSign").activeSelf);
        Assert.Equal(0f, PlayerPrefs.GetFloat("soundsvolume", 1f));
        Assert.Equal(0f, PlayerPrefs.GetFloat("musicvolume", 1f));

        // The switches are independent: music returns to 1 while sounds stay at 0.
        Do("click MusicCheckbox");
        Assert.Equal(1f, GameObject.Find("MusicController").audio.volume);
        Assert.False(Find("MusicOffSign").activeSelf);
        Assert.Equal(1f, PlayerPrefs.GetFloat("musicvolume", 0f));
        Assert.Equal(0f, AudioListener.volume);
        NoErrors();
    }

    [Fact]
    public void ControlsScaleBarPreviewsStoresResetsAndScalesTheGameControls() {
        Load(0);
        Do("click ControlsButton");
        Do("run 1");
        Transform mock = Find("MockLeftPanel").transform;
        // The mock panel's scale at load is the baseline that the later checks multiply.
        float normal = mock.localScale.x;
        // The thumb moved but not released: only the mock follows.
        Find("ScaleScrollBar").GetComponent<UIScrollBar>().scrollValue = 1f;
        // Scroll 1 maps to 1.5 times the baseline.
        Assert.Equal(normal * 1.5f, mock.localScale.x, 4);
        Assert.False(PlayerPrefs.HasKey("controlsscale"));
        Do("release ScaleScrollBar");
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("controlsscale"));

        // Reset stores 1 and returns the mock to the baseline.
        Do("click ResetScaleButton");
        Assert.Equal(1f, PlayerPrefs.GetFloat("controlsscale"));
        Assert.Equal(normal, mock.localScale.x, 4);

        // Dragging to 0 stores 0.5, and the next game scene scales both control groups by that
        // factor.
        Do("drag ScaleScrollBar 0");
        Load(1);
        Assert.Equal(normal * 0.5f, Find("LeftControls").transform.localScale.x, 4);
        Assert.Equal(normal * 0.5f, Find("RightControls").transform.localScale.x, 4);
        NoErrors();
    }

    [Fact]
    public void GalleryShowsUnlockedImagesSavesThemAndClosesWithButtonOrEscape() {
        // One stored trophy unlocks the first gallery image, and the gallery button glows until
        // the page is visited.
        PlayerPrefs.SetString("trophies", "ACHIEVEMENT_ID_TROPHY_1");
        Load(0);
        Assert.True(Find("GalleryButtonEffect").activeSelf);
        Do("click GalleryButton");
        Do("run 1");
        // The grid has eight cells: the first shows its miniature and the second a lock.
        Assert.Equal(8, Find("GalleryGrid").transform.childCount);
        Assert.Equal("gallery_mini_1", Find("GalleryImageButton(Clone)0").GetComponent<UISprite>().spriteName);
        Assert.Equal("lock_image", Find("GalleryImageButton(Clone)1").GetComponent<UISprite>().spriteName);
        GameObject full = Find("GalleryFullImage");
        // Clicking a locked cell opens nothing.
        Do("click GalleryImageButton(Clone)1");
        Assert.False(full.activeSelf);

        // The full view hides the grid and BackButton, so Escape there closes the image rather
        // than the page.
        Do("click GalleryImageButton(Clone)0");
        Assert.True(full.activeSelf);
        Assert.Equal("gallery_1", Find("FullImageTexture").GetComponent<UITexture>().mainTexture.name);
        Assert.False(Find("GalleryGrid").activeSelf);
        Assert.False(Find("BackButton").activeSelf);
        // Any earlier copy is deleted first, so the byte comparison proves this save wrote the
        // file that is then passed to Application.OpenURL.
        string saved = Application.temporaryCachePath + "/gallery_1.png";
        File.Delete(saved);
        string log = Show(() => { Do("click SaveImageButton"); Do("run 0.1"); });
        Assert.Contains("Application.OpenURL(" + saved + ")", log);
        Assert.Equal(File.ReadAllBytes(Path.Combine(Application.dataPath, "assets", "gallery_1.png")), File.ReadAllBytes(saved));

        // Both the close button and Escape return to the grid and bring back BackButton.
        Do("click CloseImageButton");
        Assert.False(full.activeSelf);
        Assert.True(Find("GalleryGrid").activeSelf);
        Do("click GalleryImageButton(Clone)0");
        Do("key Escape");
        Do("run 0.1");
        Assert.False(full.activeSelf);
        Assert.True(Find("GalleryGrid").activeSelf);
        Assert.True(Find("BackButton").activeSelf);

        // Once visited, the gallery button loses its glow.
        Do("click BackButton");
        Do("run 1");
        Assert.False(Find("GalleryButtonEffect").activeSelf);
        NoErrors();
    }

    [Fact]
    public void RemoveAdsStaysUntilBillingAnswersPaidThenButtonAndInterstitialsGo() {
        Load(0);
        // Billing answers unpaid by default, so the first tap leaves the button in place and
        // adremoved at 0.
        Assert.Contains("\"remove_ads\" requested: unpaid", Show(() => Do("click RemoveAdButton")));
        Do("run 0.1");
        Assert.NotNull(Find("RemoveAdButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("adremoved"));
        try {
            // The paid answer is switched off in finally, so later tests see the default even if
            // the click throws.
            OpenIAB.SetAnswerPaidForTests(true);
            Do("click RemoveAdButton");
        } finally {
            OpenIAB.SetAnswerPaidForTests(false);
        }
        Do("run 0.1");
        // A paid answer removes the button object and stores adremoved as 1.
        Assert.Null(Find("RemoveAdButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("adremoved"));

        // In a game scene the pause restart then reloads level 1 with no ad line in the log.
        Load(1);
        Do("click PauseButton");
        Do("run 0.1");
        string log = Show(() => { Do("click PauseRestart"); Do("run 0.1"); });
        Assert.DoesNotContain("[Ads]", log);
        Assert.Contains("Application.LoadLevel(1)", log);
        NoErrors();
    }

    [Fact]
    public void ReportedScoresAndAchievementsReachPlatformScreensAndLocalPages() {
        Load(0);
        SocialApiController social = GameSingletons.GetSocialApi();
        // Both scores on one board are kept and shown best first: 500 at #1 and 300 at #2.
        social.SendScore("LEADERBOARD_ID_LEVEL_1", 300);
        social.SendScore("LEADERBOARD_ID_LEVEL_1", 500);
        social.SetAchievementProgress("ACHIEVEMENT_ID_KILL_1", 100);
        social.SetAchievementProgress("ACHIEVEMENT_ID_KILL_2", 50);
        string screens = Show(() => { Do("click ScoreButton"); Do("click AchievementsButton"); });
        Assert.Contains("[Social] leaderboard LEADERBOARD_ID_LEVEL_1 #1: 500", screens);
        Assert.Contains("[Social] leaderboard LEADERBOARD_ID_LEVEL_1 #2: 300", screens);
        Assert.Contains("[Social] achievement ACHIEVEMENT_ID_KILL_1: 100% completed", screens);
        // Matching the newline right after 50% shows that a partial achievement gets no completed
        // suffix.
        Assert.Contains("[Social] achievement ACHIEVEMENT_ID_KILL_2: 50%" + System.Environment.NewLine, screens);
        Assert.Contains("[Analytics] screen \"Player Go To Scores\"", screens);

        Find("LocalScorePanel").SetActive(true);
        Assert.Equal("500", Find("ScoreLine1Score").GetComponent<UILabel>().text);
        Assert.Equal("-", Find("ScoreLine2Score").GetComponent<UILabel>().text);
        Find("LocalAchievementsPanel").SetActive(true);
        // On the local page a finished achievement is drawn opaque white, while a partial one and
        // one never reported are faded to alpha 0.1.
        Assert.Equal(Color.white, Find("Achievement_ACHIEVEMENT_ID_KILL_1").GetComponent<UISprite>().color);
        Assert.Equal(new Color(1, 1, 1, 0.1f), Find("Achievement_ACHIEVEMENT_ID_KILL_2").GetComponent<UISprite>().color);
        Assert.Equal(new Color(1, 1, 1, 0.1f), Find("Achievement_ACHIEVEMENT_ID_TIME_1").GetComponent<UISprite>().color);
        NoErrors();
    }
}
