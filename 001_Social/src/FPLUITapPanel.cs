/*
 * A check box group that also stops its panel sprite on the label named after the selected box's
 * GameObject, after the base selection logic runs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUITapPanel : FPLUICheckBoxGroup
{

	[SerializeField]
	protected BELVONIAAnimatedSprite _panelsAnimatedSprite;


	protected override void Start()
	{
		base.Start();

		if( this._panelsAnimatedSprite == null ) this._panelsAnimatedSprite = this.GetComponent<BELVONIAAnimatedSprite>();
	}
	
	protected override void SetSelectedCheckBox( FPLUICheckBox checkBox )
	{
		base.SetSelectedCheckBox( checkBox );

		this._panelsAnimatedSprite.GotoAndStop( checkBox.name );
	}
}
