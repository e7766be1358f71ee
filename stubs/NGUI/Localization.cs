// Stand-in for the NGUI interface kit: Localization (key = value language files) and UILocalize.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization : MonoBehaviour {
    const string PrefsKey = "Language";
    static Localization mInst;

    Dictionary<string, string> mDict;
    string mLoaded;

    public static Localization instance {
        get {
            if (mInst == null) {
                mInst = FindObjectOfType<Localization>();
                if (mInst == null) {
                    var go = new GameObject("Localization");
                    DontDestroyOnLoad(go);
                    mInst = go.AddComponent<Localization>();
                }
            }
            return mInst;
        }
    }

    void Awake() {
        if (mInst == null) mInst = this;
    }

    public string currentLanguage {
        get { return PlayerPrefs.GetString(PrefsKey, "English"); }
        set {
            Load(value);
            PlayerPrefs.SetString(PrefsKey, value);
            foreach (UILocalize loc in FindObjectsOfType<UILocalize>()) loc.Localize();
        }
    }

    public string Get(string key) {
        string lang = currentLanguage;
        if (mDict == null || mLoaded != lang) Load(lang);
        string val;
        return key != null && mDict.TryGetValue(key, out val) ? val : key;
    }

    // Reads "<language>.txt" shipped next to the game, or English.txt when the language has none.
    void Load(string language) {
        // Languages are read from text files in a Languages folder beside the program, whereas
        // NGUI's Localization reads them from text assets shipped inside the game.
        string dir = Path.Combine(AppContext.BaseDirectory, "Languages");
        string file = Path.Combine(dir, language + ".txt");
        if (!File.Exists(file)) file = Path.Combine(dir, "English.txt");
        mDict = new Dictionary<string, string>();
        mLoaded = language;
        if (!File.Exists(file)) return;
        foreach (string raw in File.ReadAllLines(file)) {
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            if (line.Length == 0 || line.StartsWith("//") || eq < 0) continue;
            mDict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
    }
}

public class UILocalize : MonoBehaviour {
    public string key;
    bool mStarted;

    // Sets the label on this object to the key's text; with no key the label's text is the key.
    public void Localize() {
        UILabel lbl = GetComponent<UILabel>();
        if (lbl == null) return;
        if (string.IsNullOrEmpty(key)) key = lbl.text;
        lbl.text = Localization.instance.Get(key);
    }

    void Start() { mStarted = true; Localize(); }
    void OnEnable() { if (mStarted) Localize(); }
}
