// Stand-in for the Google Analytics plug-in: GoogleAnalytics, which prints each hit as one log line.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
    public static GoogleAnalytics instance;

    public string propertyID;
    public string appName;
    public string appVersion;
    public string bundleId;

    string mSuffix;

    void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Builds the part every hit shares: the app's name and version.
    public void InitTemplates() { mSuffix = string.Format("({0} {1})", appName, appVersion); }

    public void LogScreen(string title) { Hit(string.Format("screen \"{0}\"", title)); }

    public void LogEvent(string category, string action) { Hit(string.Format("event {0}: {1}", category, action)); }

    public void LogTimeEvent(string name, TimeSpan time) {
        Hit(string.Format("timing {0}: {1:00}:{2:00}:{3:00}", name, (int)time.TotalHours, time.Minutes, time.Seconds));
    }

    void Hit(string what) {
        if (mSuffix == null) InitTemplates();
        Debug.Log("[Analytics] " + what + " " + mSuffix);
    }
}
