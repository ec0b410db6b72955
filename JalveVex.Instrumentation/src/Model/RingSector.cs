/*
 * Draws a sector of an elliptical ring. The outer arc follows the element bounds from StartAngle
 * to StartAngle + SweepAngle, and the inner arc is the same ellipse scaled about its center by the
 * InternalRadius fraction. DrawContent builds one closed GraphicsPath from the outer arc, one
 * radial edge, the reversed inner arc and the other radial edge, then fills and strokes it. Hit
 * testing accepts a point only when the base arc test accepts it and it lies outside a slightly
 * widened inner ellipse.
 */
using System;
using System.Drawing.Drawing2D;

using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	[System.Drawing.ToolboxBitmapAttribute(typeof(RingSector))]
	[System.ComponentModel.DesignerAttribute(typeof(JalveVex.Instrumentation.Model.Design.RingSectorDesigner), typeof(JalveVex.Framework.Model.Design.ElementDesigner))]
	public class RingSector : ArcBase
	{
		#region  fields and props

		/// <summary>
		/// A fraction of the outer size, not a length. The setter clamps it to 0..1, so 1.5 becomes
		/// 1 and -0.2 becomes 0.
		/// </summary>
		double internalRadius = 0.5;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Geometry")]
		[System.ComponentModel.DefaultValueAttribute(0.5)]
		public double InternalRadius
		{
			get { return internalRadius; }
			set
			{
				value = value > 1 ? 1 : value < 0 ? 0 : value;

				if (internalRadius != value)
				{
					internalRadius = value;
					this.Recalculate();
					this.Invalidate();
				}
			}
		}
		#endregion

		protected override void DrawContent(PaintArguments args)
		{
			double startRad = Vector.ToRadians(StartAngle);
			double endRad = Vector.ToRadians(StartAngle + SweepAngle);

			// The radius of the bounding ellipse along each edge angle, used to place the outer
			// ends of the two radial edges.
			double startEllipseRadius = GeometryLogic.GetEllipseRadius(Bounds, startRad);
			double endEllipseRadius = GeometryLogic.GetEllipseRadius(Bounds, endRad);

			Vector pointStart = Vector.FromPolar(startEllipseRadius, startRad);
			Vector point1 = pointStart + Bounds.Center;
			Vector pointEnd = Vector.FromPolar(endEllipseRadius, endRad);
			Vector point2 = pointEnd + Bounds.Center;

			// The inner corners lie on the same rays, scaled by InternalRadius; for example, 0.5
			// puts them halfway between the center and the outer corners.
			Vector point3 = Bounds.Center + Vector.FromPolar(startEllipseRadius * InternalRadius, startRad);
			Vector point4 = Bounds.Center + Vector.FromPolar(endEllipseRadius * InternalRadius, endRad);

			GraphicsPath path = new GraphicsPath();
			VectorRectangle rect;

			rect = new VectorRectangle(Bounds.Location, Size);

			VectorRectangle pr = rect.GetPositiveRectangle();
			path.AddArc(pr, (float)StartAngle, (float)SweepAngle);

			path.AddLine(point2, point4);

			rect = new VectorRectangle(Bounds.Center - Size / 2 * InternalRadius, Size * InternalRadius);
			VectorRectangle pr1 = rect.GetPositiveRectangle();
			// A zero-width or zero-height inner rectangle, as with InternalRadius = 0, gets no
			// inner arc, and both radial lines then meet at the center. Otherwise the inner arc
			// runs backward from the end angle to the start angle, so the path continues from
			// point4 around to point3.
			if (pr1.Size.Width != 0)
				if (pr1.Size.Height != 0)
					path.AddArc(pr1, (float)StartAngle + (float)SweepAngle, -(float)SweepAngle);

			// Closes the outline back to the start of the outer arc.
			path.AddLine(point3, point1);
			args.Stream.FillPath(Fill, path);
			args.Stream.DrawGraphicsPath(Stroke, path);
			// The path is created on every paint, so it is disposed here after drawing.
			path.Dispose();
		}
		public override bool GetHitTest(Vector point)
		{
			// Widens the inner ellipse before the InternalRadius scaling, by 5 units or by half
			// the stroke width plus one, whichever is larger.
			double deltaRadius = 5;
			if (Stroke != null)
				deltaRadius = Math.Max(deltaRadius, (Stroke.Width / 2) + 1);
			double width = (Size.Width / 2 + deltaRadius) * InternalRadius;
			double height = (Size.Height / 2 + deltaRadius) * InternalRadius;

			// The point is rotated by -Angle about the center and then shifted so the center is
			// the origin, which allows the axis-aligned test x²/w² + y²/h². A weight of 1 or less
			// means the point is inside the inner hole, and such points are rejected.
			Vector point1 = GeometryLogic.RotateVector(point, Bounds.Center, Vector.ToRadians(-Angle)) - Bounds.Center;
			double weigth = ((point1.X * point1.X) / (width * width) + (point1.Y * point1.Y) / (height * height));

			return base.GetHitTest(point) && !(weigth <= 1);
		}
	}
}
