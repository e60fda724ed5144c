/*
 * Reads color values from the colorDataTest XML text when GetColorsFromXML is called with a button
 * sender. It follows the map, level, map_info_colors and color tags and stores each color's info
 * attribute in savedColors.
 */
using UnityEngine;


public class TerrainColorManager : MonoBehaviour
{
    string colorData;
    
    Color[] savedColors;    
        
    public TextAsset colorDataTest;
    public FPLUIButton loadColorsButton;

    public string ColorData
    {
        get { return colorData; }
        set { colorData = value; }
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {


	}

    public void GetColorsFromXML(FPLUIButton sender)
    {
        FPLXML loader = new FPLXML();

        // Loading from the text asset
        loader.Load(colorDataTest.text);

        // map and level are read without a ContainsKey check, unlike the two tags below.
        BELVONIATag map = loader.Children["map"];
        BELVONIATag level = map.Children["level"];

        // An empty tag is the fallback, so the color lookup below runs either way.
        BELVONIATag map_info_colors = new BELVONIATag();
        
        if(level.Children.ContainsKey("map_info_colors"))
            map_info_colors = level.Children["map_info_colors"];

        System.Collections.Generic.List<BELVONIATag> colors_color = new System.Collections.Generic.List<BELVONIATag>();
        
        if(map_info_colors.ChildrenList.ContainsKey("color"))
            colors_color = map_info_colors.ChildrenList["color"];

        // With no color tags, savedColors ends up as an empty array.
        savedColors = new Color[colors_color.Count];

        for (int i = 0; i < colors_color.Count; i++)
        {
            savedColors[i] = colors_color[i].GetColorAttribute("info", Color.red);
        }
    }
}
