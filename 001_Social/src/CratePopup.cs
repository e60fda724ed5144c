using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Edits either one crate's CrateProperties or the level-wide settings held by LevelEditor;
/// _isGlobalChange decides which one the close button writes back to.
/// </summary>
public class CratePopup :  FPLUIPopup
{
		public FPLUIScrollPanel optionsPanel;//the scroll panel
		public FPLUISlider optionsScrollBar;//the scroller's scrol bar
		public FPLUIButton closePopupButton;//the close button
		private Dictionary<string, object> _parameterValues = new Dictionary<string, object>();
		public TextAsset parametersDescription;//the parameters description(xml)
		private CrateProperties crateProperties; //the crate properties of the crate
		public FPLUITextInput apareancePercentajeInput; //the field for the apareance probability
		public FPLUICheckBox activatePreferencesCheckbox; //activatePreferefences : true o false
		public FPLUICheckBox activateProbabilityCheckbox; //activateProbabilty : true o false
		private LevelEditor _levelEditior; 
		private bool _isGlobalChange;
		
		//the parameters of the crate
		private List<ParameterItem> crateParameters;
		
		public Dictionary<string, object> ParameterValues
		{		
		get{return _parameterValues;}
		set{_parameterValues = value;}
		}
	
		/// <summary>
		/// initialize the popup
		/// </summary>
		public void Initialize(){
			///Linking the scrollbar to the scrollpanel.
			if(optionsScrollBar != null){//this was set in the editor
				// Show calls Initialize again, so the scroll link and the close callback are set
				// anew on every show.
				optionsScrollBar.VerticalScrollable = optionsPanel;
			}else if(Debug.isDebugBuild && LogManager.AllowsLog())
				Debug.LogWarning("Options scroll bar not set in the Editor, or set to null");
			
			
			//Set the close button's callback when clicked.
			if(closePopupButton != null){//this was set in the editor
				closePopupButton.OnClick = OnCloseButtonClick;
			}else if(Debug.isDebugBuild && LogManager.AllowsLog())
				Debug.LogWarning("Close button not set in the Editor, or set to null");						
		}
		
		/// <summary>
		/// crateParameters is built here, so Show must run before SetParameters or
		/// SetGlobalParameters.
		/// </summary>
		public override void Show ()
		{
			//show the close button
			closePopupButton.gameObject.SetActiveRecursively(true);
			
			//show the popup
			base.Show ();
			
			//reset the values
			Initialize();
			
			//Get the Scroll Items
			List<FPLUIScrollItem> scrollItems = new List<FPLUIScrollItem>();
			
			//the ParametersParser to get the popup's data from the xml file
			ParametersParser p = new ParametersParser();
			
			//extract crate parameters
			crateParameters = p.extractParameters(parametersDescription);
			
			//Get parameter controls
			foreach(ParameterItem parameter in crateParameters) {
				if(parameter == null) continue;
				// Each control is moved under the panel; its local scale goes back to one so the
				// panel's scale does not change its size.
				parameter.ParameterControl.transform.parent = optionsPanel.transform;
				parameter.ParameterControl.transform.localScale = Vector3.one;
				FPLUIScrollItem sI = parameter.ParameterControl.GetComponent<FPLUIScrollItem>();
				
				if(sI != null)
					scrollItems.Add(sI);
			}
			
			//Assigning the Scroll Items to the scroll panel.
			optionsPanel.ScrollItems = scrollItems;
		
			//Set the scrollbar up
			optionsScrollBar.VerticalScrollable = optionsPanel;
			
			// With nothing to scroll, the bar is disabled and kept at the top.
			if(!optionsPanel.HasContentToScroll)
			{
				optionsScrollBar.IsDisable = true;
				
				optionsScrollBar.ScrollPercentage = 0;
			}
	
			//Reset the Scroll Panel
			optionsPanel.Reset();
  
		}
		
		/// <summary>
		/// Sets the parameters of the selected crate.
		/// </summary>
		/// <param name='obj'>
		/// Object.
		/// </param>
		public void SetParameters(GameObject obj){
			// Per-crate mode: closing the popup saves into this crate's CrateProperties.
			_isGlobalChange = false;
			//check if the crate had prev settings and set them
			crateProperties = obj.GetComponent<CrateProperties>();
			if(crateProperties != null){
				crateProperties = obj.GetComponent<CrateProperties>();
				if(crateProperties.UseProbability){
					activateProbabilityCheckbox.IsChecked = true;
				}else{
					activateProbabilityCheckbox.IsChecked = false;
				}
				
				if(crateProperties.UseBoostPreferences){
					activatePreferencesCheckbox.IsChecked = true;
				}else{
					activatePreferencesCheckbox.IsChecked = false;
				}
				
				apareancePercentajeInput.Text = crateProperties.Probability;
						
			}
			//load the crate's stored parameter values
			foreach(ParameterItem parameter in crateParameters){
				// Only names already stored on the crate are loaded; the others keep the values
				// they got in Show.
				if(parameter != null && crateProperties != null && crateProperties.ParameterValues.ContainsKey(parameter.ParameterName))	
					parameter.ParameterValue =  crateProperties.ParameterValues[parameter.ParameterName];
			}
						
		}
		
		
		public void SetGlobalParameters(LevelEditor levelEditior){
			_isGlobalChange = true;
			_levelEditior = levelEditior;
			activateProbabilityCheckbox.IsChecked = _levelEditior.UseApareanceProb;
			activatePreferencesCheckbox.IsChecked = _levelEditior.UseBoostPreferences;
			apareancePercentajeInput.Text = _levelEditior.ApareanceProbability;
			//Read the check boxes 
			List<BELVONIATag> boxes = _levelEditior.GlobalCheckboxes;
			// Parameters and GlobalCheckboxes are paired by position, so both must be in the same
			// order and boxes must have at least as many entries.
			int k = 0;
			foreach(ParameterItem parameter in crateParameters){
				//coloca el la defaultValue del tag en el valor de parametro
				if(parameter != null) parameter.ParameterValue = bool.Parse(boxes[k].Attributes["defaultValue"]);
				k++;
			}
			
		}
		
		/// <summary>
		/// Saves the parameters setting them in the object's properties component.
		/// </summary>
		public void SaveParameters(){
			if(crateProperties != null){
				if(activateProbabilityCheckbox.IsChecked){
					crateProperties.UseProbability = true;
				}else{
					crateProperties.UseProbability = false;
				}
				
				if(activatePreferencesCheckbox.IsChecked){
					crateProperties.UseBoostPreferences = true;
				}else{
					crateProperties.UseBoostPreferences = false;
				}
				
				crateProperties.Probability = apareancePercentajeInput.Text;
				
				foreach(ParameterItem parameter in crateParameters)
					if(parameter != null) crateProperties.ParameterValues[parameter.ParameterName] = parameter.ParameterValue;

			}
		}
		
		public void SaveGlobalParameters(){
			if(_levelEditior != null){
				if(activateProbabilityCheckbox.IsChecked){
					_levelEditior.UseApareanceProb = true;
				}else{
					_levelEditior.UseApareanceProb = false;
				}
				if(activatePreferencesCheckbox.IsChecked){
					_levelEditior.UseBoostPreferences = true;
				}else{
					_levelEditior.UseBoostPreferences = false;
				}
				_levelEditior.ApareanceProbability = apareancePercentajeInput.Text;
				int j = 0;
				foreach(ParameterItem parameter in crateParameters){
                    // bool.ToString writes "True" or "False", which bool.Parse in
                    // SetGlobalParameters reads back.
                    if(parameter != null) _levelEditior.GlobalCheckboxes[j].Attributes["defaultValue"] = parameter.ParameterValue.ToString();
					j++;
				}
			}
			
		}

	
		void Start () {
		
		}
	
		/// <summary>
		/// On the close button click.
		/// </summary>
		/// <param name='sender'>
		/// The button.
		/// </param>
		private void OnCloseButtonClick(FPLUIButton sender){
			// The mode comes from the last call to SetParameters or SetGlobalParameters.
			if(!_isGlobalChange){
				SaveParameters();
			}else{
				SaveGlobalParameters();
			}
			Hide(true);
		}
}
