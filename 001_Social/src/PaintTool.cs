/*
 * Does nothing per frame; selecting it runs the base selection, then raises OnPaintToolSelected if
 * anyone subscribed.
 */
using UnityEngine;
using System;

public class PaintTool : Tool
{
    public event Action OnPaintToolSelected;

    public override void Update()
    {

    }

    public override void selectTool()
    {
        base.selectTool();

        if (OnPaintToolSelected != null)
        {
            OnPaintToolSelected();
        }
    }
}
