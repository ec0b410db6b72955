// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using JalveVex.Framework.Serialization;

namespace JalveVex.Framework.Drawing
{
	/// <summary>
	/// How areas are filled; the property grid expands it.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class Fill
	{
		/// <summary>Creates the GDI+ brush that fills a shape with these bounds.</summary>
		internal abstract Brush CreateBrush(RectangleF bounds);
	}

	/// <summary>
	/// A fill of one colour.
	/// </summary>
	public class SolidFill : Fill
	{
		Color color = Color.White;

		public SolidFill()
		{
		}

		public SolidFill(Color color)
		{
			this.color = color;
		}

		[XSerializable]
		[DefaultValue(typeof(Color), "White")]
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		internal override Brush CreateBrush(RectangleF bounds)
		{
			return new SolidBrush(color);
		}
	}

	/// <summary>
	/// A fill that blends StartColor into EndColor across the shape; Angle (degrees, clockwise from the X axis) gives the direction.
	/// </summary>
	public class LinearGradientFill : Fill
	{
		Color startColor = Color.White;
		Color endColor = Color.Black;
		double angle;

		[XSerializable]
		[DefaultValue(typeof(Color), "White")]
		public Color StartColor
		{
			get { return startColor; }
			set { startColor = value; }
		}

		[XSerializable]
		[DefaultValue(typeof(Color), "Black")]
		public Color EndColor
		{
			get { return endColor; }
			set { endColor = value; }
		}

		[XSerializable]
		[DefaultValue(0.0)]
		public double Angle
		{
			get { return angle; }
			set { angle = value; }
		}

		internal override Brush CreateBrush(RectangleF bounds)
		{
			// GDI+ cannot build a gradient over an empty rectangle; such a shape covers no area anyway.
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return new SolidBrush(startColor);
			LinearGradientBrush brush = new LinearGradientBrush(bounds, startColor, endColor, (float)angle);
			// Flipped tiling keeps the edge pixels from wrapping round to the opposite colour.
			brush.WrapMode = WrapMode.TileFlipXY;
			return brush;
		}
	}
}
