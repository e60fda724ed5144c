/*
 * Hierarchy helpers that delete every child of an object, visit all descendants depth-first with a
 * callback, and move the descendants of an object to the layer named "LookPoint".
 */
using System.Collections.Generic; 
using UnityEngine; 
/**
* Contains utility functions for working with UnityEngine.GameObject.
**/
public class GameObjectUtils{	
	/*
	* Deletes all the children in the specified game object.
	* @param gameObject The reference to the gameobject to have it's children be deleted.	
	*/
	public static void DeleteChildrenInGameObject(GameObject pObject) {		
		// Children are collected first so the transform is not enumerated while destruction is
		// requested. Object.Destroy is deferred, so the children remain until the end of the
		// frame.
		List<GameObject> lToDelete = new List<GameObject>();		
		foreach (Transform lTransform in pObject.transform) {			
			if (lTransform != null) {				
				lToDelete.Add(lTransform.gameObject);			
			}		
		}		
		foreach (GameObject lGameObject in lToDelete) {			
			if (lGameObject != null) {				
				Object.Destroy(lGameObject);		
			}	
		}
	}
	
	public delegate void GameObjectWasFound(GameObject pObject);
		
	public static void PerformOperationInChildren(GameObject pParent, GameObjectWasFound pCallback, bool pApplyToParent) {		
		if (pApplyToParent) {			
			pCallback(pParent);		
		}		
		
		PerformOperationInChildren(pParent, pCallback);	
	}
	
	/// <summary>
	/// Preorder traversal: each child goes to the callback before its own children, at every depth.
	/// The root is included only through the overload with pApplyToParent.
	/// </summary>
	public static void PerformOperationInChildren(GameObject pParent, GameObjectWasFound pCallback) {		
		foreach (Transform lTransform in pParent.transform) {			
			if (lTransform != null) {				
				pCallback(lTransform.gameObject);
				PerformOperationInChildren(lTransform.gameObject, pCallback);			
			}		
		}	
	}
		
	public static void HideGameObjectAndChildren(GameObject pGameObject) {		
		// Uses the overload without the parent, so pGameObject's own layer stays unchanged.
		PerformOperationInChildren(pGameObject, HideGameObject);	
	}	
	
	public static void HideGameObject(GameObject pGameObject) {		
		if (pGameObject != null) {			
			// LayerMask.NameToLayer returns -1 when no layer has that name.
			pGameObject.layer = LayerMask.NameToLayer("LookPoint");			
		}
	}  
}
