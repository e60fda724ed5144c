/*
 * Moves the hand object 10 units down and back in an endless linear iTween ping-pong. Update
 * starts the tween again whenever the object has no iTween component.
 */
using UnityEngine;

public class HandAnimation : MonoBehaviour
{
	public GameObject handAnimation ;
	
	// Use this for initialization
    private void Start()
    {
        // The target is the current position shifted 10 units down on y, so each restart bases its
        // path on wherever the hand is now.
        Vector3 oScale = new Vector3(handAnimation.transform.position.x, handAnimation.transform.position.y - 10, handAnimation.transform.position.z );

        iTween.MoveTo (handAnimation,
			iTween.Hash ("position", oScale,
			"time", 0.5f,
			"easetype" , "linear" ,
			"looptype" , "pingPong" ,
            "oncompletetarget", handAnimation
			));
    }

    void StartAnimation()
    {
        Vector3 oScale = new Vector3(handAnimation.transform.position.x, handAnimation.transform.position.y - 10, handAnimation.transform.position.z);

        iTween.MoveTo(handAnimation,
            iTween.Hash("position", oScale,
            "time", 0.5f,
            "easetype", "linear",
            "looptype", "pingPong",
            "oncompletetarget", handAnimation
            ));
    }

    // Update is called once per frame
    void Update()
    {
        // While iTween runs it keeps an iTween component on the object; once that component is
        // gone, Start is called as a plain method to begin a new tween.
        if (handAnimation.GetComponent<iTween>() == null)
        {
            Start();
        }
    }
}
