using System;
using System.ComponentModel;
using System.Drawing;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Radial notches spread evenly on a circle, like the grip of a knob
	/// </summary>
	[Designer(typeof(CircularNotchesDesigner), typeof(ElementDesigner))]
	public class CircularNotches : CircularShape
	{
		#region Fields

		private double length = 20;
		private int count = 12;
		private NotchesStyle notchesStyle = NotchesStyle.Raised;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the length of a notch, measured inwards from the radius
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(20.0)]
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
					Recalculate();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of notches
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(12)]
		[Category("Geometry")]
		public int Count
		{
			get
			{
				return count;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentException(String.Format("{0} is not valid value for 'Count'. 'Count' can not be negative number.", value), "Count");
				}
				if (count != value)
				{
					count = value;
					Recalculate();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets how the notches look: raised, lowered or flat
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(NotchesStyle.Raised)]
		[Category("Appearance")]
		public NotchesStyle NotchesStyle
		{
			get
			{
				return notchesStyle;
			}
			set
			{
				if (notchesStyle != value)
				{
					notchesStyle = value;
					Invalidate();
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Notch 0 points up, turned by Angle, like the first vertex of a polygon. Flat notches are
		/// one line of the element's stroke; raised and lowered ones are a light and a dark line
		/// side by side.
		/// </summary>
		public override void OnPaint(PaintArguments args)
		{
			if (Count == 0)
			{
				return;
			}
			double width = Unit.Convert(1, Unit.Pixel, Unit.InternalUnit);
			Stroke light = new SimpleStroke(LineStyle.Solid, SystemColors.ControlLightLight, width);
			Stroke dark = new SimpleStroke(LineStyle.Solid, SystemColors.ControlDark, width);
			if (NotchesStyle == NotchesStyle.Lowered)
			{
				Stroke temp = light;
				light = dark;
				dark = temp;
			}
			double step = 2 * Math.PI / Count;
			for (int i = 0; i < Count; i++)
			{
				double angle = step * i - Math.PI / 2 + Vector.ToRadians(Angle);
				Vector outer = Center + Vector.FromPolar(Radius, angle);
				Vector inner = Center + Vector.FromPolar(Radius - Length, angle);
				if (NotchesStyle == NotchesStyle.Flat)
				{
					args.Stream.DrawLine(Stroke, inner, outer);
				}
				else
				{
					// Half a line width to each side of the notch axis.
					Vector side = Vector.FromPolar(width / 2, angle + Math.PI / 2);
					args.Stream.DrawLine(light, inner - side, outer - side);
					args.Stream.DrawLine(dark, inner + side, outer + side);
				}
			}
		}

		#endregion
	}
}
