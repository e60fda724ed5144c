using UnityEngine;

public class LevelSelectPage : ScrollPage 
{
	public int pageIndex;
	public BELVONIAText titleText;
	public BELVONIAText levelsIndex;

	// A transform where the lock's prefab is added as a child
	public Transform lockTransform;
	public GameObject lockedBarPrefab;
    
    [SerializeField]
    private BELVONIASprite _pageContainer;
	
	private void Start ()
	{
		// The page index is the position among its siblings; it stays at its serialized value when
		// not within the first Pages.Count children.
		for (int i =0; i<PageScrollController.Instance.Pages.Count; i++)
		{
			if(this.gameObject.transform.parent.GetChild(i)==this.gameObject.transform)
			{
				this.pageIndex = i;
			}
		}
	}
	
	/// <summary>
	/// Sets the text of the title in the page
	/// </summary>
	public string TitleText
	{
		get
		{
			return (titleText == null)?string.Empty:this.titleText.Text;
		}
		set
		{
			if(titleText == null)
			{
				if(LogManager.AllowsLog())
				{
					Debug.LogWarning("Title text is not assigned...Ignoring set title ");
				}
				return;
			}
			
			titleText.Text = value;
		}
	}
	
	public void SetBarVisible(bool pVisible)
	{
		SetBarVisible(pVisible, string.Empty);
	}
	
	public void SetBarVisible(bool pVisible, string pBarText)
	{		
		if(pVisible)
		{
			// Each visible call adds another bar instance; passing false never removes one.
			GameObject instance = (GameObject)Instantiate(lockedBarPrefab);
			instance.transform.parent = lockTransform;
			instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
			
			// Set the lock info.
			LevelSelectLock lockScript = instance.GetComponent<LevelSelectLock>();
			if(lockScript != null)
			{
				lockScript.StarsRequiredToUnlockText = pBarText;
			}
		}
	}
    
    /// <summary>
    /// This method is overriden from FPLUIComponenet in order to be able to do raycast collision
    /// manually since we are using this components in the NGUI cameras.
    /// </summary>
    public override bool HitTest(Vector3 pointerPosition)
    {
        // The page container's bounds are used for hits when assigned, else the base test.
        if(this._pageContainer)
        {
            return this._pageContainer.HitTest(pointerPosition);
        }
        
        return base.HitTest(pointerPosition);
    }
    
    public override Bounds GetPageBounds()
    {
        if(this._pageContainer)
        {
            return this._pageContainer.GetWorldBounds();
        }
        
        return base.GetPageBounds();
    }
}
