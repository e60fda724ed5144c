/*
 * Drag state holding the start mouse position, start position, drag type and column index.
 */
using UnityEngine;

internal struct Drag
{
    public bool Dragging;
    public Vector2 startMouse;
    public Vector2 startPosition;
    public DragType type;
    public int column;
}
