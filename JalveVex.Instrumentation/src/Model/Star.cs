/*
 * A star, built as a polygon with twice as many vertices as Sides that alternate between the outer
 * Radius and InternalRadius. Only GetVertex is replaced, so the inherited painting, bounding box
 * and hit test all use the star outline.
 */
using System;

using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	[System.ComponentModel.DesignerAttribute(typeof(JalveVex.Instrumentation.Model.Design.StarDesigner), typeof(JalveVex.Framework.Model.Design.ElementDesigner))]
	[System.Drawing.ToolboxBitmapAttribute(typeof(Star))]
	public class Star : Polygon
	{
		#region fields and props

		/// <summary>
		/// A length, unlike RingSector's fraction. Negative values throw, and the default 0 makes
		/// every inner vertex meet at the center.
		/// </summary>
		double internalRadius = 0;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Geometry")]
		[System.ComponentModel.TypeConverterAttribute(typeof(JalveVex.Framework.Drawing.Design.MeasuredDoubleConverter))]
		[System.ComponentModel.DefaultValueAttribute(0.0)]
		public double InternalRadius
		{
			get { return internalRadius; }
			set
			{
				if (value < 0)
					throw new ArgumentException(String.Format("{0} is not valid value for 'InternalRadius'. 'InternalRadius' should be greater than 0.", value), "InternalRadius");
				if (internalRadius != value)
				{
					internalRadius = value;
					this.Recalculate();
					this.Invalidate();
				}
			}
		}
		#endregion

		protected override Vector[] GetVertex()
		{
			int vertexCount = Sides * 2;

			double stepAngle = 2 * Math.PI / (vertexCount);
			Vector[] result = new Vector[vertexCount];
			// Even indices are tips at Radius and odd indices are inner corners at InternalRadius;
			// for example, Sides 5 gives 10 vertices spaced 36 degrees apart.
			for (int i = 0; i < vertexCount; i++)
				result[i] = Vector.FromPolar(i % 2 == 0 ? Radius : InternalRadius, stepAngle * i - Math.PI / 2 + Vector.ToRadians(Angle)) + Center;
			return result;
		}

	}
}
