/*
 * On each enable, loads this level's leaderboard and writes the first score's value to the label;
 * a null or empty result leaves the label unchanged.
 */
using UnityEngine;

public class LocalScoreLine : MonoBehaviour {

	public int levelIndex;
	public UILabel levelNameLabel;
	public UILabel scoreLabel;

	private void OnEnable() {
		GameSingletons.GetSocialApi().LoadLeaderboard(GameSocialConstants.LEVEL_LEADERBOARDS[levelIndex], delegate (UnityEngine.SocialPlatforms.IScore[] obj) { 
			if (obj != null && obj.Length > 0) {
				scoreLabel.text = obj[0].value.ToString();
			}
		});
	}
}
