// Stand-in for the UnityEngine attributes the scripts use (engine not available here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>
    /// The menu path is dropped here; Unity keeps it to place the script in the Add Component menu.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string pMenuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;

        public RequireComponent(Type pRequiredComponent)
        {
            m_Type0 = pRequiredComponent;
        }

        public RequireComponent(Type pRequiredComponent, Type pRequiredComponent2)
        {
            m_Type0 = pRequiredComponent;
            m_Type1 = pRequiredComponent2;
        }

        public RequireComponent(Type pRequiredComponent, Type pRequiredComponent2, Type pRequiredComponent3)
        {
            m_Type0 = pRequiredComponent;
            m_Type1 = pRequiredComponent2;
            m_Type2 = pRequiredComponent3;
        }
    }
}
