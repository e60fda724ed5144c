/*
 * Builds a text picture of the screen and resolves a player-given name to a screen point. Print
 * writes a header with the menu screen and loaded level. It then lists each object that has a
 * BELVONIASprite or BELVONIAText, with its hierarchy path, rounded bounds and text, followed by
 * the GUI textures and text fields that were drawn. CenterOf and Print both identify objects by
 * the slash-joined path that PathOf builds.
 */
using System;
using System.Text;
using UnityEngine;

// What the host prints of the screen: the screen the menu shows and the visible objects with
// their names, texts and screen rectangles; and where an object named by the player is.
public static class ScreenView
{
    public static void Print()
    {
        StringBuilder output = new StringBuilder();
        output.Append("screen: ").Append(MenuManager.ScreenBeingDisplayed.screenName ?? "(none)").Append(" | scene: ").Append(Application.loadedLevelName).Append('\n');
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            BELVONIASprite sprite = gameObject.GetComponent<BELVONIASprite>();
            BELVONIAText text = gameObject.GetComponent<BELVONIAText>();
            // Objects with neither a sprite nor a text are left out of the listing, including
            // parent containers.
            if (sprite == null && text == null)
            {
                continue;
            }
            output.Append("  ").Append(PathOf(gameObject.transform));
            if (sprite != null)
            {
                Rect rect = sprite.GetUnityScreenBounds();
                // The 0 format rounds each value to a whole pixel, so 10.6 prints as 11.
                output.AppendFormat(" [{0:0},{1:0} {2:0}x{3:0}]", rect.x, rect.y, rect.width, rect.height);
            }
            if (text != null)
            {
                output.Append(" \"").Append(text.Text).Append('"');
            }
            output.Append('\n');
        }
        foreach (var drawn in GUI.Drawn)
        {
            // GUI rectangles count y from the top. Screen.height - y - height moves them to a
            // bottom-left origin: on a 600-high screen, y 10 with height 50 prints as 540.
            output.AppendFormat("  GUI texture {0} [{1:0},{2:0} {3:0}x{4:0}]\n", drawn.Value == null ? "" : drawn.Value.name, drawn.Key.x, Screen.height - drawn.Key.y - drawn.Key.height, drawn.Key.width, drawn.Key.height);
        }
        foreach (var field in GUI.Fields)
        {
            output.AppendFormat("  GUI text field \"{0}\" [{1:0},{2:0} {3:0}x{4:0}]\n", field.Value, field.Key.x, Screen.height - field.Key.y - field.Key.height, field.Key.width, field.Key.height);
        }
        Console.Write(output.ToString());
    }

    /// <summary>
    /// Returns the centre of the first active object, in FindObjectsOfType order, whose name, full
    /// path or path tail matches. It prefers the sprite under a "_hitArea" child, then any sprite
    /// in the object's children. If there is none, it projects the object's position through
    /// Camera.main. It throws ArgumentException when nothing matches.
    /// </summary>
    public static Vector2 CenterOf(string pName)
    {
        foreach (GameObject gameObject in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            string path = PathOf(gameObject.transform);
            // Prefixing "/" makes "Menu/Play" match "Root/Menu/Play" while "Play" does not match
            // "Replay".
            if (gameObject.activeInHierarchy && (gameObject.name == pName || path == pName || path.EndsWith("/" + pName, StringComparison.Ordinal)))
            {
                Transform hitArea = gameObject.transform.Find("_hitArea");
                BELVONIASprite sprite = (hitArea != null ? hitArea.gameObject : gameObject).GetComponentInChildren<BELVONIASprite>();
                if (sprite != null)
                {
                    return sprite.GetUnityScreenBounds().center;
                }
                Vector3 point = Camera.main.WorldToScreenPoint(gameObject.transform.position);
                return new Vector2(point.x, point.y);
            }
        }
        throw new ArgumentException("nothing named " + pName + " is on screen");
    }

    private static string PathOf(Transform pTransform)
    {
        // Recurses up to the root, so the path reads from root to leaf, for example
        // "Root/Menu/Play".
        return pTransform.parent == null ? pTransform.name : PathOf(pTransform.parent) + "/" + pTransform.name;
    }
}
