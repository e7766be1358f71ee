/*
 * Persistent application singleton. The first instance survives scene loads and destroys later
 * copies, and it creates any social, ad, purchase, music and analytics components not wired in the
 * scene. It then exposes settings and progress stored in PlayerPrefs. The volume, language and
 * ad-removal setters persist or apply the value and raise a change event for listeners. Session
 * length is measured from start or resume until pause or quit and sent to analytics, and save-data
 * upgrades run according to a stored version string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ApplicationController : MonoBehaviour
{
    public const int TARGET_FPS = 60;
    public SocialApiController socialApiController;
    public GoogleAnalytics analytics;
    public AdController adController;

    public OpenIABEventManager openIABEventManager;
    public MusicController musicController;

    public UIFont chineseFont;
    public UIFont commonFont;

    public delegate void OnLanguageChange(string language);
    public event OnLanguageChange LanguageChangeEvent;

    public delegate void OnMusicVolumeChange(float volume);
    public event OnMusicVolumeChange MusicVolumeChangeEvent;

    public delegate void OnSoundVolumeChange(float volume);
    public event OnSoundVolumeChange SoundVolumeChangeEvent;

    public delegate void OnAdRemovedChange(bool removed);
    public event OnAdRemovedChange AdRemovedChangeEvent;

    private DateTime appStartTime;

    public static ApplicationController instance;


    public static ApplicationController GetInstance()
    {
        return ApplicationController.instance;
    }

    public bool GamePauseAfterLoad { get; set; }

    void Awake()
    {
        // A copy created by a later scene load finds the published instance and removes itself, so
        // only the first object's setup below ever runs.
        if (ApplicationController.instance != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        Application.targetFrameRate = ApplicationController.TARGET_FPS;
        SetupDefaultLanguage();

        if (socialApiController == null)
        {
            var g = new GameObject("SocialApiController");
            socialApiController = g.AddComponent<SocialApiController>();
        }

        if (adController == null)
        {
            var g = new GameObject("AdController");
            adController = g.AddComponent<AdController>();    
        }

        if (openIABEventManager == null)
        {
            var g = new GameObject("OpenIAB");
            openIABEventManager = g.AddComponent<OpenIABEventManager>();
            // Purchase initialization is tied to creating the event manager here, so it does not
            // run when a manager is already assigned in the scene.
            InAppPurchaseController.Init();
        }

        if (musicController == null)
        {
            var g = new GameObject("MusicController");
            g.AddComponent<AudioSource>();
            musicController = g.AddComponent<MusicController>();
        }

		// Trigger set volume
		// MusicVolume must come after musicController is set up above, since its setter calls into
		// it.
		MusicVolume = MusicVolume;
		// Assigning the stored value back to itself pushes it to the AudioListener and raises the
		// change event.
		SoundsVolume = SoundsVolume;

        if(analytics == null)
        {
            var g = new GameObject("AnalyticsController");
            analytics = g.AddComponent<GoogleAnalytics>();
            // Debug and release builds report to different analytics properties.
            analytics.propertyID = (Debug.isDebugBuild ? "UA-XXXXXXXX-1" : "UA-XXXXXXXX-4");
            analytics.appName = "Dangerous Ivan";
            analytics.appVersion = "1.1.1";
            analytics.bundleId = "com.melbetra.ivan";
            analytics.InitTemplates();
        }

        appStartTime = System.DateTime.Now;
        // GetInstance returns null until the instance is published here.
        ApplicationController.instance = this;
        // The data upgrade reports trophy achievements through GetInstance, so it runs once the
        // instance is published.
        CheckApplicationDataUpgrade();
    }

    void Start()
    {
        GamePauseAfterLoad = false;
    }

    public void SetupDefaultLanguage()
    {
        // Only seeds the key on first launch, so a language the player chose later is kept.
        if (!PlayerPrefs.HasKey("Language"))
        {
            PlayerPrefs.SetString("Language", Application.systemLanguage.ToString());
        }
    }

    public SocialApiController getSocialController()
    {
        return socialApiController;
    }

    public string CurrentLanguage
    {
        set
        {
            Localization.instance.currentLanguage = value;
            if(LanguageChangeEvent != null)
            {
                LanguageChangeEvent(value);
            }
            // Only Chinese installs a replacement font on the shared UI font; other values leave
            // the current replacement unchanged.
            if("Chinese".Equals(value))
            {
                commonFont.replacement = chineseFont;
            }
        }
        get
        {
            return Localization.instance.currentLanguage;
        }
    }


    void OnApplicationPause(bool pauseStatus)
    {
        // Pausing ends the session and logs its length; resuming restarts the clock so time spent
        // in the background is not counted.
        if(pauseStatus)
        {
            OnSessionEnd();
        }
        else
        {
            appStartTime = System.DateTime.Now;
        }
    }

    void OnApplicationQuit()
    {
        OnSessionEnd();
    }


    private void UpgradeDataFrom103To11()
    {
        UpdateTrophyAchievementsProgress();
    }

    /// <summary>
    /// One step of the save-data upgrade chain: action runs when the stored version equals
    /// oldVersion, and newVersion is then recorded.
    /// </summary>
    struct DataUpgrade
    {
        public string oldVersion;
        public string newVersion;
        public System.Action action;
    }

    private void CheckApplicationDataUpgrade()
    {
        // A missing key counts as 1.0.3, so a fresh install also runs the 1.0.3 to 1.1 step.
        string version = PlayerPrefs.GetString("dataversion", "1.0.3");

        DataUpgrade[] upgrades = new DataUpgrade[]
                    {new DataUpgrade(){oldVersion = "1.0.3", newVersion = "1.1", action = () => UpgradeDataFrom103To11()}};

        // Array order matters. The version is updated in place, so a later entry whose oldVersion
        // equals an earlier newVersion runs in the same pass. The version is saved after each
        // step, so a completed step does not run again on a later launch.
        foreach(DataUpgrade upgrade in upgrades)
        {
            if(upgrade.oldVersion.Equals(version))
            {
                upgrade.action.Invoke();
                version = upgrade.newVersion;
                PlayerPrefs.SetString("dataversion", version);
            }
        }
    }


    /// <summary>
    /// Logs the time since appStartTime, which Awake and each resume reset.
    /// </summary>
    private void OnSessionEnd()
    {
        GoogleAnalytics.instance.LogTimeEvent("Application Session", DateTime.Now - appStartTime);
    }



    private string GetPlayerOpenedStoryLevelsRaw()
    {
        return PlayerPrefs.GetString("storylevels", "1|9|10");
    }

    public bool IsLevelOpen(int level)
    {
        // Levels are stored as strings, so the check compares against the decimal text of level.
        return Array.Exists<string>(SerializationUtils.DeserializeSimpleStringArray(GetPlayerOpenedStoryLevelsRaw()),
                                    x => x.Equals(level.ToString()));
    }

    public void SetLevelOpen(int level)
    {
        // A level that is already present is not added again, and the list is written back only
        // when it changes.
        List<string> opened = new List<string>(SerializationUtils.DeserializeSimpleStringArray(GetPlayerOpenedStoryLevelsRaw()));
        if (!opened.Contains(level.ToString()))
        {
            opened.Add(level.ToString());
            PlayerPrefs.SetString("storylevels", SerializationUtils.SerializeSimple(opened.ToArray()));
        }
    }

    /// <summary>
    /// Only entries of 8 or less count, and the result is never below 1. Example: stored levels 1,
    /// 4, 9 and 10 give 4. Every entry must parse as an int, or int.Parse throws.
    /// </summary>
    public int GetMaxUnlockedStoryLevel()
    {
        List<string> levels = new List<string>(SerializationUtils.DeserializeSimpleStringArray(GetPlayerOpenedStoryLevelsRaw()));
        int max = 1;
        foreach(string lvl in levels)
        {
            int levelValue = int.Parse(lvl);
            if (levelValue <= 8 && levelValue > max)
            {
                max = levelValue;
            }
        }
        return max;
    }

    /// <summary>
    /// Converts a 1-based game level number to a 0-based story index; level 1 gives 0.
    /// </summary>
    public static int GetStoryLevelIndexFromGameLevelIndex(int level)
    {
        return level - 1;
    }

    public float SoundsVolume
    {
        get
        {
            return PlayerPrefs.GetFloat("soundsvolume", 1.0f);
        }
        set
        {
            // AudioListener.volume scales all audio globally; Awake reapplies the stored value at
            // startup.
            AudioListener.volume = value;
            PlayerPrefs.SetFloat("soundsvolume", value);
            if(SoundVolumeChangeEvent != null)
            {
                SoundVolumeChangeEvent(value);
            }
        }
    }
    
    public float MusicVolume
    {
        get
        {
            return PlayerPrefs.GetFloat("musicvolume", 1.0f);
        }
        set
        {
            musicController.SetVolume(value);
            PlayerPrefs.SetFloat("musicvolume", value);
            if(MusicVolumeChangeEvent != null)
            {
                MusicVolumeChangeEvent(value);
            }
        }
    }

    public float ControlsScale
    { 
        get
        {
            return PlayerPrefs.GetFloat("controlsscale", 1.0f);
        }
        set
        {
            Debug.Log("New scale: " + value);
            PlayerPrefs.SetFloat("controlsscale", value);
        }
    }

    /// <summary>
    /// Build index of the currently loaded scene.
    /// </summary>
    public int CurrentLevel
    {
        get
        {
            return Application.loadedLevel;
        }
    }
    
    public List<string> GetGainedTrophyList()
    {
        return new List<string>(SerializationUtils.DeserializeSimpleStringArray(PlayerPrefs.GetString("trophies", string.Empty)));
    }
    
    public void AddGainedTrophy(string trophyId)
    {
        // Reads the list through the singleton; adding an id that is already present changes
        // nothing.
        List<string> trophies = ApplicationController.GetInstance().GetGainedTrophyList();
        if (!trophies.Contains(trophyId))
        {
            trophies.Add(trophyId);
            PlayerPrefs.SetString("trophies", SerializationUtils.SerializeSimple(trophies.ToArray()));
        }
    }

    /// <summary>
    /// Marks the short achievement complete once the trophy count reaches its threshold. The
    /// full-set achievement requires the count to equal ACHIEVEMENT_TROPHY_COUNT_FULL.
    /// </summary>
    public void UpdateTrophyAchievementsProgress()
    {
        if (GetGainedTrophyList().Count >= GameSocialConstants.ACHIEVEMENT_TROPHY_COUNT_SHORT)
        {
            GameSingletons.GetSocialApi().SetAchievementProgress("ACHIEVEMENT_ID_FIVE_TROPHIES", 100);
        }
        if (GetGainedTrophyList().Count == GameSocialConstants.ACHIEVEMENT_TROPHY_COUNT_FULL)
        {
            GameSingletons.GetSocialApi().SetAchievementProgress("ACHIEVEMENT_ID_ALL_TROPHIES", 100);
        }
    }
	
    public bool IsGalleryVisited
    {
        get
        {
            // Stored as an int flag; any value above 0 reads as true.
            return PlayerPrefs.GetInt("galleryvisited", 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt("galleryvisited", value ? 1 : 0);
        }
    }

    public bool IsAdRemoved
    {
        get
        {
            return PlayerPrefs.GetInt("adremoved", 0) > 0;
        }
        set
        {
            if(Debug.isDebugBuild)
            {
                Debug.Log("IsAdRemoved changed to " + value.ToString());
            }

            // The value is persisted before the event is raised, so listeners that read
            // IsAdRemoved see the new value.
            PlayerPrefs.SetInt("adremoved", value ? 1 : 0);

            if(AdRemovedChangeEvent != null)
            {
                AdRemovedChangeEvent(value);
            }
        }
    }

    public MusicController GetMusicController()
    {
        return musicController;
    }

    /// <summary>
    /// Strips the "iPhone OS " prefix and parses the part before the first dot, so "iPhone OS
    /// 7.1.2" gives 7. When that part is not a number, int.TryParse leaves 0 in version.
    /// </summary>
    public static int iOSVersion {
        get {
            int version = -1;
            string osString = SystemInfo.operatingSystem.Replace("iPhone OS ",string.Empty);
            int.TryParse(osString.Split('.')[0], out version);
            return version;
        }
    }
}
