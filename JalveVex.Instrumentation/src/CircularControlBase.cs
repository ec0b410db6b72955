using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using JalveVex.Instrumentation.Mathematics;

namespace JalveVex.Instrumentation
{
	/// <summary>
	/// Base class of round gauge and round progress bar.
	/// </summary>
	public abstract class CircularControlBase : ValuePresenter
	{
		#region Properties
		/// <summary>
		/// Gets or sets the total angle.
		/// </summary>
		public int TotalAngle
		{
			get {return totalAngle;}
			set 
			{
				// Zero becomes 1 because the total angle is a divisor in ToValue and AngleToValue.
				// Whole multiples of 360 stay 360, a full circle; everything else is wrapped into
				// 1..359, so -90 becomes 270.
				if(value == 0)
					value = 1;
				else
					if(value % 360 == 0)
						value = 360;
					else
						value = (value % 360 + 360) % 360;

				if (totalAngle != value)
				{
					totalAngle = value;
					InvalidateStatic();	
				}
				
			}
		}
		
		/// <summary>
		/// Gets or sets the start angle.
		/// </summary>
		[Browsable(true)]
		public int StartAngle
		{
			get {return startAngle;}
			set 
			{
				// Wrapped into 0..359 even for negative input: -45 becomes 315.
				value = (value % 360 + 360) % 360;
				if (startAngle != value)
				{
					startAngle = value;
					InvalidateStatic();	
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the end angle.
		/// </summary>
		public int EndAngle
		{
			// Returns the end wrapped into 0..359; with the defaults of 315 and 270 this is 225.
			get {return (startAngle + totalAngle) % 360;}
			set 
			{
				// The set compares against the unwrapped sum, so a wrapped value that is already
				// current still changes TotalAngle. The span is always taken going forward from
				// StartAngle, adding 360 when the end lies before the start.
				if(startAngle + totalAngle != value)
				{
					if (value < startAngle)
						TotalAngle = value - startAngle + 360;
					else
						TotalAngle = value - startAngle;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether to reverse the scale.
		/// </summary>
		public bool ReverseScale
		{
			get {return reverseScale;}
			set 
			{
				if (value != reverseScale)
				{
					reverseScale = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets or sets the center of scale relative towards geometric center.
		/// </summary>
		public System.Drawing.Size Center
		{
			get {	return center;}
			set 
			{
				if (center != value)
				{
					center = value;
					InvalidateStatic();
				}
			}
		}

		/// <summary>
		/// Gets the center of scale.
		/// </summary>
		protected Vector CenterPoint
		{
			get
			{
				// The centre of the control moved by the Center offset.
				return new Vector(Width / 2, Height / 2) + new Vector(Center);
			}
		}

		/// <summary>
		/// Gets or sets the current angle of circlular contro.
		/// </summary>
		public int CurrentAngle
		{
			// Not wrapped to 0..359; with start 315 and a total of 270 it can reach 585.
			get {return StartAngle + Round(ValueToPercent(Value) * TotalAngle);}
			set {Value = AngleToValue(value);}
		}
		#endregion Properties
		
		#region Value - Angle caculation
		/// <summary>
		/// Calculates the value corresponding the given angle.
		/// </summary>
		/// <param name="angle">Angle to calculate from.</param>
		/// <returns>The value.</returns>
		protected decimal AngleToValue(decimal angle)
		{
			// Angles more than half of the gap before the start are treated as lying one turn
			// later, so a point just past the end is not read as far before the start.
			if (angle < StartAngle - (360 - TotalAngle) / 2)
				angle += 360;
			return Minimum + (Maximum - Minimum) * ((angle - StartAngle) / TotalAngle);
		}

		/// <summary>
		/// Calculates the angle from percent (0 - 1) value.
		/// </summary>
		/// <param name="value">Value to caclulte the angle from.</param>
		/// <returns>The angle.</returns>
		protected decimal PercentToAngle(decimal value)
		{
			return StartAngle + value * TotalAngle;
		}
		
		/// <summary>
		/// Calculates the angle from value.
		/// </summary>
		/// <param name="value">Value to caclulte the angle from.</param>
		/// <returns>The angle.</returns>
		protected decimal ValueToAngle(decimal value)
		{
			return PercentToAngle(ValueToPercent(value));
		}
		#endregion Value - Angle caculation

		#region Point - Value caculation
		/// <summary>
		/// Gets the point on scale for given valaue.
		/// </summary>
		/// <param name="value">Calculate from this value.</param>
		/// <returns></returns>
		protected override Vector ToPoint(decimal value)
		{
			// Uses a fixed radius of 10.
			return ToPoint(value, 10);
		}

		/// <summary>
		/// Gets the point on scale for given valaue.
		/// </summary>
		/// <param name="value">Calculate from this value.</param>
		/// <param name="radius">Radius from center.</param>
		/// <returns></returns>
		protected Vector ToPoint(decimal value, decimal radius)
		{
			decimal angle;
			if(reverseScale)
				angle = StartAngle + TotalAngle * (1 - ValueToPercent(value));
			else
				angle = StartAngle + TotalAngle * ValueToPercent(value);
			
			// Angles are in degrees, counter-clockwise from the positive X axis. Y is flipped
			// because screen Y grows downward.
			Vector res = Vector.FromPolar(radius, angle * (decimal)(System.Math.PI / 180));
			res.X += CenterPoint.X;
			res.Y = CenterPoint.Y - res.Y;
			return res; 
		}

		/// <summary>
		/// Gets the value corresponding to the given point on scale.
		/// </summary>
		/// <param name="v">Point to caclulate from.</param>
		/// <returns>The value.</returns>
		protected override decimal ToValue(Vector v)
		{
			decimal dx = v.X - CenterPoint.X;
			decimal dy = v.Y - CenterPoint.Y;
			
			decimal angle;
			if (dx == 0)
				angle = (dy < 0) ? 90 : -90;
			else
			{
				// Atan covers only -90..90, so the sign of dx and dy picks the quadrant; -dy
				// undoes the downward screen Y.
				decimal t = (decimal)(Math.Atan((double)(-dy / dx)) * 180.0 / Math.PI);
				if (dx > 0)
					angle = t;
				else if (dy > 0)
					angle = t - 180;
				else
					angle = t + 180;
			}
				angle = (angle + 360) % 360;

			// The angle is measured forward from the start across 0°, so start 315 and a pointer
			// at 45 gives 90.
			decimal totalAcross = (angle - startAngle + 360) % 360; 
			decimal percent = totalAcross / totalAngle;
			if(reverseScale)
				percent = 1 - percent;
			// The point lies in the gap outside the arc, or exactly on one end. The result snaps
			// to Minimum or Maximum by which side of the centre-to-midpoint line it falls on,
			// compared with the side where Minimum lies.
			if(percent <= 0 || percent >= 1)
			{
				Vector t = ToPoint((Maximum + Minimum) / 2);
				bool above;
				if(t.X != CenterPoint.X)
				{ 
					decimal k = (t.Y - CenterPoint.Y) / (t.X - CenterPoint.X);
					above = ((v.X - CenterPoint.X) * k + CenterPoint.Y < v.Y);
					t = ToPoint(Minimum);
					bool minimumAbove = ((t.X - CenterPoint.X) * k + CenterPoint.Y < t.Y);
					if((above && minimumAbove) || ((!above) && !minimumAbove))
						return Minimum;
					else return Maximum;
				}
				else
				{
					// When the midpoint is straight above or below the centre the slope is
					// undefined, so the side is decided from X, StartAngle and ReverseScale instead.
					above = (v.X < CenterPoint.X);
					bool left = (StartAngle > 90 && StartAngle < 270) != reverseScale;
					if((above && left) || ((!above) && !left))
						return Minimum;
					else return Maximum;
				}
				
			}
				
			return PercentToValue(percent);
		}
		#endregion Point - Value caculation

		/// <summary>
		/// Holds total angle.
		/// </summary>
		private int totalAngle = 270;

		/// <summary>
		/// Holds start angle.
		/// </summary>
		private int startAngle = 315;

		/// <summary>
		/// Whether to reverse the scale.
		/// </summary>
		private bool reverseScale = true;

		/// <summary>
		/// Center of the gauge.
		/// </summary>
		private System.Drawing.Size center = new System.Drawing.Size(0, 0);

		/// <summary>
		/// Constructor.
		/// </summary>
		protected CircularControlBase() : base()
		{
		}
	}
}
