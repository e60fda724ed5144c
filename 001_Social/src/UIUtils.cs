/*
 * Static helpers that walk a Transform hierarchy depth first to collect components, switch
 * FPLUIComponent disabling, toggle renderers or set layers. Whether the starting object itself is
 * included varies. FindComponentsRecursive and EnableMeshRenderersRecursively include it, while
 * the Transform-based walkers and SetLayerRecursive touch only its descendants. SetRenderers and
 * RestoreRenderers form a save-and-restore pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIUtils
{    
   
	/// <summary>
	/// Returns the root's component first, then each child's results in child order, so the list is
	/// in pre-order.
	/// </summary>
	public static List<T> FindComponentsRecursive<T>(GameObject root) where T : Component
	{
		var tList = root.GetComponent<T>();		
		var list = new List<T>();
		if (tList != null)
		{
			list.Add(tList);
		}
		foreach (Transform child in root.transform)
		{
			list.AddRange(FindComponentsRecursive<T>(child.gameObject));
		}
		return list;
	}

	/// <summary>
	/// Only descendants are changed; pParent's own FPLUIComponent is left as it is.
	/// </summary>
	public static void DisableRecursive(Transform pParent)
	{
		foreach (Transform item in pParent) 
		{
			FPLUIComponent pUIButton = item.GetComponent<FPLUIComponent>();

			if (pUIButton !=null)
			{
				pUIButton.IsDisable = true;
			}
			DisableRecursive(item);
		}
	}

	public static void HideRecursive(Transform pParent)
	{
		foreach (Transform item in pParent) 
		{
			MeshRenderer pUIButton = item.GetComponent<MeshRenderer>();
			
			if (pUIButton != null)
			{
				pUIButton.enabled = false;
			}
			HideRecursive(item);
		}
	}

	public static void ShowRecursive(Transform pParent)
	{
		foreach (Transform item in pParent) 
		{
			MeshRenderer pUIButton = item.GetComponent<MeshRenderer>();
			
			if (pUIButton != null)
			{
				pUIButton.enabled = true;
			}
			ShowRecursive(item);
		}
	}
	
	public static void EnableRecursive(Transform pParent)
	{
		foreach (Transform item in pParent) 
		{
			FPLUIComponent pUIButton = item.GetComponent<FPLUIComponent>();
			
			if (pUIButton != null)
			{
				pUIButton.IsDisable = false;
			}
			EnableRecursive(item);
		}
	}
	
	/// <summary>
	/// FPLUIButton and FPLUIAnimatedButton get IsDisableNoChange instead of IsDisable, and any
	/// other FPLUIComponent falls back to IsDisable. EnableRecursiveNoColor mirrors this with
	/// false.
	/// </summary>
	public static void DisableRecursiveNoColor(Transform pParent)
	{
		foreach (Transform item in pParent) 
		{
			FPLUIComponent pUIButton = item.GetComponent<FPLUIComponent>();
			
			if (pUIButton !=null)
			{
				if (pUIButton is FPLUIButton)
				{
					((FPLUIButton)pUIButton).IsDisableNoChange = true;
				}
				else if (pUIButton is FPLUIAnimatedButton)
				{
					((FPLUIAnimatedButton)pUIButton).IsDisableNoChange = true;
				}
				else
				{
					pUIButton.IsDisable = true;
				}
			}
			DisableRecursiveNoColor(item);
		}
	}
	
	public static void EnableRecursiveNoColor(Transform pParent)
	{
		foreach (Transform item in pParent) 
		{
			FPLUIComponent pUIButton = item.GetComponent<FPLUIComponent>();
			
			if (pUIButton != null)
			{
				if (pUIButton is FPLUIButton)
				{
					((FPLUIButton)pUIButton).IsDisableNoChange = false;
				}
				else if (pUIButton is FPLUIAnimatedButton)
				{
					((FPLUIAnimatedButton)pUIButton).IsDisableNoChange = false;
				}
				else
				{
					pUIButton.IsDisable = false;
				}
			}
			// Recursion goes through EnableRecursiveNoColor, so every level gets the NoChange
			// path, matching DisableRecursiveNoColor.
			EnableRecursiveNoColor(item);
		}
	}
	
	/// <summary>
	/// Runs action on each descendant that has a T, visiting parents before their children; root
	/// itself is skipped.
	/// </summary>
	public static void IterateOver<T>(Transform root, System.Action<T> action)
	where T : Component
	{
		foreach (Transform item in root) 
		{
			T pComponent = item.GetComponent<T>();
			
			if (pComponent != null)
			{
				action(pComponent);
			}
			
			IterateOver(item,action);
		}
			
	}	
	
	/// <summary>
	/// Only the given sprite changes; to cover a hierarchy, pass this as the action to
	/// IterateOver&lt;BELVONIAAnimatedSprite&gt;.
	/// </summary>
	public static void ResetOnEnableRecursive(BELVONIAAnimatedSprite sprite)
	{
		sprite.ResetWhenBecameVisible = true;
	}
	
	public static void DontResetOnEnableRecursive(BELVONIAAnimatedSprite sprite)
	{
		sprite.ResetWhenBecameVisible = false;
	}
	
	
	public static void EnableMeshRenderersRecursively(GameObject root, bool enabled)
	{
		MeshRenderer cashedRenderer = root.GetComponent<MeshRenderer>();
		if (cashedRenderer)
			cashedRenderer.enabled = enabled;
		foreach (Transform child in root.transform)
			UIUtils.EnableMeshRenderersRecursively(child.gameObject, enabled);
	}
	
	/// <summary>
	/// savedState must come from SetRenderers on the same object, with the same renderers found in
	/// the same order. Entries are matched by index, and an array shorter than the renderer list
	/// throws.
	/// </summary>
	public static void RestoreRenderers(GameObject pObj, bool[] savedState)
	{
		var renderers = pObj.GetComponentsInChildren<Renderer>();
		for (int i=0; i<renderers.Length; i++)
		{
			renderers[i].enabled = savedState[i];
		}
	}
	
	/// <summary>
	/// Returns each renderer's previous enabled flag in GetComponentsInChildren order, which
	/// includes pObj itself, for RestoreRenderers to put back.
	/// </summary>
	public static bool[] SetRenderers(GameObject pObj, bool enabled)
	{
		var renderers = pObj.GetComponentsInChildren<Renderer>();
		var saveState = new bool[renderers.Length];
		for (int i=0; i<renderers.Length; i++)
		{
			saveState[i] = renderers[i].enabled;
			renderers[i].enabled = enabled;
		}
		return saveState;
	}
	
	public static void Disable(params FPLUIComponent[] pComponents)
	{
		UIUtils.Disable2(pComponents);
	}

    public static void Disable2(FPLUIComponent [] pComponents)
    {
        foreach(FPLUIComponent c in pComponents)
        {
            c.IsDisable = true;
        }
    }

	public static void Enable(params FPLUIComponent[] pComponents)
	{
		foreach(FPLUIComponent c in pComponents)
		{
			c.IsDisable = false;
		}
	}
	
	/// <summary>
	/// Setting parent keeps the world pose, so local position and rotation are zeroed afterwards to
	/// place child at the parent's origin; scale is untouched.
	/// </summary>
	public static void AddChildAtOrigin(Transform parent, Transform child)
	{	
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Only descendants get the layer; obj's own layer is not changed.
	/// </summary>
	public static void SetLayerRecursive(GameObject obj, int layer)
	{
		foreach (Transform trans in obj.transform)
		{
			trans.gameObject.layer = layer;
			UIUtils.SetLayerRecursive(trans.gameObject, layer);
		}
	}
}
