/*
 * Reads an item catalogue from a text asset into EditorItem objects. It walks down properties,
 * then eviroments, then the given eviroment node, where each child node is a category holding
 * "property" elements. parseItems returns one flat list, while parseItemsAndCategories groups the
 * items by category name. Both leave the prefab null, so prefabs have to be attached later.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class EditorItemParser
{
	public EditorItemParser ()
	{
	}
	
	public static List<EditorItem> parseItems(TextAsset itemsText, string eviroment)
	{
		List<EditorItem> items = new List<EditorItem>();
		
		FPLXML xml = new FPLXML(itemsText);
	
		
		BELVONIATag allItems =  xml.Children["properties"].Children["eviroments"].Children[eviroment];
		
		foreach (KeyValuePair<string, BELVONIATag> pair in allItems.Children) {
			
			// The category is the child node's tag name; unlike parseItemsAndCategories, no
			// displayName lookup is done here.
			string category = pair.Key;				
			
			foreach (BELVONIATag element in pair.Value.ChildrenList["property"]) {
				
				string prefabName =  element.GetStringAttribute("name");
				string prefabId =  element.GetStringAttribute("prefabId");
				string thumbId =  element.GetStringAttribute("thumbnailIndex");
				int prefabIndex  = element.GetIntAttribute("index");
				EditorItem editorItem = new EditorItem(prefabName, prefabId, category, null, thumbId, prefabIndex);
				items.Add(editorItem);
				
			}
			
		}
		
		return items;
	}
	
	public static Dictionary<string, List<EditorItem>> parseItemsAndCategories(TextAsset itemsText, string eviroment)
	{
		Dictionary<string, List<EditorItem>> categories = new Dictionary<string, List<EditorItem>>();
		
		FPLXML xml = new FPLXML(itemsText);
	
		BELVONIATag allItems =  xml.Children["properties"].Children["eviroments"].Children[eviroment];
		
		foreach (KeyValuePair<string, List<BELVONIATag>> pair in allItems.ChildrenList) {
			 // Comment nodes are listed among the children but are not categories, so they are
			 // skipped.
			 if(pair.Key.Equals("#comment")) {
			   continue;
			}
			// Only the first node with a given tag name is read; further nodes with the same name
			// are ignored.
			BELVONIATag elementNode = pair.Value[0];
			
			string category = elementNode.GetStringAttribute("displayName");
			
			// Example: a node "crates" with no displayName, or an empty one, yields the category
			// "crates".
			if(string.IsNullOrEmpty(category)) {
				category = pair.Key;
			}
			List<EditorItem> catItems = new List<EditorItem>();
			
			if(elementNode.ChildrenList.ContainsKey("property")) {
			
				foreach (BELVONIATag element in elementNode.ChildrenList["property"]) {
					
					string prefabName =  element.GetStringAttribute("name");
					string prefabId =  element.GetStringAttribute("prefabId");
					string thumbId =  element.GetStringAttribute("thumbnailIndex");
					int prefabIndex  = element.GetIntAttribute("index");
					EditorItem editorItem = new EditorItem(prefabName, prefabId, category, null, thumbId, prefabIndex);
					catItems.Add(editorItem);
					
				}
				
				// Categories with no "property" child are left out; Dictionary.Add throws if two
				// nodes resolve to the same category name.
				categories.Add(category,catItems);
			}
		
		}
		
		return categories;
	}
	
}
