/*
 * A scale that is also a slider: the scale itself shifts along its parent's trajectory so that the
 * current Value always sits at trajectory fraction 0. ValueToPoint and PointToValue therefore
 * offset every fraction by ValueToPercent(Value). Dragging reads the pointer in unshifted range
 * units and changes Value by the difference between the previous and the current reading, so the
 * scale moves with the pointer. The ScaleUseLimits, ScaleMinLimit and ScaleMaxLimit properties are
 * stored and only invalidate when they change.
 */
using System;

using JalveVex.Framework;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;

using JalveVex.Instrumentation.Model.Drawing;

namespace JalveVex.Instrumentation.Model
{
	[System.ComponentModel.DesignerAttribute(typeof(JalveVex.Instrumentation.Model.Design.InstrumentationElementDesigner), typeof(JalveVex.Framework.Model.Design.ElementDesigner))]
	[System.Drawing.ToolboxBitmapAttribute(typeof(SlidingScale))]
	[ExcludeDocumentationAttribute()]
	public class SlidingScale : SliderBase, IScale
	{
		Colorizer colorizer;

		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Appearance")]
		[System.ComponentModel.DefaultValueAttribute(null)]
		public Colorizer Colorizer
		{
			get { return colorizer; }
			set
			{
				colorizer = value;
			}
		}

		#region IScale Members

		/// <summary>
		/// GetPosition, the point conversions and the drag handlers all call into this trajectory.
		/// They therefore need the parent to implement ITrajectory.
		/// </summary>
		[System.ComponentModel.BrowsableAttribute(false)]
		public ITrajectory Trajectory
		{
			get
			{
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
					// A range change only invalidates here. The current Value is clamped to the
					// new range only at its next assignment.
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
					this.Invalidate();
				}
			}
		}

		bool scaleUseLimits = false;


		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Appearance")]
		[System.ComponentModel.DefaultValueAttribute(false)]
		public bool ScaleUseLimits
		{
			get { return scaleUseLimits; }
			set
			{
				if (scaleUseLimits != value)
				{
					scaleUseLimits = value;
					this.Invalidate();
				}
			}
		}

		double scaleMinLimit = 0;
		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Appearance")]
		[System.ComponentModel.DefaultValueAttribute(0.0)]
		public double ScaleMinLimit
		{
			get { return scaleMinLimit; }
			set
			{
				if (scaleMinLimit != value)
				{
					scaleMinLimit = value;

					this.Invalidate();
				}
			}
		}

		double scaleMaxLimit = 100;
		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Appearance")]
		[System.ComponentModel.DefaultValueAttribute(100.0)]
		public double ScaleMaxLimit
		{
			get { return scaleMaxLimit; }
			set
			{
				if (scaleMaxLimit != value)
				{
					scaleMaxLimit = value;

					this.Invalidate();
				}
			}
		}
		#endregion

		#region  Slider Implements
		/// <summary>
		/// This is ValueToPercent(Value) - ValueToPercent(Value), which is always fraction 0, so
		/// the slider point stays at the start of the trajectory while the scale moves.
		/// </summary>
		public override Vector GetPosition(double radius)
		{
			return ValueToPoint(Value, radius);
		}

		/// <summary>
		/// The pointer's value from the previous mouse event, in unshifted range units.
		/// </summary>
		double oldValue;

		protected override void OnMouseDown(MouseArguments args)
		{
			if (Scale != null)
			{
				// Because this class implements IScale, Scale returns the element itself, so this
				// branch always runs.
				oldValue = InnerPointToValue(args.GetPosition(this));

				SetDragged(true);
				SetPressed(true);
			}
			base.OnMouseDown(args);
		}

		protected override void OnMouseMove(MouseArguments args)
		{
			if (Dragged)
			{
				// Value moves opposite to the pointer. With range 0..100, a pointer moving from
				// fraction 0.30 to 0.35 adds 30 - 35, so Value drops by 5 and the scale under the
				// pointer appears to follow it. A reading more than half the trajectory away is
				// replaced by oldValue, which makes the change zero.
				Value += oldValue - InnerPointToValue(args.GetPosition(this), oldValue);
				// oldValue is refreshed without the half-trajectory check, so after a rejected
				// jump the next move is measured from the new position.
				oldValue = InnerPointToValue(args.GetPosition(this));
			}
			base.OnMouseMove(args);
		}

		protected override void OnMouseUp(MouseArguments args)
		{
			// Unlike Slider, releasing the mouse applies no final Value update.
			SetDragged(false);
			SetPressed(false);
			base.OnMouseUp(args);
		}
		#endregion

		/// <summary>
		/// The same linear mapping as PercentToValue, applied to an unshifted trajectory fraction.
		/// </summary>
		double InnerPercentToValue(double percent)
		{
			return Minimum + percent * (Maximum - Minimum);
		}

		/// <summary>
		/// Returns oldValue when the new reading is more than half the trajectory away; for
		/// example, a fraction of 0.9 after 0.1 is rejected. Otherwise it returns the value for the
		/// new fraction.
		/// </summary>
		double InnerPointToValue(Vector point, double oldValue)
		{
			double oldPercent = ValueToPercent(oldValue);
			double percent = InnerPointToPercent(point);
			if (Math.Abs(oldPercent - percent) > 0.5)
				return oldValue;
			else
				return InnerPercentToValue(percent);
		}

		double InnerPointToValue(Vector point)
		{
			return InnerPercentToValue(Trajectory.PointToPercent(point));
		}

		double InnerPointToPercent(Vector point)
		{
			return Trajectory.PointToPercent(point);
		}

		#region IScale Members
		public double PercentToValue(double percent)
		{
			return Minimum + percent * (Maximum - Minimum);
		}

		public double ValueToPercent(double value)
		{
			return (value - Minimum) / (Maximum - Minimum);
		}

		/// <summary>
		/// Shifted by the current value: with range 0..100 and Value 40, the value 50 maps to
		/// fraction 0.1 and the value 40 maps to fraction 0.
		/// </summary>
		public Vector ValueToPoint(double value, double radius)
		{
			return Trajectory.PercentToPoint(ValueToPercent(value) - ValueToPercent(Value), radius);
		}

		/// <summary>
		/// Inverse of ValueToPoint: with Value 40, a point at fraction 0.1 gives
		/// PercentToValue(0.5), which is 50.
		/// </summary>
		public double PointToValue(Vector point)
		{
			return PercentToValue(Trajectory.PointToPercent(point) + ValueToPercent(Value));
		}
		#endregion
	}
}
