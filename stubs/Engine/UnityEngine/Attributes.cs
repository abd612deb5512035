// Stands in for the Unity engine: the inspector and script attributes (markers; RequireComponent is honoured by AddComponent).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : System.Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : System.Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
