using UnityEngine;

public class EraserController : MonoBehaviour {
	public GameObject brushVisualCue;
	public CircleCue circle;
	public FPLUISlider eraserScrollBar;
	public BELVONIAText brushSizeText;
	private int _circleCueVertex = 20;
	public SphereCollider bigCollider;
	public SphereCollider mediumCollider;
	public SphereCollider smallCollider;
	public SphereCollider tinyCollider;

	// Use this for initialization
	void Start () {
		// The brush size text must already hold a number, or float.Parse throws before the slider
		// callback is hooked up.
		float percentage = float.Parse(brushSizeText.Text);
		eraserScrollBar.ScrollPercentage = percentage;
		// Radii scale from the slider value: at 0.4 the cue and the big collider get 4, medium 3,
		// small 2 and tiny 1.
		changeVisualCueSize(percentage*10,percentage*10,_circleCueVertex);
		bigCollider.radius = percentage*10;
		mediumCollider.radius = percentage*7.5f;
		smallCollider.radius = percentage*5;
		tinyCollider.radius = percentage*2.5f;
		
		// The callback is registered after the initial sizes are set, so Start does not go through
		// OnBrushSliderScroll.
		eraserScrollBar.OnSliderScroll = OnBrushSliderScroll;
	}
	
	// Update is called once per frame
	void Update () {
			showVisualCue();
	}
	private void OnBrushSliderScroll(FPLUISlider sender) {
		float radius = sender.ScrollPercentage*10;
		bigCollider.radius = sender.ScrollPercentage*10;
		mediumCollider.radius = sender.ScrollPercentage*7.5f;
		smallCollider.radius = sender.ScrollPercentage*5;
		tinyCollider.radius = sender.ScrollPercentage*2.5f;
		changeVisualCueSize(radius, radius, _circleCueVertex);
		// Shows the slider value rounded to one decimal, for example 0.437 becomes 4.37, which
		// rounds to 4 and then shows as 0.4.
		brushSizeText.Text = ((Mathf.Round(sender.ScrollPercentage*10))/10).ToString();
	}
	/// <summary>
	/// Shows the visual cue of the eraser brush
	/// </summary>
	public void showVisualCue() {
		// Runs every frame. The cue follows the terrain hit point at a fixed height of 1, and it
		// is hidden when the ray misses the terrain or passes over UI.
		Ray visualRay = LevelEditor._camera3d.ScreenPointToRay(Input.mousePosition);
		Debug.DrawRay(visualRay.origin,visualRay.direction*1000,Color.magenta);
		RaycastHit cuehit;
		if( Physics.Raycast(visualRay, out cuehit, 10000, 
		  1 << LayerMask.NameToLayer("Terrain"))) {
			   if(brushVisualCue != null) {
				   Vector3 mousePos = new Vector3(cuehit.point.x, 1,cuehit.point.z);
					if(!CollidingWithUI()) {
					   brushVisualCue.transform.position = mousePos;
				   } else {
				   	  hideCircleVisualCue();
				   }
				}
		 } else {
			hideCircleVisualCue();
		 }
	}
	private bool CollidingWithUI() {
		bool returnValue = false;
		Ray visualRay = LevelEditor._cameraUI.ScreenPointToRay(Input.mousePosition);
		Debug.DrawRay(visualRay.origin,visualRay.direction*1000,Color.white);
		RaycastHit uiHit;
		if( Physics.Raycast(visualRay, out uiHit, 10000, 
		  	1 << LayerMask.NameToLayer("UI"))) {
				  returnValue = true;
		}else {
			returnValue = false;
		}
		return returnValue;
	}
	
	/// <summary>
	/// Hides the circle visual cue.
	/// </summary>
	public void hideCircleVisualCue() {
		// Hides the cue by moving it far away rather than deactivating it.
		brushVisualCue.transform.position = new Vector3(500,500,500);
	}
	
	/// <summary>
	/// Changes the size of the visual cue of the brush.
	/// </summary>
	/// <param name="XRadius">Size of the horizontal axe.</param>
	/// <param name="YRadius">Size of the vertical axe.</param>
	/// <param name="segments">Number of segments in the circle.</param>
	public void changeVisualCueSize(float XRadius, float YRadius, int segments){
		circle.xradius = XRadius;
		circle.yradius = YRadius;
		circle.segments = segments;
		circle.Start();
	}
}
