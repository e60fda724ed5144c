/*
 * Test harness that wires two buttons to spawn notifications through ScoreNotificationFactory.
 * Start initializes the factory on this object before attaching either handler.
 */
using UnityEngine;

public class ScoreNotificationsTest : MonoBehaviour
{
    public FPLUIButton addNotificationButton = null;
    public FPLUIButton addBoostNotificationButton;

	// Use this for initialization
	void Start ()
    {
        ScoreNotificationFactory.Initialize(this.gameObject);
        // Each button is optional; an unassigned one simply gets no handler.
        if (addNotificationButton != null)
        {
            addNotificationButton.OnClick = new FPLUIButton.OnButtonDelegate(OnAddNotificationButtonClick);
        }
        if (addBoostNotificationButton != null)
        {
            addBoostNotificationButton.OnClick = OnAddBoostNotificationButtonClick;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    private void OnAddNotificationButtonClick(FPLUIButton sender)
    {
        // Integer Random.Range excludes its max, so the score is 0 to 2999 and the later argument
        // is 1 to 11.
        int score = Random.Range(0, 3000);
        ScoreNotificationFactory.CreateScoreNotification(score.ToString(), null, score, ArcadeScoreManager.Instance.UserFriendlyStringForBonus(ArcadeScoreManager.ScoreBonusType.ScoreBonusTypeUnknown),
            Random.Range(1, 12), false, false);
    }

    private void OnAddBoostNotificationButtonClick(FPLUIButton sender)
    {
        // The boost falls in 6000 to 9999 because the max is exclusive.
        int boost = Random.Range(6000, 10000);
        BoostScoreNotification notification = ScoreNotificationFactory.CreateBoostScoreNotification(boost.ToString(), null, boost, 0f);
        notification.DestroyNotification = false;
    }

}
