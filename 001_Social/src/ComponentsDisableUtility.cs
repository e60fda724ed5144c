/*
 * Counts nested requests to disable UI components, and turns components back on only when every
 * Disable has been matched by an Enable.
 */
using UnityEngine;

public static class ComponentsDisableUtility
{
	private static int counter = 0;

	public static void Disable()
	{
		FPLUIComponent.AreAllComponentsDisabled = true;
		counter++;
		Debug.LogWarning("counter: " + counter);
	}

	public static void Enable()
	{
		counter--;
		counter = Mathf.Max(counter, 0);
		if(counter == 0)
		{
			FPLUIComponent.AreAllComponentsDisabled = false;
		}
		Debug.LogWarning("counter: " + counter);
	}
}
