/*
 * Integer 2D point ordered by X then Y, with equality and hashing consistent with that order, plus
 * an untyped comparer that sorts nulls first.
 */
using UnityEngine;
using System;
using System.Collections;

public class Point : IComparable
{
	private int _x;
	private int _y;
	public Point(int pX, int pY){
		_x = pX;
		_y = pY;
	}
	public int X{get {return _x;}}
	public int Y{get {return _y;}}
	/// <summary>
	/// Null and non-points sort before this point; e.g. (1,5) precedes (2,0) because X decides
	/// first, and (2,0) precedes (2,3).
	/// </summary>
	public int CompareTo(object obj)
	{
		if (obj == null) return 1;
		
		Point otherPoint = obj as Point;
		if (otherPoint != null)
		{
			if(X == otherPoint.X){
				return Y.CompareTo(otherPoint.Y);
			}
			else{
				return X.CompareTo(otherPoint.X);
			}			
		}
		else
			return 1;
	}
	public override bool Equals(object obj)
    {
        Point other = obj as Point;
        if (other == null) return false;

        return (CompareTo(other) == 0) ;
    }
	public override int GetHashCode()
    {
        // Equal points give equal hashes since only X and Y are combined; (1,2) hashes to
        // (17*23+1)*23+2 = 9018.
        int hash = 17;
		hash = hash * 23 + this.X;
		hash = hash * 23 + this.Y;
        return hash;

    }
	public class EqualityComparer : System.Collections.Generic.IEqualityComparer<Point>
	{
	    public bool Equals(Point x, Point y)
	    {
	        return x.CompareTo(y) == 0;
	    }
	
	    public int GetHashCode(Point x)
	    {
	        return x.GetHashCode();
	    }
	}
}

public class PointComparer: IComparer
{
	int IComparer.Compare(object a, object b)	
	{
		Point oa = a as Point;
		Point ob = b as Point;

		if(oa != null && ob == null)
			return 1;
		
		if(oa == null && ob != null)
			return -1;

		if(oa == null && ob == null){
			return 0;
		}
		return oa.CompareTo(ob);
	}
}
