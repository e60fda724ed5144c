/*
 * Fills a popup with one checkbox row per dictionary entry. When the scroll panel is set, each row
 * is instantiated from a prefab in Resources, named and labelled with the key, tagged with the
 * value, and parented under the panel. The rows go to the panel as scroll items and their
 * checkboxes go to the group, which then wires its delegates.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// manages the user input 
/// </summary>
public class CreateLevelPopup : FPLUIPopup
{
		public FPLUIScrollPanel popupScrollPanel; //el scroll panel con las opciones
		public FPLUICheckBoxGroup options; //las opciones
		private const string SCROLL_ITEM_PREFAB_PATH = "prefabs/editor/popup_scroll_item";
		public FPLUIButton okButton; //el boton aceptar
		public FPLUIButton cancelButton; //el boton cancelar
	
		public void DisplayScrollItems (Dictionary<string,string> items) {
			
			GameObject rowPrefab = Resources.Load(SCROLL_ITEM_PREFAB_PATH) as GameObject;
			//lista de scrollables
			List<FPLUIScrollItem> scrollItems = new List<FPLUIScrollItem>();
			List<FPLUICheckBox> scrollItemsBoxes = new List<FPLUICheckBox>();
			if (popupScrollPanel != null) {
				foreach(KeyValuePair<string,string> item in items){
					GameObject row = Instantiate(rowPrefab) as GameObject;
					row.name = item.Key;
					FPLUICheckBox check = row.GetComponent<FPLUICheckBox>();
					check.customTag = item.Value;
					scrollItemsBoxes.Add(check);
					scrollItems.Add(row.GetComponent<FPLUIScrollItem>());	
					row.transform.parent = popupScrollPanel.gameObject.transform;
					//aseguramos la escala
					row.transform.localScale = Vector3.one;
					
					// Every row prefab needs a child named "text" that holds a BELVONIAText for
					// the label.
					GameObject textGameObject = row.transform.FindChild("text").gameObject;
					BELVONIAText text = textGameObject.GetComponent<BELVONIAText>();
					text.Text = item.Key;
				}
			}
			
			
			if (popupScrollPanel != null) {
				popupScrollPanel.ScrollItems = scrollItems;
			}
			
			// Without a panel the group still gets its list, which is then empty.
			if (options != null) {
				options._checkBoxes = scrollItemsBoxes;	
				options.AssignCheckBoxesDelegates();
			}
		
		}
}
