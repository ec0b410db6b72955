using System;
using System.ComponentModel;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Base class for elements drawn between a start point and an end point
	/// </summary>
	[Designer(typeof(LineElementDesigner), typeof(ElementDesigner))]
	public abstract class LineElement : Element
	{
		#region Fields

		private Vector startPoint;
		private Vector endPoint;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the start point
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
		/// Gets or sets the end point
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

		#region Methods

		/// <summary>
		/// Determines whether the point lies on the segment, within half the stroke width plus 1
		/// and at least 5 units
		/// </summary>
		protected bool IsIncludePoint(Vector point, Vector lineStart, Vector lineEnd)
		{
			double tolerance = 5;
			if (Stroke != null)
			{
				tolerance = Math.Max(tolerance, Stroke.Width / 2 + 1);
			}
			Vector line = lineEnd - lineStart;
			Vector offset = point - lineStart;
			double square = line.X * line.X + line.Y * line.Y;
			// The nearest point of the segment: its portion along the line, kept within 0..1.
			double portion = square == 0 ? 0 : Math.Max(0, Math.Min(1, (offset.X * line.X + offset.Y * line.Y) / square));
			return (offset - line * portion).Length <= tolerance;
		}

		public override bool GetHitTest(Vector point)
		{
			return IsIncludePoint(point, StartPoint, EndPoint);
		}

		public override VectorRectangle GetBoundedBox()
		{
			return GeometryLogic.GetPolygonBox(new Vector[] { StartPoint, EndPoint });
		}

		#endregion
	}
}
