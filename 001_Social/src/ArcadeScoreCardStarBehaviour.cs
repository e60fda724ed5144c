/*
 * Plays the score card star reveal one star at a time in a coroutine. For each star it switches
 * the card label, plays a sound and waits for that star's own animation. BeforeThirdStar fires
 * just before the third star's animation, and StarAnimationsFinished fires at the end.
 */
using UnityEngine;
using System.Collections;

public class ArcadeScoreCardStarBehaviour : MonoBehaviour {
	private const string START = "start";
	private const int MAX_STARS = 3;
	
	public BELVONIAAnimatedSprite animatedSprite;
	public BELVONIAAnimatedSprite [] starAnimations;
	
	private string [] _amountOfStarsLabels = new string[]{"0_stars", "one_star", "two_stars", "three_stars"};
	
	public bool AnimationEnded { get; private set; }
	
	public event System.Action StarAnimationsFinished;
	public event System.Action BeforeThirdStar;
	
	//should be in [0,3]
	public void SetAmountOfStarsForLevel(int pStars) {
		AnimationEnded = false;
		StartCoroutine(PlayStarsAnimation(pStars));
	}
	
	private IEnumerator PlayStarsAnimation(int pStars) {
		// The count is clamped to 3, the last label index, so 5 plays three steps. Zero or a
		// negative count skips the loop and finishes at once.
		pStars = Mathf.Min(pStars, _amountOfStarsLabels.Length - 1);
		int currentStar = 0;
		while (currentStar < pStars) {
			currentStar++;
			
			animatedSprite.GotoAndStop(_amountOfStarsLabels[currentStar]);
			
			if (!AnimationEnded) {
				if(currentStar == MAX_STARS){
					BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_star_all3");	
				}else{
					BELVONIASoundManager.Instance.PlaySFX("sounds/arcade/sfx/sound_arcade_star_awarded");
				}
				
				if (currentStar == MAX_STARS) {
					if (BeforeThirdStar != null) {
						BeforeThirdStar();
						BeforeThirdStar = null;
					}
				}
				
				// starAnimations is indexed from 0, so it needs an entry for each star that is
				// played.
				yield return starAnimations[currentStar - 1].PlayAndWaitForEnd(START, "end");
			}
		}
		
		// Both events are cleared after each call, so handlers must be added again before the next
		// call.
		BeforeThirdStar = null;
		
		AnimationEnded = true;
		if (StarAnimationsFinished != null) {
			StarAnimationsFinished();
		}
		StarAnimationsFinished = null;
	}
}
