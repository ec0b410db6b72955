using System;
using System.ComponentModel;
using System.Drawing;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;
using JalveVex.Instrumentation.Model.Drawing;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Base class for the parts of a scale (ticks, labels) drawn along the trajectory of the
	/// parent scale, Distance away from it
	/// </summary>
	[Designer(typeof(ScaleElementDesigner), typeof(ElementDesigner))]
	public abstract class ScaleElement : Element
	{
		#region Fields

		private double distance = 0;
		private int divisions = 10;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the distance from the scale line (the radius on the trajectory)
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(0.0)]
		[Category("Geometry")]
		[TypeConverter(typeof(MeasuredDoubleConverter))]
		public double Distance
		{
			get
			{
				return distance;
			}
			set
			{
				if (distance != value)
				{
					distance = value;
					Recalculate();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of intervals between main ticks or labels
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(10)]
		[Category("Data")]
		public int Divisions
		{
			get
			{
				return divisions;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentException(String.Format("{0} is not valid value for 'Divisions'. 'Divisions' can not be negative number.", value), "Divisions");
				}
				if (divisions != value)
				{
					divisions = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the parent scale, or null when there is none or it lies on no trajectory (a scale
		/// maps values to points only through the trajectory of its own parent)
		/// </summary>
		protected IScale Scale
		{
			get
			{
				return Parent != null && Parent.Parent is ITrajectory ? Parent as IScale : null;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the point of the scale at the portion (0..1 of the range) and the radius
		/// </summary>
		protected Vector GetPoint(double portion, double radius)
		{
			return Scale.ValueToPoint(Scale.PercentToValue(portion), radius);
		}

		/// <summary>
		/// Returns the direction of the scale at the portion, in degrees
		/// </summary>
		protected double GetAngle(double portion)
		{
			return Vector.ToDegrees((GetPoint(portion + 0.001, Distance) - GetPoint(portion - 0.001, Distance)).Rotation);
		}

		/// <summary>
		/// Returns the colour the scale's colorizer gives the portion, or Color.Empty for none
		/// </summary>
		protected Color GetColor(double portion)
		{
			Colorizer colorizer = Scale.Colorizer;
			return colorizer != null ? colorizer.GetColor(portion) : Color.Empty;
		}

		#endregion
	}
}
