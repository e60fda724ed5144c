/*
 * Exposes a static TrackEvent call whose body is empty, so calls have no effect.
 */
using UnityEngine;


public class GoogleAnalyticsBinding : MonoBehaviour
{
	public static void TrackEvent(string category, string action, string label, int val)
	{
	}
}
