/*
 * Loads resources of one package from Unity's Resources folder, turning each resource id into a
 * path with the help of a name-to-subfolder mapping read from an XML text asset when the object is
 * built. Ids are matched without regard to case, since both mapping keys and requested ids are
 * lower-cased. An id missing from the mapping yields a null path.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalResourceFactory : ResourceFactory
{
	private const string RELATIVE_PATH_TO_ASSETS = "Bundles/";
	
	private const string NAME_MAPPING_FILE = "file_name_mapping";

	private const string ROOT_TAG = "BundleElements";
	private const string FILE_TAG = "BundleElement";
	private const string NAME_ATTRIBUTE = "Name";
	private const string PATH_ATTRIBUTE = "Path";

	//some files can be sent to a sub-folder of the bundle, this dictionary allows us to know the correct directory
	private Dictionary< string, string > _fileNameToFilePath = new Dictionary<string, string>();

	public LocalResourceFactory( string pPackageId ) : base( pPackageId )
	{
		ReadFileNameToPathFile();
	}
	
	public override Object ResourceWithId ( string pResource )
	{
		return Resources.Load( PathForResourceId( pResource ) );
	}
	
	public override bool HasResource (string pResource)
	{
		// Tests for a resource by actually loading it.
		return Resources.Load( PathForResourceId( pResource ) ) != null;
	}
	
	public override Object[] LoadAll (System.Type pType)
	{
		return Resources.LoadAll( BasePath(), pType );
	}
	
	public override void CleanUpForApplicationExit ()
	{
		
	}
	
	private void ReadFileNameToPathFile()
	{
		// For package "tube_textures" this loads "Bundles/tube_textures/file_name_mapping".
		TextAsset bundlesInfo = Resources.Load( RELATIVE_PATH_TO_ASSETS + _packageId + "/" + NAME_MAPPING_FILE ) as TextAsset;
		FPLXML xml = new FPLXML( bundlesInfo );
		List<BELVONIATag> bundlesList = xml.Children[ROOT_TAG].ChildrenList[FILE_TAG];
		foreach( BELVONIATag tag in bundlesList )
		{
			string name = tag.GetStringAttribute( NAME_ATTRIBUTE );
			string path = tag.GetStringAttribute( PATH_ATTRIBUTE );
			
			// When names differ only in case, the first entry read wins and later ones are
			// ignored.
			if( !_fileNameToFilePath.ContainsKey( name.ToLower() ) )
			{
				_fileNameToFilePath.Add(name.ToLower(), path);
			}
		}
	}
	
	private string PathForResourceId( string pResource )
	{
		string value = pResource.ToLower();
		if(_fileNameToFilePath.ContainsKey(value))
		{
			// Folder and name are joined directly, so a mapped path must end in a separator:
			// package "tube_textures", id "Tex" mapped to "a/" gives
			// "bundles/tube_textures/a/tex".
			return BasePath() + _fileNameToFilePath[value] + value;
		}
		return null;
	}
	
	private string BasePath()
	{
		return "bundles/" + _packageId + "/";
	}
}
