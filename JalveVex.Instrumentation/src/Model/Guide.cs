using System.ComponentModel;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Straight trajectory from StartPoint to EndPoint for the scales inside it
	/// </summary>
	[Designer(typeof(GuideDesigner), typeof(ElementDesigner))]
	public class Guide : Composite, ITrajectory
	{
		#region Fields

		private Vector startPoint;
		private Vector endPoint;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the point at portion 0
		/// </summary>
		[XSerializable]
		[Calculable]
		[Category("Geometry")]
		[ControlPoint(PointMode.MovePoint, true)]
		public Vector StartPoint
		{
			get
			{
				return startPoint;
			}
			set
			{
				if (startPoint != value)
				{
					startPoint = value;
					Recalculate();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the point at portion 1
		/// </summary>
		[XSerializable]
		[Calculable]
		[Category("Geometry")]
		[ControlPoint(PointMode.MovePoint, true)]
		public Vector EndPoint
		{
			get
			{
				return endPoint;
			}
			set
			{
				if (endPoint != value)
				{
					endPoint = value;
					Recalculate();
					Invalidate();
				}
			}
		}

		#endregion

		#region ITrajectory Members

		/// <summary>
		/// The point at the portion of the line, moved by radius across it. A positive radius goes
		/// to the left of the direction in y-up terms, which is below a left-to-right guide on
		/// screen.
		/// </summary>
		public Vector PercentToPoint(double portion, double radius)
		{
			Vector direction = EndPoint - StartPoint;
			Vector point = StartPoint + direction * portion;
			double length = direction.Length;
			if (length == 0)
			{
				return point;
			}
			return point + new Vector(-direction.Y, direction.X) * (radius / length);
		}

		/// <summary>
		/// The portion of the projection of the point on the line; outside 0..1 beyond the ends.
		/// </summary>
		public double PointToPercent(Vector point)
		{
			Vector direction = EndPoint - StartPoint;
			double square = direction.X * direction.X + direction.Y * direction.Y;
			if (square == 0)
			{
				return 0;
			}
			Vector offset = point - StartPoint;
			return (offset.X * direction.X + offset.Y * direction.Y) / square;
		}

		#endregion

		public override VectorRectangle GetBoundedBox()
		{
			return Union(base.GetBoundedBox(), GeometryLogic.GetPolygonBox(new Vector[] { StartPoint, EndPoint }));
		}
	}
}
