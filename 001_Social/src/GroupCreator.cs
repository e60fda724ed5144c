/*
 * Builds a parent GameObject from a group XML file. ReadGroupXml reads the group name and its
 * map_element nodes. ConstructPrefabGroup matches each element_id against the names in
 * EditorPrefabs and PinPrefabs, instantiates each match as a child and centres the parent on the
 * matched elements. Both lists must be set through the properties before reading a group that has
 * elements, since the matching loops iterate them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GroupCreator {
	private List<GameObject> editorPrefabs;
	private List<GameObject> pinPrefabs;
	public GroupCreator() {
		
	}
	
	public List<GameObject> PinPrefabs {
		get {
			return pinPrefabs;
		}
		set {
			pinPrefabs = value;
		}
	}

	public List<GameObject> EditorPrefabs {
		get {
			return editorPrefabs;
		}
		set {
			editorPrefabs = value;
		}
	}
	
	public GameObject ReadGroupXml(String pPath) {
		FPLXML xml = new FPLXML();
		xml.LoadFromFile(pPath);
		BELVONIATag rootNode = xml.Children["group"];
		String groupName = rootNode.Attributes["name"];
		// A missing "elements" node or missing map_element children leave an empty list, so the
		// group is still created, with no children.
		BELVONIATag mapElementsNode = new BELVONIATag();
		if(rootNode.Children.ContainsKey("elements")) {
			mapElementsNode = rootNode.Children["elements"];
		}
		List<BELVONIATag> mapElements = new List<BELVONIATag>();
		if(mapElementsNode.ChildrenList.ContainsKey("map_element")) {
			mapElements = mapElementsNode.ChildrenList["map_element"];
		}
		
		return ConstructPrefabGroup(groupName, mapElements);
		
	}
	
	private GameObject ConstructPrefabGroup(String groupName, List<BELVONIATag> pGroupObjects) {
		GameObject group = new GameObject(groupName);
		GameObject newObject = null;
		group.transform.localScale = Vector3.one;
		group.transform.position = Vector3.zero;
		group.layer = LayerMask.NameToLayer("EditorGroupItem");
		bool is3d = true;
		if (pGroupObjects != null) {
			Vector3 avg = Vector3.zero;
			for (int i = 0; i < pGroupObjects.Count; i++) {
			for (int p = 0; p < EditorPrefabs.Count; p++) {
					if (pGroupObjects[i].Attributes["element_id"] == 
					    EditorPrefabs[p].name) {
						Vector3 pos = pGroupObjects[i].GetVectorAttribute(
							"position", Vector3.zero);
						avg += pos;
						is3d = false;
						break;
					}	
				}
				
				for (int p = 0; p < PinPrefabs.Count; p++) {
					if (pGroupObjects[i].Attributes["element_id"] == 
					    PinPrefabs[p].name) {
						Vector3 pos = pGroupObjects[i].GetVectorAttribute(
							"position", Vector3.zero);
						avg += pos;
						break;
					}	
				}
			}
			
			// Every element counts in the divisor, even one that matched no prefab. Example:
			// positions (0,0,0) and (4,2,2) average to (2,1,1), which is flattened to (2,0,1).
			Vector3 center = avg / pGroupObjects.Count;
			center.y = 0;
			group.transform.position = center;
			
		
		for (int i = 0; i < pGroupObjects.Count; i++) {
			Vector3 pos = 
				pGroupObjects[i].GetVectorAttribute("position", Vector3.zero);
			Vector3 rot = 
				pGroupObjects[i].GetVectorAttribute("rotation", Vector3.zero);
			for (int p = 0; p < EditorPrefabs.Count; p++) {
				if (pGroupObjects[i].Attributes["element_id"] == 
				    editorPrefabs[p].name) {
					
					newObject = UnityEngine.Object.Instantiate(
						editorPrefabs[p], 
						pos, 
						Quaternion.Euler(rot)) as GameObject;
					newObject.name = editorPrefabs[p].name + "_base";
					// Setting transform.parent keeps the world position, so each child's local
					// position becomes its offset from the group center.
					newObject.transform.parent = group.transform;
					is3d = false;
					break;
				}	
			}

			for (int p = 0; p < PinPrefabs.Count; p++) {
				if (pGroupObjects[i].Attributes["element_id"] == 
				    pinPrefabs[p].name) {
					newObject  = 
						UnityEngine.Object.Instantiate(pinPrefabs[p],
							pos, 
						    Quaternion.Euler(rot)) as GameObject;
					newObject.name = pinPrefabs[p].name + "_base";
					newObject.transform.parent = group.transform;
					break;
				}	
			}
		}
		
		
		
		} 
		// is3d stays true only when no element matched an editor prefab, so groups made only of
		// pins, or of unmatched ids, get this tag.
		if (is3d) {
			group.tag = "PinPrefabs";
		}
		group.SetActiveRecursively(true);
		// The group is moved to (1000,1000,1000) after it is built; its children move with it and
		// keep their offsets.
		group.transform.position = new Vector3(1000f, 1000f, 1000f);
	return group;
	}
	
	
}
