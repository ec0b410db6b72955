using System;

namespace JalveVex.Instrumentation.Model.Design
{
	/// <summary>
	/// Marks a Vector property of an element (or of its designer) as a point that can be dragged in the designer.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ControlPointAttribute : Attribute
	{
		PointMode mode;
		bool isElementProperty;
		string[] dependsOn = new string[0];

		public ControlPointAttribute(PointMode mode, bool isElementProperty)
		{
			this.mode = mode;
			this.isElementProperty = isElementProperty;
		}

		public PointMode Mode
		{
			get { return mode; }
		}

		/// <summary>
		/// True when the property belongs to the element, false when it belongs to the designer.
		/// </summary>
		public bool IsElementProperty
		{
			get { return isElementProperty; }
		}

		/// <summary>
		/// Properties whose expressions also bind this point.
		/// </summary>
		public string[] DependsOn
		{
			get { return dependsOn; }
			set { dependsOn = value; }
		}
	}
}
