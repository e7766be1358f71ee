// Stand-in for the ad network plug-in: AdController, which logs the interstitials it would show.
using UnityEngine;

public class AdController : MonoBehaviour {
    public static AdController Instance;

    void Awake() {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowInterstitialIfNeed() { Debug.Log("[Ads] interstitial shown"); }
}
