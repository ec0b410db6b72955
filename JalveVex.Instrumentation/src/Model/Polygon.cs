/*
 * Draws a regular polygon inscribed in the circle given by the inherited Center and Radius and
 * rotated by Angle. GetVertex computes the corner points again on each call. Painting, the
 * bounding box and hit testing all start from GetVertex, so a subclass that overrides it changes
 * all three at once. Changing Sides triggers Recalculate and then Invalidate.
 */
using System;

using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	[System.Drawing.ToolboxBitmapAttribute(typeof(Polygon))]
	[System.ComponentModel.DesignerAttribute(typeof(JalveVex.Instrumentation.Model.Design.PolygonDesigner), typeof(JalveVex.Framework.Model.Design.ElementDesigner))]
	public class Polygon : CircularShape
	{
		#region fields and props

		/// <summary>
		/// Starts at 1. The setter throws for zero and negative values, so GetVertex never divides
		/// by zero.
		/// </summary>
		int sides = 1;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Geometry")]
		[System.ComponentModel.DefaultValueAttribute(1)]
		public int Sides
		{
			get { return sides; }
			set
			{
				if (value <= 0)
					throw new ArgumentException(String.Format("{0} is not valid value for 'Sides'. 'Sides' can not be negative number.", value), "Sides");
				if (sides != value)
				{
					sides = value;
					this.Recalculate();
					this.Invalidate();
				}
			}
		}
		#endregion

		#region  helping functions

		protected virtual Vector[] GetVertex()
		{
			// Vertices are spaced evenly around the circle, and the extra minus half-pi offsets
			// vertex 0 by a quarter turn before Angle (in degrees) is added. For example, Sides =
			// 4 places the vertices at -90, 0, 90 and 180 degrees before rotation.
			double stepAngle = 2 * Math.PI / Sides;
			Vector[] result = new Vector[Sides];
			for (int i = 0; i < Sides; i++)
				result[i] = Vector.FromPolar(Radius, stepAngle * i - Math.PI / 2 + Vector.ToRadians(Angle)) + Center;
			return result;
		}

		#endregion

		public override void OnPaint(PaintArguments args)
		{
			Vector[] vertices = GetVertex();
			args.Stream.FillPolygon(Fill, vertices);
			args.Stream.DrawPolygon(Stroke, vertices);
		}
		/// <summary>
		/// The bounding box and the hit test below use the same vertex list that OnPaint draws, so
		/// what is hit matches what is painted.
		/// </summary>
		public override VectorRectangle GetBoundedBox()
		{
			return GeometryLogic.GetPolygonBox(GetVertex());
		}
		public override bool GetHitTest(Vector point)
		{
			return GeometryLogic.IsIncludePoint(GetVertex(), point);
		}
	}
}
