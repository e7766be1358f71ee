/*
 * On each enable, asks the social API for one achievement. Its sprite shows opaque if the
 * achievement is completed, otherwise at 10 percent alpha, and a null result counts as not
 * completed.
 */
using UnityEngine;

public class LocalAchievement : MonoBehaviour {

	public string achievementId;
	public UISprite achievementSprite;
	
	private readonly Color DISABLE_SPRITE_COLOR = new Color(1, 1, 1, 0.1f);
	
	private void OnEnable() {
		GameSingletons.GetSocialApi().LoadAchievement(achievementId, delegate (UnityEngine.SocialPlatforms.IAchievement ach) {
			if (ach != null){
				Debug.Log(ach.completed.ToString());
			}
				achievementSprite.color = (ach != null && ach.completed) ? Color.white : DISABLE_SPRITE_COLOR;
			}
		);		
	}
}
