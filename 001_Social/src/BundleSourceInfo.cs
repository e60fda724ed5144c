/*
 * Immutable description of a downloadable bundle: a display title, a URL and a cache version.
 * Equality, hashing and comparison all use the URL alone, so two infos with the same URL but
 * different titles or versions count as the same dictionary key.
 */
using System;
using System.Collections.Generic;
public class BundleSourceInfo : IComparer<BundleSourceInfo>
{
	public BundleSourceInfo (string pUserFriendlyTitle, string pURL, int pVersion)
	{
		UserFriendlyTitle = pUserFriendlyTitle;
		URL = pURL;
		Version = pVersion;
	}
	
	/// <summary>
	/// Orders by URL and can be reached only through an IComparer&lt;BundleSourceInfo&gt;
	/// reference.
	/// </summary>
	int IComparer<BundleSourceInfo>.Compare(BundleSourceInfo x, BundleSourceInfo y)
	{
		return x.URL.CompareTo(y.URL);
	}

	public string UserFriendlyTitle { get; private set; }

	public string URL { get; private set; }
	
	public int Version { get; private set; }
	
	public override bool Equals (object obj)
	{
		if( obj == null )
		{
			return false;
		}
		BundleSourceInfo other = obj as BundleSourceInfo;
		if( other == null )
		{
			return false;
		}
		return this.URL == other.URL;
	}
	
	public override int GetHashCode ()
	{
		return this.URL.GetHashCode ();
	}
}
