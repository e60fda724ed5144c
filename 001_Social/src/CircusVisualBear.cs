/*
 * A BearProperties variant that drives two optional objects. One is a range cue, sized in Start to
 * CircusPowerUp.CIRCUS_BOMB_RANGE and shown by the idle effect. The other is a balloon explosion
 * that starts hidden, is hidden again on idle, and is activated along with its animations on
 * launch.
 */
using UnityEngine;

public class CircusVisualBear : BearProperties
{
    public GameObject balloonExplosionEffect;
    
	/// Use this for initialization
    void Start()
    {
        if (rangeVisualCue)
        {
            rangeVisualCue.SetActive(false);
            // The range cue is scaled to the bomb range on every axis, like the other helpers,
            // whose ranges come from their boost constants.
            rangeVisualCue.transform.localScale = new Vector3(CircusPowerUp.CIRCUS_BOMB_RANGE, CircusPowerUp.CIRCUS_BOMB_RANGE, CircusPowerUp.CIRCUS_BOMB_RANGE);
        }

        if (balloonExplosionEffect)
        {
            balloonExplosionEffect.SetActive(false);
        }

        SetVisibleProp(false);
    }

    protected override void PlayIdleEffects()
    {
        if (rangeVisualCue)
        {
            rangeVisualCue.SetActive(true);
        }

        // Hiding the explosion here means the next launch activates it again from an inactive
        // state.
        if (balloonExplosionEffect)
        {
            balloonExplosionEffect.SetActive(false);
        }
    }

    protected override void PlayLaunchedEffects()
    {
        if (balloonExplosionEffect)
        {
            balloonExplosionEffect.SetActive(true);
            // This runs after SetActive, so the now-active children are found; the result also
            // includes an Animation on the effect object itself.
            Animation[] anims =  balloonExplosionEffect.GetComponentsInChildren<Animation>();
            foreach (Animation anim in anims)
            {
                if (anim != null)
                {
                    anim.Play();
                }
            }
        }
        else
        {
            if (LogManager.AllowsLog())
            {
                Debug.LogWarning("Couldn't find balloonExplosionEffect in CircusVisualBear");
            }
        }

    }
}
