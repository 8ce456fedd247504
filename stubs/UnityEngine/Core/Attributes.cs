// Stand-in for UnityEngine's script attributes (inspector and editor metadata; RequireComponent and DisallowMultipleComponent act on AddComponent).
using System;

namespace UnityEngine
{
	/// <summary>Serializes a non-public field (Instantiate copies it, JsonUtility writes it).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed partial class SerializeField : Attribute
	{
	}

	/// <summary>Hides a field in the inspector (metadata only).</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed partial class HideInInspector : Attribute
	{
	}

	/// <summary>Base of inspector drawing attributes.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract partial class PropertyAttribute : Attribute
	{
		public int order { get; set; }
	}

	/// <summary>Inspector header above a field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public partial class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string pHeader)
		{
			header = pHeader;
		}
	}

	/// <summary>Inspector tooltip of a field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public partial class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string pTooltip)
		{
			tooltip = pTooltip;
		}
	}

	/// <summary>Inspector slider range of a number field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed partial class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float pMin, float pMax)
		{
			min = pMin;
			max = pMax;
		}
	}

	/// <summary>Inspector spacing above a field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public partial class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;

		public SpaceAttribute()
		{
			height = 8f;
		}

		public SpaceAttribute(float pHeight)
		{
			height = pHeight;
		}
	}

	/// <summary>Multi-line text box for a string field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public partial class TextAreaAttribute : PropertyAttribute
	{
		public readonly int minLines;
		public readonly int maxLines;

		public TextAreaAttribute()
		{
			minLines = 3;
			maxLines = 3;
		}

		public TextAreaAttribute(int pMinLines, int pMaxLines)
		{
			minLines = pMinLines;
			maxLines = pMaxLines;
		}
	}

	/// <summary>Multi-line string field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed partial class MultilineAttribute : PropertyAttribute
	{
		public readonly int lines;

		public MultilineAttribute()
		{
			lines = 3;
		}

		public MultilineAttribute(int pLines)
		{
			lines = pLines;
		}
	}

	/// <summary>Components that AddComponent adds first when missing.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed partial class RequireComponent : Attribute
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

	/// <summary>AddComponent refuses a second component of this type on one GameObject.</summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed partial class DisallowMultipleComponent : Attribute
	{
	}

	/// <summary>Editor "Create" menu entry for a ScriptableObject type (metadata only).</summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed partial class CreateAssetMenuAttribute : Attribute
	{
		public string menuName { get; set; }
		public string fileName { get; set; }
		public int order { get; set; }
	}

	/// <summary>Runs the script in edit mode in the editor (metadata only).</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>Editor component menu placement (metadata only).</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed partial class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string pMenuName)
		{
			componentMenu = pMenuName;
		}

		public AddComponentMenu(string pMenuName, int pOrder)
		{
			componentMenu = pMenuName;
			componentOrder = pOrder;
		}

		public string componentMenu { get; private set; }
		public int componentOrder { get; private set; }
	}

	/// <summary>Inspector context menu command (metadata only).</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed partial class ContextMenu : Attribute
	{
		public readonly string menuItem;

		public ContextMenu(string pItemName)
		{
			menuItem = pItemName;
		}
	}
}
