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
	}

	/// <summary>Inspector header above a field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public partial class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string pHeader)
		{
		}
	}

	/// <summary>Inspector tooltip of a field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public partial class TooltipAttribute : PropertyAttribute
	{
		public TooltipAttribute(string pTooltip)
		{
		}
	}

	/// <summary>Inspector slider range of a number field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed partial class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float pMin, float pMax)
		{
		}
	}

	/// <summary>Inspector spacing above a field.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public partial class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute(float pHeight)
		{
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
	}
}
