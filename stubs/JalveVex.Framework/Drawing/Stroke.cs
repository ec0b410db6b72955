// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using JalveVex.Framework.Serialization;

namespace JalveVex.Framework.Drawing
{
	/// <summary>
	/// Dash pattern of a line.
	/// </summary>
	public enum LineStyle
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}

	/// <summary>
	/// How lines are drawn. Width is in model units. The property grid expands it.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class Stroke
	{
		double width = 1;

		[XSerializable]
		public double Width
		{
			get { return width; }
			set { width = value; }
		}

		/// <summary>Creates the GDI+ pen that draws this stroke.</summary>
		internal abstract Pen CreatePen();
	}

	/// <summary>
	/// A line of one colour and dash pattern.
	/// </summary>
	public class SimpleStroke : Stroke
	{
		Color color = Color.Black;
		LineStyle style = LineStyle.Solid;

		public SimpleStroke()
		{
		}

		public SimpleStroke(LineStyle style, Color color, double width)
		{
			this.style = style;
			this.color = color;
			Width = width;
		}

		[XSerializable]
		[DefaultValue(typeof(Color), "Black")]
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		[XSerializable]
		[DefaultValue(LineStyle.Solid)]
		public LineStyle Style
		{
			get { return style; }
			set { style = value; }
		}

		internal override Pen CreatePen()
		{
			Pen pen = new Pen(color, (float)Width);
			switch (style)
			{
				case LineStyle.Dash:
					pen.DashStyle = DashStyle.Dash;
					break;
				case LineStyle.Dot:
					pen.DashStyle = DashStyle.Dot;
					break;
				case LineStyle.DashDot:
					pen.DashStyle = DashStyle.DashDot;
					break;
				case LineStyle.DashDotDot:
					pen.DashStyle = DashStyle.DashDotDot;
					break;
			}
			return pen;
		}
	}
}
