/*
 * Crate prize with an amount range and an appearance probability; it adds itself to the inventory
 * and sets a renderer's texture.
 */
using UnityEngine;

public interface CratePrize
{
	bool IsTutorialPrize {get;set;}
	int MinAmount {get;set;}
	int MaxAmount {get;set;}
	float ProbabilityOfAppearance {get;set;}
	
	string CratePrizeMessage();
	void AddToArcadePlayerInventory();
	void SetPrizeTexture( Renderer pRend ); 
};
