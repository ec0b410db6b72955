/*
 * A composite element that maps data values onto its parent's trajectory. Minimum and Maximum
 * define a linear range, and ValueToPercent and PercentToValue convert between a value and a
 * fraction of that range. ValueToPoint and PointToValue pass that fraction to the parent
 * ITrajectory to get a position, or read a fraction back from a position. Without an ITrajectory
 * parent these conversions return Vector.Empty or NaN. Expressions can read Minimum and Maximum by
 * name through GetObject.
 */
using System;

using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;

using JalveVex.Instrumentation.Model.Drawing;

namespace JalveVex.Instrumentation.Model
{
	[System.Drawing.ToolboxBitmapAttribute(typeof(Scale))]
	public class Scale : Composite, IScale
	{
		#region Appearance

		Colorizer colorizer;

		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Appearance")]
		[System.ComponentModel.DefaultValueAttribute(null)]
		public Colorizer Colorizer
		{
			get { return colorizer; }
			set
			{
				if (colorizer != value)
				{
					colorizer = value;
					Invalidate();
				}
			}
		}
		#endregion

		#region IScale Members

		[System.ComponentModel.BrowsableAttribute(false)]
		public ITrajectory Trajectory
		{
			get
			{
				// The trajectory is looked up on every call, so reparenting the scale takes effect
				// at once.
				if (this.Parent is ITrajectory)
					return this.Parent as ITrajectory;
				return null;
			}
		}

		double minimum = 0;
		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValueAttribute(0.0)]
		public double Minimum
		{
			get { return minimum; }
			set
			{
				if (minimum != value)
				{
					minimum = value;
					this.Recalculate();
					this.Invalidate();
				}
			}
		}

		double maximum = 100;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValueAttribute(100.0)]
		public double Maximum
		{
			get { return maximum; }
			set
			{
				if (maximum != value)
				{
					maximum = value;
					this.Recalculate();
					this.Invalidate();
				}
			}
		}

		public double PercentToValue(double percent)
		{
			// Linear mapping: with Minimum 0 and Maximum 100, percent 0.25 gives 25.
			return Minimum + percent * (Maximum - Minimum);
		}

		public double ValueToPercent(double value)
		{
			// Inverse of PercentToValue. If Minimum equals Maximum the divisor is zero, and double
			// arithmetic gives infinity or NaN.
			return (value - Minimum) / (Maximum - Minimum);
		}

		/// <summary>
		/// Logarithmic mapping over log10 of the range; for example, Minimum 1 and Maximum 1000 map
		/// the value 10 to 1/3. Math.Log10 returns NaN for negative input and negative infinity for
		/// zero, so the bounds and the value must be positive.
		/// </summary>
		double LogValueToPercent(double value)
		{
			double min = Math.Log10(Minimum);
			double max = Math.Log10(Maximum);
			double log = Math.Log10(value);

			return (log - min) / (max - min);
		}

		/// <summary>
		/// Inverse of LogValueToPercent; for example, percent 0.5 over the range 1..100 gives 10.
		/// </summary>
		double PercentToLogValue(double percent)
		{
			double min = Math.Log10(Minimum);
			double max = Math.Log10(Maximum);

			double log = percent * (max - min) + min;
			return Math.Pow(10, log);
		}

		public Vector ValueToPoint(double value, double radius)
		{
			if (Trajectory != null)
				return Trajectory.PercentToPoint(ValueToPercent(value), radius);
			return Vector.Empty;
		}

		public double PointToValue(Vector point)
		{
			if (Trajectory != null)
				return PercentToValue(Trajectory.PointToPercent(point));
			return Double.NaN;
		}
		#endregion

		#region IFunction Members
		public override object GetObject(string name)
		{
			// Names are compared after lowering, so the match ignores case, and any other name
			// falls through to the base class.
			if (name.ToLower() == "maximum")
				return Maximum;
			if (name.ToLower() == "minimum")
				return Minimum;
			return base.GetObject(name);
		}

		#endregion
	}
}
