using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// J1-J9: the menu scene and the settings and services it reaches.
/// </summary>
public class MenuJobTests : GameTest {

    [Fact]
    public void LaunchUpgradesDataAppliesSettingsAndPersists() {
        string prefs = Path.GetTempFileName();
        File.WriteAllText(prefs, "float\tsoundsvolume\t0\nstring\ttrophies\tACHIEVEMENT_ID_TROPHY_1%7CACHIEVEMENT_ID_TROPHY_2%7CACHIEVEMENT_ID_TROPHY_3%7CACHIEVEMENT_ID_TROPHY_4%7CACHIEVEMENT_ID_TROPHY_5\n");
        EngineHost.SetPrefsFile(prefs);
        Load(0);

        Assert.Equal("1.1", PlayerPrefs.GetString("dataversion"));
        Assert.Equal(Application.systemLanguage.ToString(), PlayerPrefs.GetString("Language"));
        foreach (string controller in new[] { "SocialApiController", "AdController", "OpenIAB", "MusicController", "AnalyticsController" }) {
            Assert.NotNull(GameObject.Find(controller));
        }
        Assert.Equal(0f, AudioListener.volume);
        AudioSource music = GameObject.Find("MusicController").audio;
        Assert.True(music.isPlaying);
        Assert.Equal("menu", music.clip.name);
        // The upgrade counted the five stored trophies.
        Assert.Contains("ACHIEVEMENT_ID_FIVE_TROPHIES", Show(Social.ShowAchievementsUI));

        EngineHost.Reset();
        EngineHost.SetPrefsFile(prefs);
        Assert.Equal("1.1", PlayerPrefs.GetString("dataversion"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("soundsvolume", 1f));
        NoErrors();
    }
}
