// Stand-in for Odin Inspector (Sirenix.OdinInspector): the inspector attributes the scripts carry; they only hold their arguments.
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

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class VerticalGroupAttribute : Attribute
    {
        public string GroupId;

        public VerticalGroupAttribute(string groupId)
        {
            GroupId = groupId;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HorizontalGroupAttribute : Attribute
    {
        public string GroupId;
        public float Width;

        public HorizontalGroupAttribute(string groupId, float width = 0)
        {
            GroupId = groupId;
            Width = width;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute
    {
        public string GroupName;

        public FoldoutGroupAttribute(string groupName)
        {
            GroupName = groupName;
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
        public string MemberName;
        public int DropdownWidth;

        public ValueDropdownAttribute(string memberName)
        {
            MemberName = memberName;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PreviewFieldAttribute : Attribute
    {
        public float Height;
        public ObjectFieldAlignment Alignment;

        public PreviewFieldAttribute(float height)
        {
            Height = height;
        }

        public PreviewFieldAttribute(float height, ObjectFieldAlignment alignment)
        {
            Height = height;
            Alignment = alignment;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class OnValueChangedAttribute : Attribute
    {
        public string MethodName;
        public bool IncludeChildren;

        public OnValueChangedAttribute(string methodName, bool includeChildren = false)
        {
            MethodName = methodName;
            IncludeChildren = includeChildren;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public string Name;
        public ButtonSizes ButtonSize;

        public ButtonAttribute(ButtonSizes size)
        {
            ButtonSize = size;
        }

        public ButtonAttribute(string name, ButtonSizes buttonSize)
        {
            Name = name;
            ButtonSize = buttonSize;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class HideIfAttribute : Attribute
    {
        public string MemberName;
        public bool Animate;

        public HideIfAttribute(string memberName, bool animate = true)
        {
            MemberName = memberName;
            Animate = animate;
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute
    {
        public string MemberName;
        public object Value;

        public ShowIfAttribute(string memberName, object optionalValue)
        {
            MemberName = memberName;
            Value = optionalValue;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class LabelTextAttribute : Attribute
    {
        public string Text;

        public LabelTextAttribute(string text)
        {
            Text = text;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class GUIColorAttribute : Attribute
    {
        public float R;
        public float G;
        public float B;
        public float A;

        public GUIColorAttribute(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PropertyRangeAttribute : Attribute
    {
        public double Min;
        public double Max;

        public PropertyRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class MultiLinePropertyAttribute : Attribute
    {
        public int Lines;

        public MultiLinePropertyAttribute(int lines)
        {
            Lines = lines;
        }
    }
}
