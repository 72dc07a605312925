// Stand-in for Odin Inspector (Sirenix.OdinInspector): the inspector attributes the scripts carry; they hold only the settings the scripts name.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Medium = 22,
        Large = 31
    }

    public enum ObjectFieldAlignment
    {
        Left,
        Right
    }

    /// <summary>
    /// Constructor arguments are dropped unless a field keeps them (only width and alignment are
    /// kept), unlike Odin, whose attributes store them for the inspector to read.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class VerticalGroupAttribute : Attribute
    {
        public VerticalGroupAttribute(string groupId)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HorizontalGroupAttribute : Attribute
    {
        public float Width;

        public HorizontalGroupAttribute(string groupId, float width = 0)
        {
            Width = width;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ListDrawerSettingsAttribute : Attribute
    {
        public string CustomAddFunction;
        public string CustomRemoveElementFunction;
        public string OnTitleBarGUI;
        public bool Expanded;
        public bool ShowIndexLabels;
        public string ListElementLabelName;
        public bool HideAddButton;
        public bool HideRemoveButton;
        public bool DraggableItems = true;
    }

    [AttributeUsage(AttributeTargets.All)]
    public class HideLabelAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class EnumToggleButtonsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class FolderPathAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ValueDropdownAttribute : Attribute
    {
        public int DropdownWidth;

        public ValueDropdownAttribute(string memberName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PreviewFieldAttribute : Attribute
    {
        public ObjectFieldAlignment Alignment;

        /// <summary>
        /// The height is not kept in this stub, unlike Odin's PreviewFieldAttribute, which stores
        /// it for drawing.
        /// </summary>
        public PreviewFieldAttribute(float height)
        {
        }

        public PreviewFieldAttribute(float height, ObjectFieldAlignment alignment)
        {
            Alignment = alignment;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class OnValueChangedAttribute : Attribute
    {
        public OnValueChangedAttribute(string methodName, bool includeChildren = false)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(ButtonSizes size)
        {
        }

        public ButtonAttribute(string name, ButtonSizes buttonSize)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HideIfAttribute : Attribute
    {
        public HideIfAttribute(string memberName, bool animate = true)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string memberName, object optionalValue)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class GUIColorAttribute : Attribute
    {
        public GUIColorAttribute(float r, float g, float b, float a)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PropertyRangeAttribute : Attribute
    {
        public PropertyRangeAttribute(double min, double max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class MultiLinePropertyAttribute : Attribute
    {
        public MultiLinePropertyAttribute(int lines)
        {
        }
    }
}
