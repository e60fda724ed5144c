/*
 * Carries out appear and disappear on a referenced parent object. When the parent has a
 * HintingController, a copy of its hinting helper fades the parent each frame. Without one, the
 * parent is deactivated on Disappear and reactivated on Appear.
 */
using UnityEngine;

public class ParentDisappearOnCameraEnterBehavior : DisappearOnCameraEnterBehavior {
	[SerializeField]
	private GameObject parentObject;
	private HintingHelper _hintingHelper;

	private const float TRANSPARENCY_SPEED = 2;
	private bool _shouldMakeMoreTransparent;
	private bool _shouldMakeMoreOpaque;


	// Update is called once per frame
	void Update ()
	{
		// Fading runs only while disappear status is on, so the helper is left alone after events
		// clear that status.
		if (_hintingHelper != null && CameraIsOnDisappearStatus) {
			_hintingHelper.Initialize();
			if(ShouldDisappear){
				if(_shouldMakeMoreTransparent){
					_hintingHelper.Initialize();
					// The fade repeats each frame until the helper reports completion by returning
					// true.
					_shouldMakeMoreTransparent = !_hintingHelper.MakeMoreTransparent(TRANSPARENCY_SPEED);
				}
			}else{
				if(_shouldMakeMoreOpaque){
					_hintingHelper.Initialize();
					_shouldMakeMoreOpaque = !_hintingHelper.MakeMoreOpaque(TRANSPARENCY_SPEED);
				}
			}
		}
	}

	protected override void Appear(){
		if (parentObject != null) {
			if(_hintingHelper == null){
				if(parentObject.GetComponent<HintingController>()){
					_hintingHelper = parentObject.GetComponent<HintingController>().CopyOfHintingHelper();
				}else{
					// With no controller, the parent is switched off and then immediately back on
					// below.
					parentObject.SetActiveRecursively(false);
				}
			}
			parentObject.SetActiveRecursively(true);
		}
		_shouldMakeMoreOpaque = true;
	}

	protected override void Disappear(){
		if (parentObject != null) {
			if(_hintingHelper == null){
				if(parentObject.GetComponent<HintingController>()){
					_hintingHelper = parentObject.GetComponent<HintingController>().CopyOfHintingHelper();
				}else{
					parentObject.SetActiveRecursively(false);
				}
			}
		}
		// Set even without a parent, but only the fade in Update reads it.
		_shouldMakeMoreTransparent = true;
	}
}
