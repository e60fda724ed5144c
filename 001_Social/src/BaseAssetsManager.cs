/*
 * Lazily created singleton that holds the resource factory for base assets, building a local
 * "arctic" factory on demand.
 */
using UnityEngine;

public class BaseAssetsManager
{
	#region Private Fields
	private ResourceFactory _baseAssetsFactory;
	private static BaseAssetsManager _instance;
	#endregion
	
	#region Constructor
	public BaseAssetsManager()
	{
	}
	#endregion
	
	#region Public Methods and Accessors
	public ResourceFactory BaseAssetsFactory
	{
		get
		{
			// With remote "arctic" resources enabled, the getter returns null until a factory is
			// assigned through the setter.
			if (_baseAssetsFactory == null &&
			     !ResourceDefinitions.ShouldUseRemoteResource("arctic"))
			{
				_baseAssetsFactory = new LocalResourceFactory("arctic");
			}
			return _baseAssetsFactory;
		}
		set { _baseAssetsFactory = value; }
	}
	
	public static BaseAssetsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BaseAssetsManager();
			}
			return _instance;
		}
	}
	#endregion
}
