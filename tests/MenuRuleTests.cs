/*
 * Pins the menu-side rules mostly through ApplicationController: which story levels are open and
 * which is highest, how opening a level is stored, the one-time trophy upgrade, the
 * scroll-to-scale mapping, locked level titles and the order in which Escape unwinds screens. Each
 * test seeds prefs, loads scene 0 and then queries the controller or the menu widgets.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the menu jobs rest on: story progress and trophies, the controls scale mapping, level titles, Escape.
/// </summary>
public class MenuRuleTests : GameTest {

    [Theory]
    [InlineData(null, "1 9 10", 1)]
    [InlineData("1|9|10|4", "1 4 9 10", 4)]
    [InlineData("1|9|10|14|3", "1 3 9 10 14", 3)]
    [InlineData("9|10|11", "9 10 11", 1)]
    public void StoryLevelsOpenByExactNumberAndTheHighestCountsOnlyLevelsOneToEight(string stored, string open, int highest) {
        // With nothing stored, levels 1, 9 and 10 are open.
        if (stored != null) {
            PlayerPrefs.SetString("storylevels", stored);
        }
        Load(0);
        ApplicationController app = ApplicationController.instance;
        // Levels 0 to 15 are probed. Matching is by exact number, so a stored 14 opens neither 1
        // nor 4, and 10 does not open 1.
        Assert.Equal(open, string.Join(" ", Enumerable.Range(0, 16).Where(app.IsLevelOpen)));
        // The highest level ignores numbers above 8: 1|9|10|14|3 gives 3, and 9|10|11, with no
        // level from 1 to 8 stored, still gives 1.
        Assert.Equal(highest, app.GetMaxUnlockedStoryLevel());
    }

    [Fact]
    public void OpeningALevelStoresItOnce() {
        Load(0);
        ApplicationController app = ApplicationController.instance;
        // The default list 1|9|10 is written out with 4 appended once; a repeated 4 and an already
        // present 1 add nothing.
        app.SetLevelOpen(4);
        app.SetLevelOpen(4);
        app.SetLevelOpen(1);
        Assert.Equal("1|9|10|4", PlayerPrefs.GetString("storylevels"));
    }

    /// <summary>
    /// Trophies are level numbers: 1-7 the hidden trophies, 8 the boss fight's "trophy8".
    /// </summary>
    [Theory]
    [InlineData(null, "1 2 3 4", "")]
    [InlineData(null, "1 2 3 4 5", "ACHIEVEMENT_ID_FIVE_TROPHIES")]
    [InlineData(null, "1 2 3 4 5 6 7", "ACHIEVEMENT_ID_FIVE_TROPHIES ACHIEVEMENT_ID_ALL_TROPHIES")]
    [InlineData("1.1", "1 2 3 4 5 6 7", "")]
    public void UpgradeFrom103ReportsTrophyAchievementsOnlyOnce(string version, string levels, string reported) {
        if (version != null) {
            PlayerPrefs.SetString("dataversion", version);
        }
        // Each level number becomes a trophy id joined by '|', and 8 would become trophy8.
        PlayerPrefs.SetString("trophies", string.Join("|", levels.Split(' ').Select(l => l == "8" ? "trophy8" : "ACHIEVEMENT_ID_TROPHY_" + l)));
        // Without a dataversion, launch reports FIVE_TROPHIES at five trophies and also
        // ALL_TROPHIES at seven. With 1.1 already stored nothing is reported again, and either way
        // the version ends at 1.1.
        Load(0);
        Assert.Equal(reported, string.Join(" ", Completed()));
        Assert.Equal("1.1", PlayerPrefs.GetString("dataversion"));
    }

    [Fact]
    public void ScaleBarMapsScrollZeroToOneOntoScaleHalfToOneAndAHalf() {
        // A stored scale of 0.75 shows as scroll 0.25, since scale is 0.5 plus scroll; drags to 0,
        // 1 and 0.6 store 0.5, 1.5 and 1.1.
        PlayerPrefs.SetFloat("controlsscale", 0.75f);
        Load(0);
        Do("click ControlsButton");
        Do("run 1");
        UIScrollBar bar = Find("ScaleScrollBar").GetComponent<UIScrollBar>();
        Assert.Equal(0.25f, bar.scrollValue, 4);
        foreach (float scroll in new[] { 0f, 1f, 0.6f }) {
            Do("drag ScaleScrollBar " + scroll.ToString(CultureInfo.InvariantCulture));
            Assert.Equal(0.5f + scroll, PlayerPrefs.GetFloat("controlsscale"), 4);
        }
        // Reset puts the thumb mid-bar at 0.5 and stores scale 1.
        Do("click ResetScaleButton");
        Assert.Equal(0.5f, bar.scrollValue, 4);
        Assert.Equal(1f, PlayerPrefs.GetFloat("controlsscale"), 4);
    }

    [Fact]
    public void LockedTitleSwapsToUnknownAndComesBackWhenTheLevelOpens() {
        PlayerPrefs.SetString("Language", "English");
        Load(0);
        Do("click StoryButton");
        Do("run 1");
        UILabel title = Find("Level2Title").GetComponent<UILabel>();
        Assert.Equal("???", title.text);
        Assert.Equal("???", Find("LevelMoreTitle").GetComponent<UILabel>().text);

        // The button refreshes as its Start does; the second refresh must keep the real title.
        ApplicationController.instance.SetLevelOpen(2);
        Find("Level2").SendMessage("RefreshButtonState");
        Find("Level2").SendMessage("RefreshButtonState");
        Assert.Equal("Dark Forest", title.text);
        Assert.False(Find("Level2Lock").activeSelf);
        // Once the level is open, the title follows the language, while locked level 3 keeps ???.
        ApplicationController.instance.CurrentLanguage = "Russian";
        Assert.Equal("Тёмный лес", title.text);
        Assert.Equal("???", Find("Level3Title").GetComponent<UILabel>().text);
        NoErrors();
    }

    [Fact]
    public void EscapeClosesTheFullImageThenGoesBackThenQuits() {
        PlayerPrefs.SetString("trophies", "ACHIEVEMENT_ID_TROPHY_1");
        Load(0);
        Do("click GalleryButton");
        Do("run 1");
        Do("click GalleryImageButton(Clone)0");
        // Escape unwinds one layer per press: first the full image, then the gallery page, and
        // only from the main menu does it request quit.
        Do("key Escape");
        Do("run 1");
        Assert.False(Find("GalleryFullImage").activeSelf);
        Assert.True(Find("GalleryPanel").activeSelf);
        Do("key Escape");
        Do("run 1");
        Assert.False(Find("GalleryPanel").activeSelf);
        Assert.False(EngineHost.QuitRequested);
        Do("key Escape");
        Do("run 1");
        Assert.True(EngineHost.QuitRequested);
        NoErrors();
    }
}
