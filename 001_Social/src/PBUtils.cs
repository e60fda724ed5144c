/*
 * Turns an enum member name into T; unknown names throw.
 */
using UnityEngine;
using System;

public class PBUtils {

	
	
	 public static T ParseEnum<T>(string name)
        { 
            return (T)Enum.Parse(typeof(T), name);
        }

	
}
