/*
 * LevelSelectionLayout is a utility class that knows how to calculate level positions inside a bounds object
 * */

using System.Collections.Generic;
using UnityEngine;

public class LevelSelectionLayout {
	//The region to calculate positions for levels
	Bounds _layoutBounds;
	
	//The space between elements in this layout
	float _horizontalSpacing = 0.0f;
	float _verticalSpacing = 0.0f;
	
	//Rows and columns
    private int _maxElementsPerRow = 5;
    private int _maxElementsPerColumn = 3;
	
	public struct LevelsPage {
		public int PageNumber;
		public int NumberOfLevels;
		public int LevelsInPage;
		public Vector2[] positions;
	}
	
	public struct PageDimension
	{
		public int Elements;
		public float Length;
	}
	
	public LevelSelectionLayout (Bounds layoutAreaBounds, float horizontalSpacing, float verticalSpacing, int maxElementsPerRow, int maxElementsPerColumn) {
		_maxElementsPerRow = maxElementsPerRow;
		_maxElementsPerColumn = maxElementsPerColumn;
		
		_layoutBounds = layoutAreaBounds;
		// Spacing not smaller than the area stays at zero.
		if (horizontalSpacing < _layoutBounds.size.x){
			this._horizontalSpacing = horizontalSpacing;
		}
		if (verticalSpacing < _layoutBounds.size.y){
			this._verticalSpacing = verticalSpacing;
		}
	}

	public int MaxElementsPerRow
	{
		get{
			return this._maxElementsPerRow;
		}
	}
	
	public List<LevelsPage> CalculatePositions(Bounds commonBoundingBox, int elements){
		//Calculate max elements that fit in the Horizontal direction
		float maxHorizontalElementsInLayoutRegion = _layoutBounds.size.x / commonBoundingBox.size.x;
		float maxVerticalElementsInLayoutRegion = _layoutBounds.size.y / commonBoundingBox.size.y;

		//Horizontal calculation
		int calculatedRowElementsInRegion = (int)maxHorizontalElementsInLayoutRegion;

		if (calculatedRowElementsInRegion > _maxElementsPerRow)
		{
			calculatedRowElementsInRegion = _maxElementsPerRow;
		}
		//As floor is less than ceiling and spacing is applied before calculation our length will be different
		//We must then compute the new wanted length as to ensure we use our layout space wisely based on item count
		PageDimension horizontalDimension = GetExpectedLength(calculatedRowElementsInRegion, commonBoundingBox.size.x, _layoutBounds.size.x, _horizontalSpacing);
		
		//Vertical calculation
		int calculatedColumnElementsInRegion = (int)maxVerticalElementsInLayoutRegion;
		if (calculatedColumnElementsInRegion > _maxElementsPerColumn)
		{
			calculatedColumnElementsInRegion = _maxElementsPerColumn;
		}
		PageDimension verticalDimension = GetExpectedLength(calculatedColumnElementsInRegion, commonBoundingBox.size.y, _layoutBounds.size.y, _verticalSpacing);
		
		//Calculate holes size in the layout based on horizontal/vertical remainders
		float horizontalRemainder = _layoutBounds.size.x - horizontalDimension.Length;
		float verticalRemainder = _layoutBounds.size.y - verticalDimension.Length;
		
		//Calculate pages
		int pages = 1;
		// If either direction fits no element this is zero, and the division below gives infinity
		// or NaN pages.
		int totalElementsInPage = horizontalDimension.Elements * verticalDimension.Elements;
		float levelsPerPage = elements / (float) totalElementsInPage;
		// Rounds up so a partial page still gets one; 16 levels at 15 per page give 2 pages, and 0
		// levels give none.
		pages = (int) Mathf.Ceil(levelsPerPage);

		float halfHorizontalRemainder = horizontalRemainder/2;
		float halfVerticalRemainder = verticalRemainder/2;
		
		int elementsLeftHandToProccess = elements;
		List<LevelsPage> levelsPages = new List<LevelsPage>();
		for (int page = 0; page < pages; page++) {

			//Create page desc.
			LevelsPage pageDescription = new LevelsPage();
			pageDescription.NumberOfLevels = totalElementsInPage;
			pageDescription.PageNumber = page + 1;
			
			//------------------------------			
			int elementsInPage = Mathf.Min(elementsLeftHandToProccess,totalElementsInPage);
			
			//Place 'elements' on available area
			pageDescription.LevelsInPage = elementsInPage;
			
			elementsLeftHandToProccess -= pageDescription.LevelsInPage;
			


			// Every slot gets a position even past LevelsInPage; callers place buttons only for
			// the levels that exist.
			pageDescription.positions = new Vector2[totalElementsInPage];

			//Start positions
			float startX = - (_layoutBounds.size.x / 2f) + halfHorizontalRemainder + (commonBoundingBox.size.x / 2);
			float startY = _layoutBounds.size.y / 2f - halfVerticalRemainder  - (commonBoundingBox.size.y / 2);
			
			//Fill positions
			for (int position = 0; position < totalElementsInPage; position++) {
				float positionXForElement = startX;
				float positionYForElement = startY;
				Vector2 positionForElement = new Vector2(positionXForElement, positionYForElement);
				startX += _horizontalSpacing + commonBoundingBox.size.x;
				//Check if we complete a row
				if ((position + 1) % horizontalDimension.Elements == 0)
				{
					startX = - (_layoutBounds.size.x / 2f) + halfHorizontalRemainder + (commonBoundingBox.size.x / 2);
					startY -= _verticalSpacing + commonBoundingBox.size.y; 
				}
				
				pageDescription.positions[position] = positionForElement;
			}
			levelsPages.Add(pageDescription);
		}
		
		return levelsPages;
	} 

	private PageDimension GetExpectedLength(int elements, float elementLength, float maxLength, float spacing)
	{
		// n cells with n-1 gaps; 3 cells of 3 with 0.01 spacing give 9.02.
		float expectedLength = (elements * elementLength + ((elements - 1) * spacing));
		while (expectedLength > maxLength)
		{
			elements--;
			// Stops at zero so an element larger than the area does not loop below zero.
			if(elements <= 0)
			{
				break;
			}
			expectedLength = (elements * elementLength + ((elements - 1) * spacing));
		}
		
		return new PageDimension { Elements = elements, Length = expectedLength };
	} 
}
