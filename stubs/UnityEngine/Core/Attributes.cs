// Engine stand-in: inspector and runtime attributes.
using System;

namespace UnityEngine
{
	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeLoadType loadType { get; private set; }
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class ImageEffectAllowedInSceneView : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}

	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	public class PropertyAttribute : Attribute { }

	public class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}

namespace UnityEngine.Serialization
{
	public class FormerlySerializedAsAttribute : Attribute
	{
		/// <summary>
		/// The old name is dropped here, while Unity keeps it in the attribute's oldName property.
		/// </summary>
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}
