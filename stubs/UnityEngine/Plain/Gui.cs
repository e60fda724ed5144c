// Stand-in for the engine's GUI and gizmo types (engine not available here); plain: they keep the values set and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
    }

    public sealed class GUIText : GUIElement
    {
        private string _text = "";
        private Material _material;

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        // The font's material; a blank one stands for the font that is not here.
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material();
                }
                return _material;
            }
            set { _material = value; }
        }
    }

    public class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static GUISkin skin;

        public static bool Button(Rect pPosition, string pText)
        {
            return false;
        }

        // What OnGUI drew in the last frame, for the host's view of the screen (GUI rectangles have
        // their origin at the top left).
        public static readonly List<KeyValuePair<Rect, Texture>> Drawn = new List<KeyValuePair<Rect, Texture>>();

        public static void DrawTexture(Rect pPosition, Texture pImage)
        {
            Drawn.Add(new KeyValuePair<Rect, Texture>(pPosition, pImage));
        }

        // The texts the text fields showed in the last frame, for the host's view of the screen.
        public static readonly List<KeyValuePair<Rect, string>> Fields = new List<KeyValuePair<Rect, string>>();

        // The text field under the last press has the keyboard focus: what the host types
        // (EngineHost.Type) replaces its text in the next OnGUI pass.
        internal static string _typed;
        private static Vector2 _focus = new Vector2(-1f, -1f);

        private static string Edit(Rect pPosition, string pText, int pMaxLength)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _focus = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            }
            if (_typed != null && pPosition.Contains(_focus))
            {
                pText = pMaxLength > 0 && _typed.Length > pMaxLength ? _typed.Substring(0, pMaxLength) : _typed;
                _typed = null;
            }
            return pText;
        }

        public static string TextField(Rect pPosition, string pText, int pMaxLength, GUIStyle pStyle)
        {
            pText = Edit(pPosition, pText, pMaxLength);
            Fields.Add(new KeyValuePair<Rect, string>(pPosition, pText));
            return pText;
        }

        public static string TextArea(Rect pPosition, string pText, int pMaxLength, GUIStyle pStyle)
        {
            pText = Edit(pPosition, pText, pMaxLength);
            Fields.Add(new KeyValuePair<Rect, string>(pPosition, pText));
            return pText;
        }

        public static string PasswordField(Rect pPosition, string pPassword, char pMaskChar, int pMaxLength, GUIStyle pStyle)
        {
            pPassword = Edit(pPosition, pPassword, pMaxLength);
            Fields.Add(new KeyValuePair<Rect, string>(pPosition, new string(pMaskChar, pPassword.Length)));
            return pPassword;
        }
    }

    [Serializable]
    public sealed class GUIStyle
    {
    }

    public sealed class GUISkin : ScriptableObject
    {
        private GUISettings _settings = new GUISettings();

        public GUISettings settings
        {
            get { return _settings; }
        }
    }

    [Serializable]
    public sealed class GUISettings
    {
        public Color cursorColor = Color.white;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    public sealed class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawLine(Vector3 pFrom, Vector3 pTo)
        {
        }

        public static void DrawRay(Vector3 pFrom, Vector3 pDirection)
        {
        }

        public static void DrawSphere(Vector3 pCenter, float pRadius)
        {
        }

        public static void DrawWireSphere(Vector3 pCenter, float pRadius)
        {
        }

        public static void DrawWireCube(Vector3 pCenter, Vector3 pSize)
        {
        }
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }
}
