/*
 * Plays the bear's idle clip for a random 3 to 6 seconds, then cross-fades to the alternative clip
 * for its full length, and repeats this while the object stays active.
 */
using System;
using System.Collections;
using UnityEngine;

public class CrateBearAnimation : MonoBehaviour {
    const string IDLE = "bear_regular_crate_store_idle_anim";
    const string ALTERNATIVE = "bear_regular_crate_store_alternative_anim";

    Animation bearAnim;

	// Use this for initialization
	void Start () {
        bearAnim = GetComponent<Animation>(); 
        StartCoroutine(PlayAnimations());
	}

    IEnumerator PlayAnimations() {
        while(true) {
            bearAnim.CrossFade(IDLE);

            yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 6f));

            bearAnim.CrossFade(ALTERNATIVE);

            yield return new WaitForSeconds(bearAnim.GetClip(ALTERNATIVE).length);
        }
    }
}
