/*
 * Drives a pickup that can spin endlessly, plays a sound when it lands on a crate collider, and
 * flies away then destroys itself when a character collects it.
 */
using UnityEngine;
using System.Collections;

public class Collectable : MonoBehaviour
{
    public bool rotate;

	public virtual void Start() 
    {
        if (rotate) Rotate();
	}

    public void OnCollisionEnter(Collision pCol)
    {
        if (pCol.gameObject.tag == "LandingCrateCollider")
        {
            BELVONIASoundManager.Instance.PlaySFX("sounds/tenPin/sfx/sound_unlock_box_tap_1");
        }
    }
    
    /// <summary>
    /// iTween calls this by name through "oncomplete", and restarting the spin here makes one 360°
    /// turn every 2 seconds repeat forever.
    /// </summary>
    private void OnRotationEnded()
    {
        Rotate();
    }

    private void Rotate()
    {
        Hashtable hash = new Hashtable();
        hash.Add("amount", new Vector3(0f, 360f, 0f));
        hash.Add("time", 2f);
        hash.Add("easetype", "linear");
        hash.Add("oncomplete", "OnRotationEnded");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncompleteparams", this);
        iTween.RotateAdd(this.gameObject, hash);
    }

    private void AnimationEnded() {
        Destroy(gameObject);
    }
     
    /// <summary>
    /// Hides the object first, then moves it to a height of 5 over 3 seconds, keeping x and z,
    /// before AnimationEnded destroys it.
    /// </summary>
    public void OnCollisionWithCharacter()
    {
        PolarBowlerUtils.SetVisible(this.gameObject, false);

        Hashtable hash = new Hashtable();
        hash.Add("x", this.transform.position.x);
        hash.Add("y", 5f);
        hash.Add("z", this.transform.position.z);
        hash.Add("time", 3f);
        hash.Add("easetype", "linear");
        hash.Add("oncomplete", "AnimationEnded");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncompleteparams", this);
        iTween.MoveTo(this.gameObject, hash);
    }
}
