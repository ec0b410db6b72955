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
	/// Base class for shapes given by a center, a radius and a rotation angle (degrees)
	/// </summary>
	[Designer(typeof(CircularShapeDesigner), typeof(ElementDesigner))]
	public abstract class CircularShape : Element
	{
		#region Fields

		private Vector center;
		private double radius = 0;
		private double angle = 0;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the center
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
		/// Gets or sets the radius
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
		/// Gets or sets the rotation in degrees
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(0.0)]
		[Category("Geometry")]
		public double Angle
		{
			get
			{
				return angle;
			}
			set
			{
				if (angle != value)
				{
					angle = value;
					Recalculate();
					Invalidate();
				}
			}
		}

		#endregion

		#region Methods

		public override VectorRectangle GetBoundedBox()
		{
			double r = Math.Abs(Radius);
			return new VectorRectangle(Center.X - r, Center.Y - r, 2 * r, 2 * r);
		}

		public override bool GetHitTest(Vector point)
		{
			return (point - Center).Abs() <= Math.Abs(Radius);
		}

		#endregion
	}
}
