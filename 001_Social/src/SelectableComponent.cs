/*
 * Navigable UI element with an id, center, visibility and state flags; it receives enter, exit,
 * select, deselect and navigator key presses.
 */
using UnityEngine;

public interface SelectableComponent
{
    long Id{ get; set; }
    Vector2 Center{ get; }
    bool Visible{ get; }
    bool HasSelectedState{ get; }
    bool IsDestroyed{ get; }

    void Enter();
	void Exit();
	void Select();
	void Deselect();
    void OnKeyPressed( SelectableComponentNavigator.ComponentKey pKey );
	
}
