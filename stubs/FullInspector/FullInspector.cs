// Stand-in for the FullInspector editor plug-in: its behaviour base class and the inspector
// attributes the game's scripts carry. They only shape the editor's inspector, so they do nothing here.
using System;
using UnityEngine;

namespace FullInspector
{
	public class BaseBehavior : MonoBehaviour { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorShowIfAttribute : Attribute
	{
		public InspectorShowIfAttribute(string conditionalMemberName) { }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorHideIfAttribute : Attribute
	{
		public InspectorHideIfAttribute(string conditionalMemberName) { }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorRangeAttribute : Attribute
	{
		public InspectorRangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class InspectorDisabledAttribute : Attribute { }
}
