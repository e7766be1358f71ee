/*
 * MakeFlash shows the sprite in white, fades its alpha along curve over FLASH_TIME and then hides
 * it. MakeFlashFadeToBlack holds the sprite white for FADE_DELAY_TIME, then darkens its colour
 * along curve for FADE_TIME and leaves it shown. Both play the attached AudioSource.
 */
using UnityEngine;
using System.Collections;

public class Flash : MonoBehaviour {
	
	private const float FLASH_TIME = 1f;
	private const float FADE_DELAY_TIME = 2f;
	private const float FADE_TIME = 2f;
	
	public AnimationCurve curve;
	
	public SpriteRenderer flashSprite;

	public void MakeFlash() {
		flashSprite.gameObject.SetActive(true);
		StartCoroutine(FadeOutFlashPlane());
		audio.Play();
	}
	
	public void MakeFlashFadeToBlack()
	{
		flashSprite.gameObject.SetActive(true);
		StartCoroutine(FadeToBlackFlashPlane());
		audio.Play();
	}
	
	private IEnumerator FadeToBlackFlashPlane()
	{
		float c = 0;
		flashSprite.color = Color.white;
		yield return new WaitForSeconds(FADE_DELAY_TIME);
		while(c < FADE_TIME)
		{
			yield return new WaitForEndOfFrame();
			
			// The elapsed time is divided by FLASH_TIME (1) while the loop runs to FADE_TIME (2),
			// so the curve is sampled at inputs from 0 to about 2.
			float colorValue = 1 - curve.Evaluate (c / FLASH_TIME);
			flashSprite.color = new Color(colorValue, colorValue, colorValue);
			
			c += Time.deltaTime;
		}
	}

	private IEnumerator FadeOutFlashPlane() {
		float c = 0;
		Color color = Color.white;
		flashSprite.color = color;
		while(c < FLASH_TIME) {
			yield return new WaitForEndOfFrame();
			
			color.a = 1 - curve.Evaluate (c / FLASH_TIME);
			flashSprite.color = color;
			
			c += Time.deltaTime;
		}
		flashSprite.gameObject.SetActive(false);
	}
}
