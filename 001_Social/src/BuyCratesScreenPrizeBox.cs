/*
 * Restarts the "start" animation on each direct child that is active and has an animated sprite
 * with that label; other children and deeper descendants are left alone.
 */
using UnityEngine;

public class BuyCratesScreenPrizeBox : MonoBehaviour
{
    private const string START_LABEL = "start";

    public void PlayAnimation()
    {
        for (int i=0; i<transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (child.activeInHierarchy && child.GetComponent<BELVONIAAnimatedSprite>() != null)
            {
                BELVONIAAnimatedSprite childAnimation = child.GetComponent<BELVONIAAnimatedSprite>();
                if (childAnimation.Labels.ContainsKey(START_LABEL))
                {
                    childAnimation.GotoAndPlay(START_LABEL);
                }
            }
        }
    }
}
