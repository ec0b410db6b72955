using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Tick marks of a scale: Divisions intervals, each split into SubDivisions parts
	/// </summary>
	public class Ticks : ScaleElement
	{
		#region Fields

		private double length = 30;
		private double subLength = 15;
		private int subDivisions = 2;
		private SubTicksPosition subTicksPosition = SubTicksPosition.Near;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the length of the main ticks; they run from Distance to Distance + Length
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(30.0)]
		[Category("Geometry")]
		[TypeConverter(typeof(MeasuredDoubleConverter))]
		public double Length
		{
			get
			{
				return length;
			}
			set
			{
				if (length != value)
				{
					length = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the length of the sub ticks
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(15.0)]
		[Category("Geometry")]
		[TypeConverter(typeof(MeasuredDoubleConverter))]
		public double SubLength
		{
			get
			{
				return subLength;
			}
			set
			{
				if (subLength != value)
				{
					subLength = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of parts each interval is split into; 0 or 1 gives no sub ticks
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(2)]
		[Category("Data")]
		public int SubDivisions
		{
			get
			{
				return subDivisions;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentException(String.Format("{0} is not valid value for 'SubDivisions'. 'SubDivisions' can not be negative number.", value), "SubDivisions");
				}
				if (subDivisions != value)
				{
					subDivisions = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets where the sub ticks sit along the main tick: at its Distance end (Near),
		/// in the middle (Center) or at its other end (Far)
		/// </summary>
		[XSerializable]
		[DefaultValue(SubTicksPosition.Near)]
		[Category("Appearance")]
		public SubTicksPosition SubTicksPosition
		{
			get
			{
				return subTicksPosition;
			}
			set
			{
				if (subTicksPosition != value)
				{
					subTicksPosition = value;
					Invalidate();
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the tick lines as pairs of points, with their portions
		/// </summary>
		private Vector[] GetLines(out double[] portions)
		{
			if (Scale == null || Divisions == 0)
			{
				portions = new double[0];
				return new Vector[0];
			}
			int parts = Math.Max(SubDivisions, 1);
			int count = Divisions * parts;
			portions = new double[count + 1];
			Vector[] lines = new Vector[2 * (count + 1)];
			for (int i = 0; i <= count; i++)
			{
				double portion = (double)i / count;
				double start = Distance;
				double tickLength = Length;
				if (i % parts != 0)
				{
					tickLength = SubLength;
					if (SubTicksPosition == SubTicksPosition.Center)
					{
						start += (Length - SubLength) / 2;
					}
					else if (SubTicksPosition == SubTicksPosition.Far)
					{
						start += Length - SubLength;
					}
				}
				portions[i] = portion;
				lines[2 * i] = GetPoint(portion, start);
				lines[2 * i + 1] = GetPoint(portion, start + tickLength);
			}
			return lines;
		}

		/// <summary>
		/// Draws each tick with the element's stroke, or in the colour the scale's colorizer gives
		/// its portion.
		/// </summary>
		public override void OnPaint(PaintArguments args)
		{
			double[] portions;
			Vector[] lines = GetLines(out portions);
			Stroke stroke = Stroke;
			for (int i = 0; i < portions.Length; i++)
			{
				Color color = GetColor(portions[i]);
				Stroke tickStroke = stroke;
				if (!color.IsEmpty)
				{
					tickStroke = new SimpleStroke(LineStyle.Solid, color, stroke != null ? stroke.Width : 1);
				}
				args.Stream.DrawLine(tickStroke, lines[2 * i], lines[2 * i + 1]);
			}
		}

		public override VectorRectangle GetBoundedBox()
		{
			double[] portions;
			Vector[] lines = GetLines(out portions);
			if (lines.Length == 0)
			{
				return VectorRectangle.Empty;
			}
			return GeometryLogic.GetPolygonBox(lines);
		}

		#endregion
	}
}
