/*
 * Calls the per-frame and fixed-step updates of its listed components, skipping those whose
 * GameObjects are inactive. It registers itself as TabController only on components that were
 * active at Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPLUITabController : MonoBehaviour
{
	public List<FPLUIComponent> tabableComponents;

	private void Awake()
	{
		foreach (FPLUIComponent current in this.tabableComponents)
		{
			if (current.gameObject.active)
			{
				current.TabController = this;
			}
		}
	}

	private void Update()
	{
		foreach (FPLUIComponent current in this.tabableComponents)
		{
			if (current.gameObject.active)
			{
				current.OnComponentUpdate();
			}
		}
	}

	private void FixedUpdate()
	{
		foreach (FPLUIComponent current in this.tabableComponents)
		{
			if (current.gameObject.active)
			{
				current.OnComponentFixedUpdate();
			}
		}
	}
}
