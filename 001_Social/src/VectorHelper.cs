/*
 * Formats vectors as comma-separated text with at most three decimals, independent of culture.
 */
using System;
using System.Globalization;
using UnityEngine;

public class VectorHelper
{
	public const float MINIMUM_PRECISION_REQUIRED = 0.0001f;
	
	public static Vector3 ReducePrecisionOfVector(Vector3 pArray)
	{
		Vector3 result = new Vector3(pArray.x, pArray.y, pArray.z);
		for (int i = 0 ; i < 3 ; i++)
		{
			// Components below 0.0001 in magnitude become exactly 0, so tiny values such as
			// -0.00001 format as 0.
			if (Mathf.Abs(result[i]) < MINIMUM_PRECISION_REQUIRED)
				result[i] = 0;
		}	

		return result;	
		
	}
		
	public static string VectorToString(Vector3 pArray)
	{
		Vector3 result = ReducePrecisionOfVector (pArray);
		
		return 		String.Format (CultureInfo.InvariantCulture, "{0:0.###}", result.x) + "," +
					String.Format (CultureInfo.InvariantCulture, "{0:0.###}", result.y) + "," +
					String.Format (CultureInfo.InvariantCulture, "{0:0.###}", result.z);
	}
	
}
