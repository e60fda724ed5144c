/*
 * Plays the penguin's presenting clip for its full length, then idles for a random 4 to 7 seconds
 * before presenting again, repeating this while the object stays active.
 */
using UnityEngine;
using System.Collections;

public class CratePenguinAnimation : MonoBehaviour {
    const string IDLE = "penguin_crate_store_idle_anim";
    const string PRESENTING = "penguin_crate_store_presenting_anim";

    Animation penguinAnim;

	void Start () {
        penguinAnim = GetComponent<Animation>();
        StartCoroutine(PlayAnimations());
	}

    IEnumerator PlayAnimations() {
        while(true) {
            penguinAnim.CrossFade(PRESENTING);

            yield return new WaitForSeconds(penguinAnim.GetClip(PRESENTING).length);

            penguinAnim.CrossFade(IDLE);

            yield return new WaitForSeconds(UnityEngine.Random.Range(4f, 7f));
        }
    }
}
