using UnityEngine;

/// <summary>
/// Represents an item that the user can paint over the level.
/// </summary>
public class EditorItem {
	
	/// <summary>
	/// The name of the item.
	/// </summary>
	private string _name;
	/// <summary>
	/// Unique id used to reference the item.
	/// </summary>
	private string _prefabId;
	/// <summary>
	/// The category of the item. Category names and IDs are available in a special text file.
	/// </summary>
	private string _category;
	/// <summary>
	/// Prefab that represent the item itself.
	/// </summary>
	private GameObject _prefab;
	/// <summary>
	/// Unique id used to load the item thumbnail.
	/// </summary>
	private string _thumbnailId;
	/// <summary>
	/// Position of the item within the category list.
	/// </summary>
	private int _prefabIndex;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="EditorItem"/> class.
	/// </summary>
	/// <param name="name">The name of the item.</param>
	/// <param name="prefabId">ID of the prefab that represent the item.</param>
	/// <param name="category">Item category.</param>
	/// <param name="prefab">Reference to the item prefab.</param>
	/// <param name="thumb">ID of the item thumbnail. If it is not available you can use the prefabId.</param>
	public EditorItem(string name, string prefabId, string category, GameObject prefab, string thumb, int prefabIndex)	{
		_name = name;
		_prefab = prefab;
		_category = category;
		_prefabId = prefabId;
		_thumbnailId = thumb;
		_prefabIndex = prefabIndex;
	}
	
	/// <summary>
	/// Gets or sets the name of the item.
	/// </summary>
	public string Name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}
	
	
	/// <summary>
	/// Gets or sets the prefab ID.
	/// </summary>
	public string PrefabId {
		get {
			return _prefabId;
		}
		set {
			_prefabId = value;
		}
	}
	
	
	/// <summary>
	/// Gets or sets the category.
	/// </summary>
	public string Category {
		get {
			return _category;
		}
		set {
			_category = value;
		}
	}

	
	/// <summary>
	/// Gets or sets the item prefab.
	/// </summary>
	public GameObject Prefab {
		get {
			return _prefab;
		}
		set {
			_prefab = value;
		}
	}

	
	/// <summary>
	/// Gets or sets the item thumbnail ID.
	/// </summary>
	public string ThumbnailId {
		get {
			return _thumbnailId;
		}
		set {
			_thumbnailId = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the index.
	/// </summary>
	public int PrefabIndex {
		get {
			return _prefabIndex;
		}
		set {
			_prefabIndex = value;
		}
	}
	
	
	/// <summary>
	/// Returns a <see cref="System.String"/> that represents the current <see cref="EditorItem"/>.
	/// </summary>
	/// <returns>
	/// A <see cref="System.String"/> that represents the current <see cref="EditorItem"/>.
	/// </returns>
	public override string ToString ()
	{
		return string.Format ("[EditorItem: Name={0}, PrefabId={1}, Category={2}, Prefab={3}, ThumbnailId={4}, PrefabIndex={5}]", Name, PrefabId, Category, Prefab, ThumbnailId, PrefabIndex);
	}
	
}
