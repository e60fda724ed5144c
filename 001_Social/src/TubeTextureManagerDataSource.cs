/*
 * Builds, once at construction, a map from power type to the list of material/texture pairs read
 * from an XML text asset. Each Bundle element under the root supplies an id, translated to a power
 * type, and its TubeElement children become TubeTextureMaterialInformation entries. Lookups return
 * that list, or null for a type the XML does not mention.
 */
using System.Collections.Generic;

public class TubeTextureManagerDataSource
{
	private const string ROOT_ELEMENT = "BearBundles";
	private const string BUNDLE_ELEMENT = "Bundle";
	private const string TUBE_ELEMENT = "TubeElement";
	
	private const string ID_ATTRIBUTE = "id";
	
	private const string XML_PATH = "Xmls/Tubes_bundle_info";
	
	private Dictionary< Character.POWERUPS_TYPE, IEnumerable<TubeTextureMaterialInformation> > _map;
	
	public TubeTextureManagerDataSource ()
	{
		_map = new Dictionary<Character.POWERUPS_TYPE, IEnumerable<TubeTextureMaterialInformation>>();
		
		UnityEngine.TextAsset bundlesInfo = UnityEngine.Resources.Load( XML_PATH ) as UnityEngine.TextAsset;
		FPLXML xml = new FPLXML( bundlesInfo );
		// Expected layout: a BearBundles root holding Bundle elements, each holding TubeElement
		// children.
		List<BELVONIATag> bundlesList = xml.Children[ROOT_ELEMENT].ChildrenList[BUNDLE_ELEMENT];
		foreach( BELVONIATag tag in bundlesList )
		{
			AddToMap( tag );
		}
	}
	
	public IEnumerable<TubeTextureMaterialInformation> TextureMaterialInfoForPowerType( Character.POWERUPS_TYPE pPowerType )
	{
		if( _map.ContainsKey( pPowerType ) )
		{
			return _map[pPowerType];
		}
		return null;
	}
	
	private void AddToMap( BELVONIATag pBearBundleTag )
	{
		string id = pBearBundleTag.GetStringAttribute( ID_ATTRIBUTE );
		List<BELVONIATag> tubesTag = pBearBundleTag.ChildrenList[TUBE_ELEMENT];
		List<TubeTextureMaterialInformation> asList = new List<TubeTextureMaterialInformation>();
		foreach( BELVONIATag tag in tubesTag )
		{
			asList.Add(TubeTextureMaterialInformation.CreateFromTag( tag ));
		}
		
		// Dictionary.Add throws on a duplicate key, so two Bundle elements with the same id fail,
		// and so do two unrecognized ids, since both map to NONE.
		_map.Add( StrToPowerType(id), asList );
	}
	
	/// <summary>
	/// Exact, case-sensitive match of the XML id: "Cowboy" gives HORSE_SHOE and "Tank" gives
	/// SNOWBALL_GUN, while "cowboy" falls through, is logged when logging is allowed, and becomes
	/// NONE.
	/// </summary>
	private Character.POWERUPS_TYPE StrToPowerType( string pStr )
	{
		if( pStr == "Circus" )
		{
			return Character.POWERUPS_TYPE.CIRCUS;
		}
		if( pStr == "Cowboy" )
		{
			return Character.POWERUPS_TYPE.HORSE_SHOE;
		}
		if( pStr == "Glider" )
		{
			return Character.POWERUPS_TYPE.WINGS;
		}
		if( pStr == "Jet" )
		{
			return Character.POWERUPS_TYPE.SPEED_POWERUP;
		}
		if( pStr == "Laser" )
		{
			return Character.POWERUPS_TYPE.SUPER_SUIT;
		}
		if( pStr == "Magnet" )
		{
			return Character.POWERUPS_TYPE.MAGNET;
		}
		if( pStr == "Tank" )
		{
			return Character.POWERUPS_TYPE.SNOWBALL_GUN;
		}
		if( pStr == "Tesla" )
		{
			return Character.POWERUPS_TYPE.TESLA;
		}
		if ( pStr == "Test" )
		{
			return Character.POWERUPS_TYPE.LAB_VIALS;
		}
		if ( pStr == "Unicorn" )
		{
			return Character.POWERUPS_TYPE.UNICORN;
		}
		
		if( LogManager.AllowsLog() )
		{
			UnityEngine.Debug.LogError( pStr + " not recognized" );
		}
		return Character.POWERUPS_TYPE.NONE;
	}
}
