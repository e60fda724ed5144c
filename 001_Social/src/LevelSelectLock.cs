/*
 * Holds the label that shows how many stars are needed to unlock. Start logs an error when the
 * label is unassigned, and the property reads and writes that label's text directly.
 */
using UnityEngine;

public class LevelSelectLock : MonoBehaviour
{
	// Serialized variables
    [SerializeField]
    private BELVONIAText starsRequiredToUnlock;


    void Start()
    {
        if(this.starsRequiredToUnlock == null && LogManager.AllowsLog())
        {
            Debug.LogError("Stars required to unlock text is not assigned!");
        }
    }

    public string StarsRequiredToUnlockText
    {
        get
        {
            return this.starsRequiredToUnlock.Text;
        }
        set
        {
            this.starsRequiredToUnlock.Text = value;
        }
    }
}
