using System.ComponentModel;
using System.Drawing;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model.Drawing
{
	/// <summary>
	/// Edge of one or two rings of one pixel, light and dark as the style asks
	/// </summary>
	public class StandardBevel : BevelBase
	{
		private BevelStyle style = BevelStyle.Flat;

		/// <summary>
		/// Gets or sets the bevel style
		/// </summary>
		[XSerializable]
		[DefaultValue(BevelStyle.Flat)]
		public BevelStyle Style
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
			}
		}

		/// <summary>
		/// The first colour edges the top and left, the second the bottom and right. Double and
		/// frame styles add an inner ring; the frame styles swap its colours.
		/// </summary>
		public override void Paint(GraphicStream stream, VectorRectangle bounds)
		{
			if (style == BevelStyle.None)
			{
				return;
			}
			Color first = SystemColors.ControlDark;
			Color second = SystemColors.ControlDark;
			switch (style)
			{
				case BevelStyle.Single:
				case BevelStyle.Double:
					first = Color.Black;
					second = Color.Black;
					break;
				case BevelStyle.Raised:
				case BevelStyle.DoubleRaised:
				case BevelStyle.FrameRaised:
					first = SystemColors.ControlLightLight;
					break;
				case BevelStyle.Lowered:
				case BevelStyle.DoubleLowered:
				case BevelStyle.FrameLowered:
					second = SystemColors.ControlLightLight;
					break;
			}
			double width = Unit.Convert(1, Unit.Pixel, Unit.InternalUnit);
			PaintRing(stream, bounds, width / 2, first, second, width);
			if (style == BevelStyle.FrameRaised || style == BevelStyle.FrameLowered)
			{
				PaintRing(stream, bounds, width * 1.5, second, first, width);
			}
			else if (style == BevelStyle.Double || style == BevelStyle.DoubleRaised || style == BevelStyle.DoubleLowered)
			{
				PaintRing(stream, bounds, width * 1.5, first, second, width);
			}
		}

		private static void PaintRing(GraphicStream stream, VectorRectangle bounds, double inset, Color topLeft, Color bottomRight, double width)
		{
			Vector leftTop = new Vector(bounds.Left + inset, bounds.Top + inset);
			Vector rightTop = new Vector(bounds.Right - inset, bounds.Top + inset);
			Vector leftBottom = new Vector(bounds.Left + inset, bounds.Bottom - inset);
			Vector rightBottom = new Vector(bounds.Right - inset, bounds.Bottom - inset);
			stream.DrawLine(new SimpleStroke(LineStyle.Solid, topLeft, width), new Vector[] { leftBottom, leftTop, rightTop });
			stream.DrawLine(new SimpleStroke(LineStyle.Solid, bottomRight, width), new Vector[] { rightTop, rightBottom, leftBottom });
		}
	}
}
