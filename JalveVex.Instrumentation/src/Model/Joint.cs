using System;
using System.ComponentModel;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Circular trajectory around Center, from StartAngle over TotalAngle (degrees), for the
	/// scales inside it
	/// </summary>
	[Designer(typeof(JointDesigner), typeof(ElementDesigner))]
	public class Joint : Composite, ITrajectory
	{
		#region Fields

		private Vector center;
		private double radius = 0;
		private double startAngle = 135;
		private double totalAngle = 270;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the center of the arc
		/// </summary>
		[XSerializable]
		[Calculable]
		[Category("Geometry")]
		[ControlPoint(PointMode.Move, true)]
		public Vector Center
		{
			get
			{
				return center;
			}
			set
			{
				if (center != value)
				{
					center = value;
					Recalculate();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius the arc is shown with
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(0.0)]
		[Category("Geometry")]
		[TypeConverter(typeof(MeasuredDoubleConverter))]
		public double Radius
		{
			get
			{
				return radius;
			}
			set
			{
				if (radius != value)
				{
					radius = value;
					Recalculate();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the angle of portion 0, in degrees
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(135.0)]
		[Category("Geometry")]
		public double StartAngle
		{
			get
			{
				return startAngle;
			}
			set
			{
				if (startAngle != value)
				{
					startAngle = value;
					Recalculate();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the sweep from portion 0 to portion 1, in degrees; negative runs backwards
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(270.0)]
		[Category("Geometry")]
		public double TotalAngle
		{
			get
			{
				return totalAngle;
			}
			set
			{
				if (totalAngle != value)
				{
					totalAngle = value;
					Recalculate();
					Invalidate();
				}
			}
		}

		#endregion

		#region ITrajectory Members

		/// <summary>
		/// The point at the portion's angle, radius away from the center.
		/// </summary>
		public Vector PercentToPoint(double portion, double radius)
		{
			return Center + Vector.FromPolar(radius, Vector.ToRadians(StartAngle + portion * TotalAngle));
		}

		/// <summary>
		/// The portion of the point's angle. Outside the arc the nearer end decides whether it is
		/// above 1 or below 0.
		/// </summary>
		public double PointToPercent(Vector point)
		{
			if (TotalAngle == 0)
			{
				return 0;
			}
			double relative = ((Vector.ToDegrees((point - Center).Rotation) - StartAngle) % 360 + 360) % 360;
			if (TotalAngle < 0 && relative > 0)
			{
				relative -= 360;
			}
			double portion = relative / TotalAngle;
			if (portion > 1)
			{
				double before = (relative - 360 * Math.Sign(TotalAngle)) / TotalAngle;
				if (-before < portion - 1)
				{
					portion = before;
				}
			}
			return portion;
		}

		#endregion

		public override VectorRectangle GetBoundedBox()
		{
			double r = Math.Abs(Radius);
			return Union(base.GetBoundedBox(), new VectorRectangle(Center.X - r, Center.Y - r, 2 * r, 2 * r));
		}
	}
}
