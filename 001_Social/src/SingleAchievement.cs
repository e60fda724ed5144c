/*
 * Displays one achievement. The icon, title, description, points and progress widgets are assigned
 * as public fields. The string properties read and write each widget's Text, logging an error when
 * the matching field is unassigned. SetImage switches the icon animation and uncovers the icon by
 * hiding the overlay sprite.
 */
using UnityEngine;

public class SingleAchievement : MonoBehaviour
{
    public BELVONIAAnimatedSprite iconSprite;
    public BELVONIAText titleText;
    public BELVONIAText descriptionText;
    public BELVONIAText pointsText;
    public BELVONIAText progressText;
    /// <summary>
    /// Optional overlay; SetImage checks it for null before touching it.
    /// </summary>
    public BELVONIASprite UnknowIcon;

    /// <summary>
    /// Logs an error when the field is unassigned but still returns it, so callers can receive
    /// null.
    /// </summary>
    public BELVONIAAnimatedSprite IconSprite
    {
        get
        {
            if (iconSprite == null)
            {
				if (LogManager.AllowsLog())
				{
	                Debug.LogError("Icon sprite is null in SingleAchievement");
				}
            }
            return iconSprite;
        }
    }

    public string TitleText
    {
        get
        {
            if (titleText == null)
            {
				if (LogManager.AllowsLog())
				{
					Debug.LogError("Title text is null in SingleAchievement");
				}
            }
            return titleText.Text;
        }
        set
        {
            if (titleText == null)
            {			
				if (LogManager.AllowsLog())
				{
					Debug.LogError("Title text is null in SingleAchievement");
				}
            }
            titleText.Text = value;
        }
    }

    public string DescriptionText
    {
        get
        {
            if (descriptionText == null)
            {
				if (LogManager.AllowsLog())
				{
					Debug.LogError("Description text is null in SingleAchievement");
				}
            }
            return descriptionText.Text;
        }
        set
        {
            if (descriptionText == null)
            {
				if (LogManager.AllowsLog())
				{
					Debug.LogError("Description text is null in SingleAchievement");
				}
            }
            descriptionText.Text = value;
        }
    }
	
	public string PointsText
    {
        get
        {
            if (pointsText == null)
            {
				if (LogManager.AllowsLog())
				{
					Debug.LogError("Points text is null in SingleAchievement");
				}
            }
            return pointsText.Text;
        }
        set
        {
            if (pointsText == null)
            {
				if (LogManager.AllowsLog())
				{
					Debug.LogError("Points text is null in SingleAchievement");
				}
            }
            pointsText.Text = value;
        }
    }
	
	public string ProgressText
    {
        get
        {
            if (progressText == null)
            {
				if (LogManager.AllowsLog())
				{
					Debug.LogError("Progress text is null in SingleAchievement");
				}
            }
            return progressText.Text;
        }
        set
        {
            if (progressText == null)
            {
				if (LogManager.AllowsLog())
				{
					Debug.LogError("Progress text is null in SingleAchievement");
				}
            }
            progressText.Text = value;
        }
    }

    /// <summary>
    /// imageId names the animation played on the icon sprite. Any id other than "not_achieved"
    /// hides the overlay's renderer. This method never re-enables it, so an entry that is reused
    /// keeps the overlay hidden.
    /// </summary>
    public void SetImage(string imageId)
    {
        IconSprite.GotoAndPlay(imageId);
        if (UnknowIcon != null && imageId != "not_achieved") //If the icon is not locked, just hide the Unknow icon.
        {
            UnknowIcon.gameObject.renderer.enabled = false;
        }
    }
}
