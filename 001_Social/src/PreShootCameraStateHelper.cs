/*
 * Finds the pre-shoot camera parent and camera transforms by tag. Each read runs a new scene
 * search, and it returns null when no object carries the tag.
 */
using UnityEngine;

public class PreShootCameraStateHelper
{
		private const string PRE_SHOOT_CAMERA_PARENT_TAG = "PreShootCameraParentTransform";
		private const string PRE_SHOOT_CAMERA_TAG = "PreShootCameraTransform";
	
		public static Transform PreShootCameraParentTransform 
		{
				get
				{
						GameObject lObject = GameObject.FindGameObjectWithTag(PRE_SHOOT_CAMERA_PARENT_TAG);
						if (lObject)
						{
								return lObject.transform;
						}
						return null;
				}
		}
		
		public static Transform PreShootCameraTransform 
		{
				get
				{
						GameObject lObject = GameObject.FindGameObjectWithTag(PRE_SHOOT_CAMERA_TAG);
						if (lObject)
						{
								return lObject.transform;
						}
						return null;
				}
		}
}
