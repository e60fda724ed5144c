/*
 * Declares the weekly levels screen's inspector references, its layout and price constants, and a
 * static flag.
 */
using UnityEngine;

public class WeeklyLevelsScreen : PolarBowlerMenuScreen
{
	private const int REGULAR_ROWS = 5;
	private const int REGULAR_COLUMNS = 3;
	/// <summary>
	/// Public, so other code can read the weekly level price without an instance.
	/// </summary>
	public const int BUY_WEEKLY_LEVEL_PRICE = 1000;

	private const string WEEKLY_LEVELS_BUNDLE_TESTING_BASE_URL = "http://test-server.example/bundles/";

	[SerializeField]
	private FPLUIButton _backButton;
	
	[SerializeField]
	private FPLUIButton _shopButton;
	
	[SerializeField]
	private FPLUIButton _testButton;
	
	[SerializeField]
	private FPLUIAnimatedButton _redButton;

	[SerializeField]
	private PageScrollController _scroller;

	[SerializeField]
	private BELVONIASprite _background;

	[SerializeField]
	private BELVONIAText _starsEarnedText;

	[SerializeField]
	private BELVONIAText _countdownText;

	[SerializeField]
	private BELVONIAText _timeText;

	[SerializeField]
	private BELVONIAText _comingSoonText;

	/// <summary>
	/// Static, so one value is shared by all instances and outlives any single screen.
	/// </summary>
	public static bool LoadedFromLevelSelect = false;
}
