using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
 
public class PageScrollController : MonoBehaviour 
{
	private const string DOT_OBJECT = "dot_";
	private const string ON_LABEL = "on";
	private const string OFF_LABEL = "off";
	
    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    private const float CURRENT_PAGE_CENTER_DISTANCE_PENALTY = 2.0f;
    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    private const float FRAMES_BEFORE_DEACTIVATING_ARROWS = 10;
    /// <summary>
    /// Each dot label covers this many levels, so dot 0 reads "1-15" and dot 1 reads "16-30".
    /// </summary>
    private const int LEVELS_X_PAGE = 15;

    public BELVONIAAnimatedSprite dotController;
    public FPLUIButton leftArrowButton;
    public FPLUIButton rightArrowButton;
	/// <summary>
	/// The most recently awakened controller wins; with two in a scene, Instance points at the last
	/// one.
	/// </summary>
	public static PageScrollController Instance;

	
    private int centerPage;
	
	//drag values
	class DragValues
	{
		public Vector3 dragStartPos;
		public Vector3 dragCurrentPos;
		public float startTime;
		public Vector3 initialDelta;
		public Vector3 delta;
		public Vector3 worldDelta;
		public bool dragging;
		public bool beginEventReported;
	}
	
    private bool _readyForInteraction;
    private bool _isInstantMove;
    private bool _enabled = true;
    private bool _refreshDotController=true;
    private float _spacing = 1f; 
    /// <summary>
    /// Minimum horizontal world-space movement, scaled by Time.deltaTime, before a press becomes a
    /// drag.
    /// </summary>
    private float _dragRecognitionThreshold = 1.03f;
	private List<ScrollPage> pages;
	public BELVONIASprite _dragAreaSprite;
	private string _currentScreen;
	
	/// <summary>
	/// Sum of horizontal drag movement; its sign decides the direction of the page change when the
	/// drag ends.
	/// </summary>
	private float _totalDelta =0;
	private DragValues _dragValues;
	
	public int LevelCount { get; set;}
	
	public bool Enabled {
        get {
            return _enabled;
        }
        set {
            _enabled = value;
        }
    }
	
	#region Events
    public event Action<ScrollPage> OnPageSelected;
    public event Action<ScrollPage> OnUnavailablePageSelected;
    public event Action OnScrollerStartedMoving;
    public event Action OnScrollerStoppedMoving;
    public event Action OnPageDragStarted;
    public event Action OnPageDragMoved;
    public event Action OnPageDragEnded;
    #endregion Events


	void Awake() {
		Instance = this;
	}
    #region Init
	// Use this for initialization
	void Start () 
	{
		_dragValues = new DragValues();
		// Pages are usually still null here; AddPages calls Reset again once pages exist.
		Reset();
		
		if (leftArrowButton != null) 
        {
            leftArrowButton.OnClick = GoLeftPage;
        }
        
        if (rightArrowButton != null) 
        {
            rightArrowButton.OnClick = GoRightPage;
        } 

	}
    
    //When the buttons of the page control are disabled, those buttons shouldn't be able to be clicked with the controller
    private IEnumerator UnsubscribeButtons()
    {
		yield return null;
        SelectableComponentNavigatorManager.Instance.Unsubscribe(leftArrowButton);
        SelectableComponentNavigatorManager.Instance.Unsubscribe(rightArrowButton);
	}
	
    private void OnDisable()
    {
    }
    
   private void LeftButtonPressed(JoystickButtons pButton)
    {
        GoLeftPage(null);
    }

    private void RightButtonPressed(JoystickButtons pButton)
    {
        GoRightPage(null);
    }
    
	/// <summary> Goes to the left page</summary>
	/// <param name="pButton">The FPLUIButton button that launch the event. Null if it get called from the controller.</param>
    private void GoLeftPage(FPLUIButton pButton)
    {
        GoLeft();
        HideArrowsControl();
    }

    private void GoRightPage(FPLUIButton pButton)
    {
        GoRight();
        HideArrowsControl();
    }
    
    #endregion Init

    #region Mediator

    // Update is called once per frame
    void Update () 
	{
       	if( RefreshDotController ) 
		{
			RefreshDotControl();
			RefreshDotController = false;
		}

		HandleDragging();
	}
	
	#endregion
	
	//Refresh the dot controller of the page scroll
	private void RefreshDotControl()
	{
		if(Pages != null && dotController != null)
		{
			// Dots are named from 1, so dot i stands for page i-1 and the dot at CenterPage+1 is
			// highlighted.
			for(int i=1;i<(Pages.Count+1);i++)
			{
				Transform go = dotController.transform.FindChild(DOT_OBJECT + i);
				
				if(go != null)
				{
					//Show the right dot 
					if( i==(CenterPage+1) )
					{
						go.GetComponent<BELVONIAAnimatedSprite>().GotoAndStop(ON_LABEL);
						ChangeLabelColor(go,Color.white);
					}
					else
					{
						go.GetComponent<BELVONIAAnimatedSprite>().GotoAndStop(OFF_LABEL);
						// Channel values are written on a 0-255 scale and divided down to Unity's
						// 0-1 range.
						ChangeLabelColor(go, new Color(20,96,174,255)/255);
					}
				}
			}
		}
	}
	
	private void HandleDragging() 
	{
		// While all UI components are disabled, press, move and release are ignored, so a release
		// in that time leaves dragging set.
		if(FPLUIComponent.AreAllComponentsDisabled)
			return;
		
		if (Input.GetMouseButtonDown(0)) 
		{
			_dragValues.startTime = Time.time;
            _dragValues.dragging = true;
            _dragValues.dragStartPos = Input.mousePosition;
            _dragValues.dragCurrentPos = Input.mousePosition;
		}
        
        if (_dragValues.dragging) 
		{
            Vector3 pos = Input.mousePosition;
            // Delta is measured against the previous frame's position, not the drag start, so
            // worldDelta is per-frame movement.
            Vector3 delta = pos - _dragValues.dragCurrentPos;
            Vector3 currentCamPos = Camera.main.ScreenToWorldPoint(pos);
            Vector3 lastCamPos = Camera.main.ScreenToWorldPoint(_dragValues.dragCurrentPos);
            
            Vector3 worldDelta	= currentCamPos - lastCamPos;
            
            _dragValues.dragCurrentPos = pos;
            _dragValues.delta = delta;
            _dragValues.worldDelta = worldDelta;

            /* Sometimes when the player clicks on a button and doesn't move the finger, the button doesn't correctly execute its events.
             * To implement this feature, we are going to consider the player is dragging the list only if he has moved the finger significantly
             * but letting a previous Mouse Up event cancel the dragging. */ 
            if (Input.GetMouseButtonUp(0))
            {
                if (_dragValues.beginEventReported)
                {
                    //reset the dragging state and the beginEventReported
                    _dragValues.dragging = false;
                    _dragValues.beginEventReported = false;

                    OnDragEnd(pos);
                }
            }
            /* While he doesn't let go the mouse button, there can be two cases:
             * 1) If a dragging event has been reported because the player has moved the finger, call the OnDragMove and process the drag in a normal way
             * 2) If a dragging event has not been reported because the player doesn't have moved the finger, then we have to determine whether we want
             * 		to report it or not
             */
            if (Input.GetMouseButton(0))
            {
                //case 1 
                if (_dragValues.beginEventReported)
                {
                    // On the first reported move, the movement gathered before the threshold is
                    // added once so the pages catch up with the finger.
                    OnDragMove(pos, _dragValues.worldDelta + _dragValues.initialDelta);
                    //ensure the initialDelta is zero after the previous sum (it is only considered one time
                    _dragValues.initialDelta = Vector3.zero;
                }
                //case 2
                else
                {
                    //calculate the total x delta from the beginning
                    Vector3 beginPosCamPos = Camera.main.ScreenToWorldPoint(_dragValues.dragStartPos);
                    Vector3 totalDelta = currentCamPos - beginPosCamPos;

                    //save the total delta to sum it to the worldDelta in the next frame
                    _dragValues.initialDelta = totalDelta;

                    //if a significant totalDelta has been produced in this frame, report a dragging event
                    //the threshold will be:
                    /*  if we want to move, for example, x num of pixels (negative or positive) with a speed of y pixels per second, 
                     * the threshold will be num*fps */
                    if (Mathf.Abs(totalDelta.x) > _dragRecognitionThreshold * Time.deltaTime)
                    {
                        _dragValues.beginEventReported = true;

                        // The start position is passed so the hit test checks where the press
                        // began, not where the finger is now.
                        OnDragBegin(Input.mousePosition, _dragValues.dragStartPos);
                    }

                }
            }
		}
		
	}
	
    #region Methods

	#region Controls Management
	
    //Shows or hide the left &right arrows depending on the number of pages in the package and the current page
    private void HideArrowsControl()
    {
		if(rightArrowButton != null && leftArrowButton != null && Pages != null)
		{
			if(Pages.Count == 1)
			{
				leftArrowButton.gameObject.SetActiveRecursively(false);
				leftArrowButton.IsDisable = true;
				rightArrowButton.gameObject.SetActiveRecursively(false);
				rightArrowButton.IsDisable = true;
			}
			else if( CenterPage == (Pages.Count - 1) ||  CenterPage == Pages.Count)
			{
				rightArrowButton.gameObject.SetActiveRecursively(false);
				rightArrowButton.IsDisable = true;
				leftArrowButton.gameObject.SetActiveRecursively(true);
				leftArrowButton.IsDisable = false;
			}
			else if( CenterPage == 0)
			{
				leftArrowButton.gameObject.SetActiveRecursively(false);
				leftArrowButton.IsDisable = true;
				rightArrowButton.gameObject.SetActiveRecursively(true);
				rightArrowButton.IsDisable = false;
			}
			else
			{
				rightArrowButton.gameObject.SetActiveRecursively(true);
				rightArrowButton.IsDisable = false;
				leftArrowButton.gameObject.SetActiveRecursively(true);
				leftArrowButton.IsDisable = false;
			}
		}
    }
	
	#endregion
	
	#region Getters & Setters
	
	///<summary>Gets or sets the screen that use this script. It changes the way the last page visited is stored on PlayerPrefs</summary>
	public string CurrentScreen{
		get{
			return _currentScreen;
		}
		set{
			_currentScreen = value;
		}
	}
	
	///<summary>Gets or sets whether the dotController should be refreshed or not.</summary>
	public bool RefreshDotController
	{
		get{
			return _refreshDotController;
		}
		set{
			_refreshDotController = value;
		}
	}
	
	///<summary> Gets or sets the list of pages of the pageScroll </summary>
	public List<ScrollPage> Pages 
	{
		get
		{
			return pages;
		}
		set
		{
			pages = value;
		}
	}
	
	///<summary> Gets or sets the current page.</summary>
	public int CenterPage {
		get
		{
			return centerPage;
		}
		set
		{
			centerPage = value;
		}
	}
	
	#endregion
	//Sets the initial positions of all pages created
    private void Reset ()
	{
		if( pages != null )
		{
			// Interaction is allowed only after the pages have been laid out.
			_readyForInteraction = true;
			
			for (int i = 0; i < pages.Count; i++) 
			{
				// Pages are placed in order, because each page's position depends on the one
				// before it.
				SetInitialPosition(pages[i], i);
			}
			
			LoadNumberOfPages();
		}
	}
	
	///<summary> Adds new pages to be shown when scrolling</summary>
	///<param name="newPages">List of the new pages</param>
	public void AddPages(List<ScrollPage> newPages)
	{
		if(pages == null)
			pages = new List<ScrollPage>();
		
		// New pages are appended to existing ones and the whole list is laid out again.
		pages.AddRange(newPages);
		Reset();
		RefreshDotController = true;
	}

    #region Dragging Events

    private void OnDragBegin (Vector3 fingerPosition, Vector3 startPosition)
	{
		if( _enabled)
		{
	        if (_readyForInteraction) 
			{
	            if (_dragAreaSprite && _dragAreaSprite.HitTest(startPosition)) 
				{
					if(OnPageDragStarted != null)
					 	OnPageDragStarted();

	                // The total starts from the movement made before the threshold so short drags
	                // still count.
	                _totalDelta = _dragValues.initialDelta.x;
	            }
	        }
		}
    }

    private void OnDragMove (Vector3 fingerPos, Vector3 delta)
	{
		if ( _enabled) 
		{
			if (_readyForInteraction) 
			{
				if (_dragAreaSprite && _dragAreaSprite.HitTest(fingerPos)) 
				{
						Vector3 temp = delta;
						temp.y = 0;
						temp.z = 0;
						
						gameObject.transform.Translate(temp);
					
					if(OnPageDragMoved != null)
						OnPageDragMoved();
				}
			}
			
			// Movement is added to the total even when the finger is outside the drag area, so the
			// release direction still reflects it.
			_totalDelta += delta.x;
		}
    }
	
    private void OnDragEnd (Vector3 fingerPos)
	{
		if(_enabled)
		{
	        if (_readyForInteraction) 
			{		       
		        // A drag shorter than 0.05 world units snaps back to the nearest page instead of
		        // changing page.
		        if (Mathf.Abs(_totalDelta) >= 0.05f) 
				{
		            bool pageMoved = false;
					
					
		            // A drag to the left moves forward one page; a drag to the right moves back.
		            // At either end MoveToPage fails and the pages snap back.
		            if (_totalDelta < 0) 
					{
		                pageMoved = MoveToPage(centerPage + 1);
		            } else if (_totalDelta > 0) 
					{
		                pageMoved = MoveToPage(centerPage - 1);
		            }
					
		            if (!pageMoved) 
					{
		                AutoAdjust();
		            }
				} 
				else 
				{
		            AutoAdjust();
		        }        
	        }
	
	        
			if(OnPageDragEnded != null)
            OnPageDragEnded();
					
			_totalDelta = 0;
		}
    }
    #endregion
    #region Notification Methods

    private void NotifySelectedPage (ScrollPage page)
	{
        if (OnPageSelected != null) {
            OnPageSelected(page);
        }
    }

    private void NotifySelectedUnavailablePage (ScrollPage page)
	{
        if (OnUnavailablePageSelected != null) {
            OnUnavailablePageSelected(page);
        }
    }

    private void NotifyScrollerStartedMovement ()
	{
        if (OnScrollerStartedMoving != null) {
            OnScrollerStartedMoving();
        }
    }

    private void NotifyScrollerStoppedMovement ()
	{
        if (OnScrollerStoppedMoving != null) {
            OnScrollerStoppedMoving();
        }
    }
    #endregion
    #endregion

    #region Navigation
    private void AutoAdjust ()
	{
		// With no pages there is nothing to snap to and the call does nothing.
		if(pages.Count>0)
		{
        	iTween.Stop();

	        ScrollPage closestPage = GetPageNearestToCenter();
	       
	        // Pages are judged by world x against 0, so the centre of the view is assumed to be at
	        // world x = 0.
	        float distance = -closestPage.transform.position.x;
			Vector3 desiredPosition = transform.position;
			desiredPosition.x += distance;
			
	        centerPage = pages.IndexOf(closestPage);          
	
	        ScrollUsingITween(1.0f, desiredPosition);
       }
    }

    /// <summary>
    /// Places the first page at the controller's position and every other page to the right of the previous one,
    /// separated by the distance between their centers, and parents it to the controller.
    /// </summary>
    private void SetInitialPosition (ScrollPage page, int pageIndex)
	{
        if (pageIndex < pages.Count) {
            if (pageIndex == 0) {
                page.transform.position = gameObject.transform.position;
            } else {
                ScrollPage prevPage = pages[pageIndex - 1];
                float distance = DistanceBetweenCenters(prevPage, page);
				Vector3 prevPagePosition = prevPage.transform.position;
				prevPagePosition.x += distance;
                page.transform.position = prevPagePosition;
            }
			
            page.transform.parent = gameObject.transform;
            HideArrowsControl();
        }
    }

    private ScrollPage GetPageNearestToCenter ()
	{
        ScrollPage nearestPage = null;
		
		if(pages.Count>0)
		{
	        int closestPageIndex = 0;
	        float closestPageDistance = System.Single.MaxValue;
			
	        for (int i = 0; i < pages.Count; i++) 
			{
				float distance = Mathf.Abs(pages[i].transform.position.x);
				
				if (distance < closestPageDistance) 
				{
					closestPageDistance = distance;
	                closestPageIndex = i;
				}
	        }
			
	        nearestPage = pages[closestPageIndex];
    	}
        return nearestPage;
    }

    #region Public methods
    /// <summary>
    /// Call this method to make the carousel point to the left neighboor of the focused page.
    /// </summary>
    public void GoLeft ()
	{   
			
        MoveToPage(centerPage - 1);
    }
    /// <summary>
    /// Call this method to make the carousel point to the right neighboor of the focused page.
    /// </summary>
    public void GoRight ()
	{
        MoveToPage(centerPage + 1);
    }
    #endregion

    public void SetInstantMove(bool pInstantMove)
    {
        _isInstantMove = pInstantMove;
    }

    public bool MoveToPage (int page)
    {
		if(!FPLUIComponent.AreAllComponentsDisabled)
		{
	        bool moved = false;
	        // Out-of-range indexes and the current page do not move, but the arrows are still
	        // refreshed.
	        if (page < pages.Count 
			    && page >= 0 
			    && centerPage != page) 
			{	

				
	            moved = true;
	            ScrollPage closestPage = pages[page];
				
				
				//take the new page and make it as the middle one
				Vector3 desired = closestPage.transform.localPosition;
				// Moving the container to minus the page's local x puts that page at the
				// container's origin.
				desired.x *= -1;
				desired.y = transform.position.y;
				desired.z = transform.position.z;
	            
                // An instant move is used once and then cleared; it is only a faster 0.5 s tween.
                if (_isInstantMove)
                {
                    _isInstantMove = false;
                    ScrollUsingITween(0.5f, desired);
                }
                else
                {
                    ScrollUsingITween(1.0f, desired);
                }

	            centerPage = page;
				if(_currentScreen != null)
	            	PlayerPrefs.SetInt(_currentScreen, CenterPage);
	
				_refreshDotController = true;
			}
			HideArrowsControl();
	                
	        return moved;
		}
		else
			return false;
    }

    private void ScrollUsingITween (float time, Vector3 position)
	{
        // iTween calls ScrollerMovementComplete on this object by name, so that method must keep
        // its name.
        Hashtable args = iTween.Hash("time", time, "position", position, "oncomplete", "ScrollerMovementComplete", "easetype", iTween.EaseType.easeOutCubic);
        NotifyScrollerStartedMovement();
        iTween.MoveTo(gameObject, args);
    }

    private void ScrollerMovementComplete ()
	{
        NotifyScrollerStoppedMovement();
    }

    private float DistanceBetweenCenters (ScrollPage left, ScrollPage right)
	{
        Bounds leftBounds = left.GetPageBounds();
        Bounds rightBounds = right.GetPageBounds();
        
        // Example: two pages 4 units wide with spacing 1 give 2 + 2 + 1 = 5.
        return Mathf.Abs(leftBounds.size.x / 2f + rightBounds.size.x / 2f + _spacing);
    }

    #endregion
    #region Dot control methods
	
	///<summary> Load the number of pages of the PageScroll in the dotController</summary>
    public void LoadNumberOfPages()
    {
        if (dotController != null) 
        {
            List<BELVONIAAnimatedSprite> dotListControl = new List<BELVONIAAnimatedSprite>();
            //dotController has at least one child but it is unknown how many.
            int iChildCount = dotController.transform.childCount;
            // Only children named dot_1 to dot_n are collected; children with other names are
            // skipped.
            for (int i = 0; i < iChildCount; i++)
            {
                int iNum = i + 1;
                Transform go = dotController.transform.Find(DOT_OBJECT + iNum);
                if (go)
			    {
				    GameObject signGameObject = go.transform.gameObject;
				    dotListControl.Add(signGameObject.GetComponent<BELVONIAAnimatedSprite>());
			    }
            }
            
            string pointsAsset = "animations/pb_menus/packages_menu/dot_animation";
		    TextAsset dotAsset = Resources.Load(pointsAsset) as TextAsset;     
            
            //Caso de DLC 
            if (Pages.Count > 10)
            {
                //Update the size of the sheet points
                int numPages = Pages.Count;
                if (numPages > iChildCount)
                {
                    //create the missing items
                    GameObject dotTemplate = dotListControl[0].gameObject;
                    for (int i = 0; i < (numPages - iChildCount); i++)
                    {
                        int iNum = iChildCount + i + 1;
                        GameObject clone = GameObject.Instantiate(dotTemplate) as GameObject;
                        BELVONIAAnimatedSprite pointController = clone.GetComponent<BELVONIAAnimatedSprite>();
                        BELVONIAAnimatedSpriteReader.LoadAnimatedSprite(pointController, dotAsset);
                        pointController.ResetWhenBecameVisible = false;
			            clone.name = DOT_OBJECT + iNum;
			            clone.transform.parent = dotTemplate.transform.parent;
			            clone.transform.localPosition = Vector3.zero;
                        
                        //Show the right dot 
                        pointController.GotoAndStop(OFF_LABEL);
                        
                        dotListControl.Add(pointController);
                    }
                }

                //At this point we have enough number of dots. Lets update the pos.
                float spriteWidth = 1.82f;
                // Dots share a fixed 1.82-unit strip; with 14 pages each takes 0.13, and the first
                // sits at -0.91 + 0.065 = -0.845.
                float spriteSeparation = spriteWidth / (float)numPages;

                float pos = -spriteWidth / 2f + spriteSeparation / 2f;
                foreach (BELVONIAAnimatedSprite s in dotListControl)
                {

                    Vector3 p = s.gameObject.transform.localPosition;
                    p.x = pos;
                    pos += spriteSeparation;

                    s.gameObject.transform.localPosition = p;
                    s.gameObject.SetActiveRecursively(true);
                }
            }
            else
            {
                //Here we have 10 o less levels, so the dotController should be dissapear and return to work as usual
                dotController.gameObject.SetActiveRecursively(false);
                // Children are hidden recursively, then the parent alone is switched back on so
                // the frame animation shows.
                dotController.gameObject.active = true;

                //The current package has less than 10 levels which means we need only one page to mark every level
                dotController.GotoAndStop((Pages.Count - 1) % 10);
            }
            
            int pagesIndex = 0;
            foreach (Transform k in dotController.transform)
            {
				AddLevelNumbers(k, pagesIndex);
				pagesIndex++;
            }
        }
    }
	
	///<summary> Adds the number of the page to the sign of the dot</summary>
	///<param name="go">The transform of the dot</param>
	///<param name="pageIndex">The index of the page this dot represents</param>
	private void AddLevelNumbers(Transform go, int pageIndex)
	{
		BELVONIAText text = GetLabel(go);
		
		if(text != null)
		{
			int pageStartIndex = (pageIndex*LEVELS_X_PAGE) + 1;
			int pageEndIndex = (pageIndex*LEVELS_X_PAGE) + LEVELS_X_PAGE;
			// The range end is capped at LevelCount; with LevelCount 20 the second dot reads
			// "16-20".
			pageEndIndex = Math.Min(pageEndIndex, LevelCount); 
			
			text.Text = pageStartIndex + "-" + pageEndIndex;
			
			if(go.gameObject.activeSelf)
			{
				text.gameObject.SetActive(true);
			}
		}
	}
	
	///<summary> Changes the color of the label of the dot.</summary>
	///<param name="go">The transform of the dot</param>
	///<param name="color">The new color of the label</param>
	private void ChangeLabelColor(Transform go, Color color)
	{
		BELVONIAText text = GetLabel(go);
		
		if(text != null)
			text.Color = color;
	}

	///<summary> Gets the BELVONIAText component of the dot.</summary>
	///<param name="go">The transform of the dot</param>
	///<returns>The BELVONIAText component</returns>
	private BELVONIAText GetLabel(Transform go)
	{
		BELVONIAText text = null;
		
		Transform textRefParent = go.FindChild("text_ref");
		if(textRefParent != null)
		{
			// Assumes text_ref has at least one child; an empty text_ref throws.
			text = textRefParent.GetChild(0).GetComponent<BELVONIAText>();
		}
		
		return text;
	}
    #endregion
}
