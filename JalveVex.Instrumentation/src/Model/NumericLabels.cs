using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// The values of a scale written at Divisions + 1 even steps of its range
	/// </summary>
	public class NumericLabels : ScaleElement
	{
		#region Fields

		private TextRotationMode textRotationMode = TextRotationMode.Scale;
		private FontDescriptor font;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets whether labels stand upright (Screen) or follow the scale's direction (Scale)
		/// </summary>
		[XSerializable]
		[DefaultValue(TextRotationMode.Scale)]
		[Category("Appearance")]
		public TextRotationMode TextRotationMode
		{
			get
			{
				return textRotationMode;
			}
			set
			{
				if (textRotationMode != value)
				{
					textRotationMode = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the font; without one of its own the element uses its style's font
		/// </summary>
		[XSerializable]
		[Category("Appearance")]
		public FontDescriptor Font
		{
			get
			{
				return GetFont(font);
			}
			set
			{
				if (font != value)
				{
					font = value;
					Invalidate();
				}
			}
		}

		private bool ShouldSerializeFont()
		{
			return font != null;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Each label is centered on its point of the scale, Distance away from it. Like the ticks,
		/// the text takes the colour of the stroke; without a stroke it uses the fill, and black
		/// without either. The scale's colorizer overrides that colour for its portions.
		/// </summary>
		public override void OnPaint(PaintArguments args)
		{
			FontDescriptor textFont = Font;
			if (Scale == null || Divisions == 0 || textFont == null)
			{
				return;
			}
			SimpleStroke stroke = Stroke as SimpleStroke;
			Fill fill = stroke != null ? new SolidFill(stroke.Color) : Fill != null ? Fill : new SolidFill(Color.Black);
			// A box far larger than the text, centered on the point: the text is centered in it
			// and never clipped.
			double size = Unit.Convert(textFont.Size, Unit.Point, Unit.InternalUnit) * 20;
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip))
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				for (int i = 0; i <= Divisions; i++)
				{
					double portion = (double)i / Divisions;
					Vector point = GetPoint(portion, Distance);
					Color color = GetColor(portion);
					VectorRectangle rectangle = new VectorRectangle(point.X - size / 2, point.Y - size / 2, size, size);
					args.Stream.BeginGroup();
					if (TextRotationMode == TextRotationMode.Scale)
					{
						Matrix matrix = new Matrix();
						matrix.RotateAt((float)GetAngle(portion), new PointF((float)point.X, (float)point.Y));
						args.Stream.Transform(matrix);
					}
					args.Stream.DrawString(Scale.PercentToValue(portion).ToString("0.##"), textFont, color.IsEmpty ? fill : new SolidFill(color), rectangle, format);
					args.Stream.EndGroup();
				}
			}
		}

		/// <summary>
		/// The label points, widened by the font height on each side
		/// </summary>
		public override VectorRectangle GetBoundedBox()
		{
			FontDescriptor textFont = Font;
			if (Scale == null || Divisions == 0 || textFont == null)
			{
				return VectorRectangle.Empty;
			}
			Vector[] points = new Vector[Divisions + 1];
			for (int i = 0; i <= Divisions; i++)
			{
				points[i] = GetPoint((double)i / Divisions, Distance);
			}
			VectorRectangle box = GeometryLogic.GetPolygonBox(points);
			double height = Unit.Convert(textFont.Size, Unit.Point, Unit.InternalUnit);
			return new VectorRectangle(box.Left - 2 * height, box.Top - height, box.Width + 4 * height, box.Height + 2 * height);
		}

		#endregion
	}
}
