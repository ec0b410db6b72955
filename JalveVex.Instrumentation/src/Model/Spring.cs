/*
 * Draws a zigzag spring between the line's StartPoint and EndPoint. CalculatePoints builds the
 * polyline from the two end points plus one apex per coil. Each apex sits in the middle of its
 * coil's slice of the line and is pushed sideways by Amplitude, on alternating sides. Painting
 * draws that polyline, and hit testing checks each of its segments.
 */
using System;

using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	[System.ComponentModel.DesignerAttribute(typeof(JalveVex.Instrumentation.Model.Design.SpringDesigner), typeof(JalveVex.Framework.Model.Design.ElementDesigner))]
	[System.Drawing.ToolboxBitmapAttribute(typeof(Spring))]
	public class Spring : LineElement
	{
		#region  fields and props

		/// <summary>
		/// The sideways distance of each apex from the straight line. Changing it only invalidates.
		/// </summary>
		double amplitude = 100;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Geometry")]
		[System.ComponentModel.TypeConverterAttribute(typeof(JalveVex.Framework.Drawing.Design.MeasuredDoubleConverter))]
		[System.ComponentModel.DefaultValueAttribute(100.0)]
		public double Amplitude
		{
			get { return amplitude; }
			set
			{
				if (amplitude != value)
				{
					amplitude = value;
					this.Invalidate();
				}
			}
		}

		int coilsCount = 10;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Geometry")]
		[System.ComponentModel.DefaultValueAttribute(10)]
		public int CoilsCount
		{
			get { return coilsCount; }
			set
			{
				// A negative count is taken as positive and zero is ignored, so CalculatePoints
				// never divides by zero.
				value = Math.Abs(value);
				if (coilsCount != value && value != 0)
				{
					coilsCount = value;
					this.Invalidate();
				}
			}
		}
		#endregion

		#region  Helping Functions

		private Vector[] CalculatePoints()
		{
			// One slot for each coil apex plus the two end points.
			Vector[] points = new Vector[CoilsCount + 2];
			points[0] = StartPoint;

			Vector lenVector = EndPoint - StartPoint;
			Vector eVector = lenVector.GetPerpendicular();
			eVector.Length = Amplitude;

			lenVector.Length = lenVector.Length / CoilsCount;

			int k = 1;
			for (int i = 1; i <= CoilsCount; i++)
			{
				points[i] = StartPoint + lenVector * (i - 0.5) + eVector * k;
				// k alternates between +1 and -1, so consecutive apexes go to opposite sides of
				// the line.
				k *= -1;
			}
			points[points.Length - 1] = EndPoint;
			return points;
		}
		#endregion

		#region ElementBase Implementation

		public override void OnPaint(PaintArguments args)
		{
			args.Stream.DrawLine(Stroke, CalculatePoints());
		}

		public override bool GetHitTest(Vector point)
		{
			Vector[] points = CalculatePoints();
			bool res = false;
			// Each consecutive pair of points is tested as a segment, and any hit makes the result
			// true.
			for (int i = 0; i < points.Length - 1; i++)
				res |= IsIncludePoint(point, points[i], points[i + 1]);
			return res;
		}
		#endregion
	}
}
