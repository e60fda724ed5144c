using UnityEngine;
using System.Collections.Generic;

/// A class to store the path of points for a fly over the scene.
/// As well as it's duration.
/// Note: this points lives in the same level of the scene, so
/// every one of them should begin with relative values.
public class FlyOverPath
{
	/// <summary>
	/// All points become children of one container placed at the origin, so their positions act as
	/// offsets from the world origin.
	/// </summary>
	private List<Transform> _pathTransforms;
	private List<Transform> _lookTransforms;
	private double _duration;
	public  GameObject flyPathPointsContainer;
	
	/// Initializes a new instance of the FlyOverPath class.
	public FlyOverPath()
	{
		_pathTransforms = new List<Transform>();
		_lookTransforms = new List<Transform>();
		_duration = 0;
		// A new container GameObject is added to the scene for every FlyOverPath built.
		flyPathPointsContainer = new GameObject("fly_path_points_container");
		flyPathPointsContainer.transform.position = Vector3.zero;
	}
	
	/// Gets or sets the duration.
	public double Duration
	{
		get{ return _duration; }
		set{ _duration = value; }
	}
	
	/// Gets the path transforms.
	public List<Transform> PathTransforms
	{
		get{ return _pathTransforms; }
	}
	
	/// Gets the look targets transforms.
	public List<Transform> LookTransforms
	{
		get{ return _lookTransforms; }
	}
	
	/// Adds the look point.
	/// This are the points where the path will have to look at.
	public void AddLookPoint( Transform point )
	{
		AddChildTransform( point );
		_lookTransforms.Add( point );
	}
	
	/// Adds the move point to the path.
	/// These are the points where the camera is going to fly through.
	public void AddMovePoint( Transform point )
	{
		AddChildTransform( point );
		_pathTransforms.Add( point );
	}
	
	/// Adds the child transform to the points container.
	private void AddChildTransform( Transform child )
	{
		// Once the container is destroyed, new points are still added to the lists but are no
		// longer moved under it.
		if( flyPathPointsContainer != null )
			child.parent = flyPathPointsContainer.transform;
	}
}
