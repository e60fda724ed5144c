/*
 * Collects the pins, igloos and ice cubes that fall into one cell of a quadrant grid and works out
 * where that cell's explosion goes. Objects are added one at a time. ExplosionPosition averages
 * the positions of those that still exist and falls back to the position given at construction.
 * Equality, hashing and ordering depend on the Quadrant point alone, so two instances for the same
 * cell behave as the same key in hashed or sorted collections.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnicornExplosionQuadrant : System.IComparable
{
	private Vector3 _defaultExplosionPosition;
	private List<ArcadePin> _targetPins = new List<ArcadePin>();
	private List<DestroyableIgloo> _targetIgloos = new List<DestroyableIgloo>();
	private List<PushableIceCube> _targetIceCubes = new List<PushableIceCube>();
	
	public UnicornExplosionQuadrant(Point pMatrixQuadrant, Vector3 pPos)
	{
		this.Quadrant = pMatrixQuadrant;
		_defaultExplosionPosition = pPos;
	}

	public Point Quadrant
	{
		get;
		protected set;
	}

	public List<ArcadePin> TargetPins
	{
		get
		{
			return _targetPins;
		}
	}

	public List<DestroyableIgloo> TargetIgloos
	{
		get
		{
			return _targetIgloos;
		}
	}

	public List<PushableIceCube> TargetIceCubes
	{
		get
		{
			return _targetIceCubes;
		}
	}
	
	public void AddPin(ArcadePin pPin)
	{
		if (pPin)
		{	
			_targetPins.Add(pPin);
		}
	}

	public void AddIgloo(DestroyableIgloo pIgloo)
	{
		// Igloos and ice cubes that are already destroyed when added are not recorded.
		if (pIgloo && !pIgloo.WasDestroyed)
		{	
			_targetIgloos.Add(pIgloo);
		}
	}

	public void AddIceCube(PushableIceCube pIceCube)
	{
		if (pIceCube && !pIceCube.WasDestroyed)
		{	
			_targetIceCubes.Add(pIceCube);
		}
	}

	public void AddGameObject(GameObject pObject)
	{
		if (pObject != null)
		{
			// Checks for a pin, then an ice cube, then an igloo, so an object carrying several of
			// these components is recorded once, under the first match; an object with none of
			// them is ignored.
			if (pObject.GetComponent<ArcadePin>())
			{
				AddPin(pObject.GetComponent<ArcadePin>());
			}
			else if (pObject.GetComponent<PushableIceCube>())
			{
				AddIceCube(pObject.GetComponent<PushableIceCube>());
			}
			else if (pObject.GetComponent<DestroyableIgloo>())
			{
				AddIgloo(pObject.GetComponent<DestroyableIgloo>());
			}
		}
	}

	public Vector3 ExplosionPosition()
	{
		int objectsAmount = 0;
		Vector3 vectorSum = Vector3.zero;
		// Unity's null comparison also treats destroyed objects as null, so targets destroyed
		// since they were added are left out. For example, two remaining pins at (0,0,0) and
		// (2,0,4) give (1,0,2).
		foreach (ArcadePin pin in _targetPins)
		{
			if (pin != null)
			{
				vectorSum += pin.transform.position;
				objectsAmount++;
			}
		}
		
		foreach (DestroyableIgloo igloo in _targetIgloos)
		{
			if (igloo != null)
			{
				vectorSum += igloo.transform.position;
				objectsAmount++;
			}
		}
		
		foreach (PushableIceCube pic in _targetIceCubes)
		{
			if (pic != null)
			{
				vectorSum += pic.transform.position;
				objectsAmount++;
			}
		}

		if (objectsAmount > 0)
		{
			vectorSum = vectorSum / objectsAmount;
			return vectorSum;
		}

		return _defaultExplosionPosition;
	}

	public override bool Equals(object obj)
	{
		UnicornExplosionQuadrant other = obj as UnicornExplosionQuadrant;

		if (other == null)
		{
			return false;
		}
		
		return this.Quadrant.CompareTo(other.Quadrant) == 0;
	}

	public override int GetHashCode()
	{
		unchecked // Overflow is fine, just wrap
		{
			int hash = 17;
			
			// Combines X and then Y with the usual multiply-by-23-and-add pattern, starting from
			// 17.
			hash = hash * 23 + this.Quadrant.X.GetHashCode();
			hash = hash * 23 + this.Quadrant.Y.GetHashCode();

			return hash;
		}
	}

	public int CompareTo(object obj)
	{
		// A null or non-quadrant argument always sorts this instance after it.
		if (obj == null)
		{
			return 1;
		}
		
		UnicornExplosionQuadrant other = obj as UnicornExplosionQuadrant;
		if (other != null)
		{
			return this.Quadrant.CompareTo(other.Quadrant);
		}
		else
		{
			return 1;
		}
	}
}
