/*
 * Static helpers for the sprite UI. They convert between world and screen space with a flipped y
 * axis, create sprite, text, animation, sound and camera objects, and look up child transforms and
 * their UI components by path. They also set flags recursively and compute fit scales. Path
 * lookups split on '/' and walk the hierarchy one segment at a time, treating ".." as a step to
 * the parent. SetSpriteTexture combines material creation, the texture manager and GetFitScale to
 * swap a texture while keeping the sprite within its previous footprint.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPLUIUtils {	


	public const float 	   DEFAULT_OBJECTS_Z = -1.1234567f;
	public const char	   CHILDREN_SEPARATOR = '/';
	public const string    PARENT_STRING = "..";
		
	public const string DEFAULT_SPRITE_SHADER = "LordaNo/Sprite/Alpha Premultiplied CG";
	
	//
	// Convertions
	//
	
	public static Vector2 WorldPointToScreenPoint(Vector2 worldPoint) {
		return WorldPointToScreenPoint(worldPoint, Camera.main);
	}
	
	public static Vector2 WorldPointToScreenPoint(Vector2 worldPoint, Camera camera) {
		// The world y is negated before projecting, so world point (1, 2) is projected as (1, -2,
		// 0); z is always 0.
		return camera.WorldToScreenPoint(new Vector3(worldPoint.x, -worldPoint.y, 0));		
	} 
	
	public static Vector2 WordSizeToScreenSize(Vector2 worldSize) {
		return WordSizeToScreenSize(worldSize, Camera.main);
	}
	
	public static Vector2 WordSizeToScreenSize(Vector2 worldSize, Camera camera) {
		// The size is projected as if it were a point, then expressed relative to the screen
		// centre. Screen.width / 2 is integer division, so an 801-pixel width subtracts 400.
		Vector3 screenPoint = camera.WorldToScreenPoint(worldSize);
		return new Vector2(screenPoint.x - Screen.width / 2, screenPoint.y - Screen.height / 2);
	}
	
	public static Vector2 GetWorldMousePosition() {
		// Input.mousePosition has z 0, so the point is taken at the camera's own depth. For an
		// orthographic camera x and y do not depend on that depth, and the returned Vector2 drops
		// z.
		return Camera.main.ScreenToWorldPoint(Input.mousePosition); 
	}
	
	public static Vector2 GetMousePosition() {
		return Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	//
	// Destroy children
	//

	public static void DestroyAllChildren(Transform transform) {
		// DestroyImmediate removes the child at once, so childCount drops on each pass.
		// Object.Destroy is deferred to the end of the frame and would leave this loop on the same
		// child. The true argument also permits destroying assets.
		while(transform.childCount > 0) {
			GameObject child = transform.GetChild(0).gameObject;
			Object.DestroyImmediate(child, true);
		}
	}
	
	public static Material CreateDefaultSpriteMaterial(Texture2D texture) {
		Shader shader = Shader.Find(DEFAULT_SPRITE_SHADER);

		Material material = new Material(shader);
		material.name = texture.name;
		material.mainTexture = texture;
		return material;
	}
	
	public static void ChangeSpriteMaterial(BELVONIASprite sprite, string materialName, bool isTextureFromResources) {	
		// Resources.Load returns null for a missing asset, and the cast gives null for an asset
		// that is not a Material. In both cases the method logs and leaves the sprite unchanged.
		Material material = (Resources.Load(materialName)) as Material;
		if(!material) {
			if(LogManager.AllowsLog()) Debug.LogError("Error: Material wasn't found at " + materialName);
			return;
		}
		// A copy is made, so the instance handed to the texture manager is not the loaded Material
		// asset itself.
		material = new Material(material);
		
		sprite.TextureIndex = 0;
		sprite.Texture = FPLTextureManager.Instance.GetTextureFromMaterial(material, isTextureFromResources);
	}
	
	public static void SetSpriteTexture(BELVONIASprite sprite, Texture2D texture, bool isTextureFromResources, 
		FitAxes fitAxes = FitAxes.Both, FitMode fitMode = FitMode.FitIn) {
		// Captured before the texture swap; it becomes the target size for GetFitScale below.
		Vector2 originalSize = sprite.GetLocalBounds().size;
		Material 	material 	= FPLUIUtils.CreateDefaultSpriteMaterial(texture);
		sprite.TextureIndex 	= 0;
		sprite.Texture 			= FPLTextureManager.Instance.GetTextureFromMaterial(material, isTextureFromResources);
		
		// We disable the TextureIndexUpdate because we changed the texture on next step. If we don't disable it, the next frame
		// the TextureIndex will be update with which overrides the new Texture and the Visual of the new texture will not show
		sprite.IsTextureIndexUpdateDisabled = true;
		
		// The new size is passed as the original and the old size as the target, so the scale maps
		// the new texture back into the old footprint. Example: old 100x50 and new 200x200 give
		// scaleX 0.5 and scaleY 0.25. FitIn uses 0.25 for 50x50 and FitOut uses 0.5 for 100x100.
		// Only x and y are scaled.
		float scale = GetFitScale(sprite.GetLocalBounds().size, originalSize, fitAxes, fitMode);
		Vector3 localScale = sprite.transform.localScale;
		localScale.x *= scale;
		localScale.y *= scale;
		sprite.transform.localScale = localScale;
	}
	
	public static BELVONIAAnimatedSprite NewBELVONIAAnimatedSprite() {
		GameObject gameObject 			= NewGameObject("BELVONIAAnimation");		
		return gameObject.AddComponent<BELVONIAAnimatedSprite>();
	}
	
	public static BELVONIASprite NewBELVONIASprite() {
		GameObject gameObject 			= NewGameObject("BELVONIASprite");		
		return gameObject.AddComponent<BELVONIASprite>();
	}
	
	public static BELVONIAText NewBELVONIAText() {	
		GameObject gameObject 			= NewGameObject("BELVONIAText");		
		return gameObject.AddComponent<BELVONIAText>();
	}
	
	public static BELVONIASoundManager NewBELVONIASoundManager() {
		// Unlike the sprite factories, this uses new GameObject directly, so the sound manager
		// stays at the world origin rather than at DEFAULT_OBJECTS_Z.
		GameObject gameObject 			= new GameObject("BELVONIASoundManager");		
		return gameObject.AddComponent<BELVONIASoundManager>();		
	}
	
	public static Camera NewCamera2D() {
		GameObject gameObject 			= new GameObject("BELVONIACamera2D");		
		Camera camera 					= gameObject.AddComponent<Camera>();
		// The MainCamera tag makes this camera eligible for Camera.main, which the conversion
		// helpers without a camera argument use.
		camera.tag 						= "MainCamera";
		camera.transform.position 		= new Vector3(0, 0, -10);
		// An orthographic size of 1 makes the view two world units tall. With identity rotation at
		// z -10, the camera looks along +z.
		camera.isOrthoGraphic 			= true;
		camera.orthographicSize 		= 1f;	
		camera.clearFlags 				= CameraClearFlags.SolidColor;
		return camera;
	}
	
	public static GameObject NewGameObject(string name) {
		GameObject gameObject 			= new GameObject(name);
		gameObject.transform.position 	= new Vector3(0, 0, DEFAULT_OBJECTS_Z);
		return gameObject;
	}
	
	public static BELVONIAAnimatedSprite LoadAnimation(Transform container, TextAsset animationTextAsset) {
		// The container's previous children are destroyed first, so it holds only the new
		// animation.
		DestroyAllChildren(container);
		BELVONIAAnimatedSprite animatedSprite 	= NewBELVONIAAnimatedSprite();
		BELVONIAAnimatedSpriteReader.LoadAnimatedSprite(animatedSprite, animationTextAsset);
		// Assigning transform.parent keeps the world position. The local position and scale are
		// therefore reset afterwards, so the animation sits at the container's origin at unit
		// scale.
		animatedSprite.transform.parent 	= container;
		animatedSprite.transform.localPosition 	= Vector3.zero;
		animatedSprite.transform.localScale		= Vector3.one;
		
		return animatedSprite;
	}
	
	public static BELVONIAAnimatedSprite LoadPrefabAnimation(Transform container, string animationPrefabPath) {
		DestroyAllChildren(container);
		// Resources.Load with a type returns null when nothing of that type exists at the path.
		BELVONIAAnimatedSprite 	prefab			= (BELVONIAAnimatedSprite)Resources.Load(animationPrefabPath, typeof(BELVONIAAnimatedSprite));
		BELVONIAAnimatedSprite 	animatedSprite	= (BELVONIAAnimatedSprite)Object.Instantiate(prefab);
		animatedSprite.transform.parent 	= container;
		animatedSprite.transform.localPosition 	= Vector3.zero;
		animatedSprite.transform.localScale		= Vector3.one;
		
		return animatedSprite;
	}
	#region find helpers
	public static BELVONIASprite FindSprite(string path, Transform parent) {
		// Each Find helper resolves the path with FindChild and then asks the found transform for
		// the component, so the path must resolve.
		return FindChild(path, parent).GetComponent<BELVONIASprite>();
	}
	
	public static BELVONIAText FindText(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<BELVONIAText>();
	}
	
	public static BELVONIAAnimatedSprite FindAnimation(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<BELVONIAAnimatedSprite>();
	}
	
	public static FPLUIButton FindButton(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUIButton>();
	}
	
	public static FPLUIAnimatedButton FindAnimatedButton(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUIAnimatedButton>();
	}
	
	public static FPLUIAnchor FindAnchor(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUIAnchor>();
	}
	
	public static FPLUIDraggable FindDraggable(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUIDraggable>();
	}
	
	public static FPLUIPopup FindPopup(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUIPopup>();
	}
	
	public static FPLUIProgressBar FindProgressBar(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUIProgressBar>();
	}
	
	public static FPLUISlider FindSlider(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUISlider>();
	}
	
	public static FPLUITabController FindTapController(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUITabController>();
	}
	
	public static FPLUITextInput FindTextInput(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUITextInput>();
	}

	public static FPLUICheckBox FindCheckbox(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUICheckBox>();
	}

	public static FPLUICheckBoxGroup FindCheckboxGroup(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUICheckBoxGroup>();
	}
	
	public static FPLUITapPanel FindTapPanel(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUITapPanel>();
	}
	
	public static FPLUISwipe FindSwipe(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUISwipe>();
	}
	
	public static FPLUITap FindTap(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUITap>();
	}
	
	public static FPLUITap FindScrollItem(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUITap>();
	}
	
	public static FPLUIScrollPanel FindScrollPanel(string path, Transform parent) {
		return FindChild(path, parent).GetComponent<FPLUIScrollPanel>();
	}
	
	public static Transform FindChild(string path, Transform parent) {
		// "a/b/c" becomes three segments. A new list is built because FindChildRecursively
		// consumes the one it is given.
		string[] hierarchy = path.Split(CHILDREN_SEPARATOR);
		return FindChildRecursively(new List<string>(hierarchy), parent);
	}
	
	public static Transform FindChildRecursively(List<string> hierarchy, Transform parent) {
		string childName = hierarchy[0];
		// The list is consumed in place, one segment per level, and the recursion ends when it is
		// empty.
		hierarchy.RemoveAt(0);

		if (childName != PARENT_STRING)
		{
			Transform child = parent.Find(childName);
			if (child)
			{
				if (hierarchy.Count > 0)
				{
					return FindChildRecursively(hierarchy, child);
				}
				else
				{
					return child;
				}
			}
			else
			{
				// A missing segment is logged and falls through to return null, abandoning the
				// rest of the path.
				if (LogManager.AllowsLog()) Debug.LogError("Error: Child wasn't found by name = " + childName + " in the parent " + parent.name);
			}
		}
		else
		{
			// ".." moves up one level and resolves any segments after it from there, so "../x"
			// finds the sibling x.
			return hierarchy.Count > 0 ? FindChildRecursively(hierarchy, parent.parent) : parent.parent;
		}
		
		return null;
	}
	
	public static Transform FindObject(string path) {
		string[] hierarchy 	= path.Split(CHILDREN_SEPARATOR);
		// Split always yields at least one segment, so hierarchy[0] exists even for an empty path.
		string gameObjectName = hierarchy[0];
		List<string> children = new List<string>(hierarchy);
		children.RemoveAt(0);
		
		// The first segment must name an active object in the scene. A single-segment path returns
		// that object itself.
		GameObject gameObject = GameObject.Find(gameObjectName);
		return children.Count > 0 ? FindChildRecursively(children, gameObject.transform) : gameObject.transform;
	}
	#endregion
	
	public static void SetIgnoreAllComponentsDisableRecursively(Transform parent, bool ignore) {
		// The true argument includes inactive objects, and the result also covers components on
		// parent itself.
		FPLUIComponent[] components = parent.GetComponentsInChildren<FPLUIComponent>(true);
		foreach(FPLUIComponent component in components) {
			component.IgnoreAllComponentsDisable = ignore;
		}
	}
	
	public static void SetIgnoreAllAnimationsPausedRecursively(Transform parent, bool ignore) {
		BELVONIAAnimatedSprite[] components = parent.GetComponentsInChildren<BELVONIAAnimatedSprite>(true);
		foreach(BELVONIAAnimatedSprite component in components) {
			component.IgnoreAllAnimationsPaused = ignore;
		}
	}
	
	public static void SetAllAnimationsResetWhenBecameVisibleRecursively(Transform parent, bool reset) {
		// Same traversal as above, inactive objects and parent included, here setting
		// ResetWhenBecameVisible.
		BELVONIAAnimatedSprite[] components = parent.GetComponentsInChildren<BELVONIAAnimatedSprite>(true);
		foreach(BELVONIAAnimatedSprite component in components) {
			component.ResetWhenBecameVisible = reset;
		}
	}
	
	//
	// Mathematics
	//
	
	public enum FitAxes { Both, Horizontal, Vertical }
	public enum FitMode { FitOut, FitIn }
	
	public static float GetFitScale(Vector2 originalSize, Vector3 fitSize, FitAxes fitAxes = FitAxes.Both, 
			FitMode fitMode = FitMode.FitIn) {
		// Each ratio is target over original for one axis. A zero original dimension gives an
		// infinite or NaN ratio, because float division does not throw.
		float scaleX 	= fitSize.x / originalSize.x;
		float scaleY	= fitSize.y / originalSize.y;
		// Remains 1 only if fitAxes or fitMode holds a value outside its enum.
		float scale		= 1;
		switch(fitAxes) {
		case FitAxes.Both:
			switch(fitMode) {
			case FitMode.FitOut:
				// FitOut takes the larger ratio, so the result covers the target on both axes;
				// FitIn takes the smaller, so it fits inside. Ratios 0.5 and 0.25 give 0.5 and
				// 0.25 respectively.
				scale = Mathf.Max(scaleX, scaleY);
				break;
			case FitMode.FitIn:
				scale = Mathf.Min(scaleX, scaleY);
				break;
			}
			break;
		case FitAxes.Horizontal:
			scale = scaleX;
			break;
		case FitAxes.Vertical:
			scale = scaleY;
			break;
		}

		return scale;
	}
	
	public static float GetMaxX(Bounds bounds) {
		// Example: centre x 2 and size 4 give a max of 4, and GetMinX gives 0.
		return bounds.center.x + bounds.size.x / 2;
	}
	
	public static float GetMaxY(Bounds bounds) {
		return bounds.center.y + bounds.size.y / 2;
	}
	
	public static float GetMinX(Bounds bounds) {
		return bounds.center.x - bounds.size.x / 2;
	}
	
	public static float GetMinY(Bounds bounds) {
		return bounds.center.y - bounds.size.y / 2;
	}
}
