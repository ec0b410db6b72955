// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Export
{
	/// <summary>
	/// Export to Flash (SWF).
	/// </summary>
	public class FlashExport : Export
	{
		static readonly FlashExport instance = new FlashExport();

		FlashExport()
		{
		}

		public static FlashExport Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Returns a stream writing an uncompressed one-frame SWF movie of the given size (model units; shown at 96 dpi)
		/// to the stream; the drawing is in model units. The file is complete after the graphic stream's Flush.
		/// </summary>
		public override GraphicStream GetGraphicStream(Stream stream, Vector size)
		{
			return new SwfStream(stream, size);
		}
	}

	/// <summary>
	/// Writes each drawing call as a DefineShape3 tag placed at the next depth. Coordinates are twips (1/20 pixel at
	/// 96 dpi). Arcs become quadratic curves, paths and text straight edges; dash patterns are not kept, and a
	/// gradient fill paints its start colour.
	/// </summary>
	internal class SwfStream : GraphicStream
	{
		static readonly float twips = (float)(20 * Unit.Convert(1, Unit.InternalUnit, Unit.Pixel));
		readonly Stream output;
		readonly Vector size;
		readonly MemoryStream tags = new MemoryStream();
		readonly Stack<Matrix> groups = new Stack<Matrix>();
		/// <summary>Maps model units to twips.</summary>
		Matrix matrix = new Matrix(twips, 0, 0, twips, 0, 0);
		/// <summary>The figures of the next shape, in twips: a start point, then edges (an anchor, or a control point and an anchor).</summary>
		readonly List<List<Point[]>> figures = new List<List<Point[]>>();
		int shapes;

		public SwfStream(Stream output, Vector size)
		{
			this.output = output;
			this.size = size;
			// FileAttributes (required from SWF 8; no flags set), then a white SetBackgroundColor.
			Tag(69, new byte[4]);
			Tag(9, new byte[] { 255, 255, 255 });
		}

		public override void BeginGroup()
		{
			groups.Push(matrix.Clone());
		}

		public override void EndGroup()
		{
			if (groups.Count > 0)
				matrix = groups.Pop();
		}

		public override void Transform(Matrix matrix)
		{
			this.matrix.Multiply(matrix, MatrixOrder.Prepend);
		}

		public override void SetSmoothMode(bool smooth)
		{
		}

		/// <summary>Writes the header, the shapes, ShowFrame and End.</summary>
		public override void Flush()
		{
			Tag(1, new byte[0]);
			Tag(0, new byte[0]);
			Bits header = new Bits();
			Rect(header, 0, (int)Math.Round(size.X * twips), 0, (int)Math.Round(size.Y * twips));
			// 12 frames a second (8.8 fixed point), one frame.
			header.Byte(0, 12, 1, 0);
			byte[] rest = header.ToArray();
			int length = 8 + rest.Length + (int)tags.Length;
			output.Write(new byte[] { (byte)'F', (byte)'W', (byte)'S', 8, (byte)length, (byte)(length >> 8), (byte)(length >> 16), (byte)(length >> 24) }, 0, 8);
			output.Write(rest, 0, rest.Length);
			tags.WriteTo(output);
			output.Flush();
		}

		protected override void Arc(Vector location, Vector size, double startAngle, double sweepAngle, Stroke stroke)
		{
			AddArc(location + size / 2, size.X / 2, size.Y / 2, startAngle, Math.Max(-360, Math.Min(360, sweepAngle)));
			Shape(stroke, null);
		}

		protected override void Circle(Vector center, double radius, Stroke stroke, Fill fill)
		{
			AddArc(center, radius, radius, 0, 360);
			Shape(stroke, fill);
		}

		protected override void Rectangle(VectorRectangle r, Stroke stroke, Fill fill)
		{
			Polyline(new Vector[] { r.TopLeft, r.TopRight, r.BottomRight, r.BottomLeft }, true, stroke, fill);
		}

		protected override void Polyline(Vector[] points, bool close, Stroke stroke, Fill fill)
		{
			figures.Add(new List<Point[]>());
			foreach (Vector point in points)
				figures[0].Add(new Point[] { Twips(point.X, point.Y) });
			if (close)
				figures[0].Add(figures[0][0]);
			Shape(stroke, fill);
		}

		/// <summary>Flattens the path, in twips to within a quarter pixel, into straight edges.</summary>
		protected override void Path(GraphicsPath path, Stroke stroke, Fill fill)
		{
			using (GraphicsPath flat = (GraphicsPath)path.Clone())
			{
				flat.Flatten(matrix, 5);
				PointF[] points = flat.PathPoints;
				byte[] types = flat.PathTypes;
				for (int i = 0; i < points.Length; i++)
				{
					if ((types[i] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start || figures.Count == 0)
						figures.Add(new List<Point[]>());
					List<Point[]> figure = figures[figures.Count - 1];
					figure.Add(new Point[] { Point.Round(points[i]) });
					if ((types[i] & (byte)PathPointType.CloseSubpath) != 0)
						figure.Add(figure[0]);
				}
			}
			Shape(stroke, fill);
		}

		/// <summary>Paints the text's outline, flattened, with the fill; blanks have none and paint nothing.</summary>
		protected override void Text(string text, FontDescriptor font, Fill fill, VectorRectangle rect, StringFormat format)
		{
			using (GraphicsPath path = new GraphicsPath())
			using (Font f = font.ToFont(Unit.Convert(1, Unit.Point, Unit.InternalUnit)))
			{
				path.AddString(text, f.FontFamily, (int)f.Style, f.Size, rect, format);
				if (path.PointCount > 0)
					Path(path, null, fill);
			}
		}

		/// <summary>
		/// Adds the part of the ellipse from startAngle through sweep (degrees, the angles of GDI+ arcs) as one quadratic
		/// curve per eighth of a turn at most.
		/// </summary>
		void AddArc(Vector center, double rx, double ry, double startAngle, double sweep)
		{
			double t0 = Parametric(startAngle, rx, ry), t1 = Parametric(startAngle + sweep, rx, ry);
			int count = Math.Max(1, (int)Math.Ceiling(Math.Abs(t1 - t0) / (Math.PI / 4) - 1e-9));
			double step = (t1 - t0) / count, k = 1 / Math.Cos(step / 2);
			figures.Add(new List<Point[]> { new Point[] { Twips(center.X + rx * Math.Cos(t0), center.Y + ry * Math.Sin(t0)) } });
			for (int i = 1; i <= count; i++)
			{
				double middle = t0 + (i - 0.5) * step, end = t0 + i * step;
				figures[0].Add(new Point[] { Twips(center.X + k * rx * Math.Cos(middle), center.Y + k * ry * Math.Sin(middle)), Twips(center.X + rx * Math.Cos(end), center.Y + ry * Math.Sin(end)) });
			}
		}

		/// <summary>The ellipse parameter of the point at this angle (degrees) from the centre, kept near the angle.</summary>
		static double Parametric(double degrees, double rx, double ry)
		{
			double angle = Vector.ToRadians(degrees);
			return angle + Math.IEEERemainder(Math.Atan2(rx * Math.Sin(angle), ry * Math.Cos(angle)) - angle, 2 * Math.PI);
		}

		Point Twips(double x, double y)
		{
			PointF[] point = { new PointF((float)x, (float)y) };
			matrix.TransformPoints(point);
			return Point.Round(point[0]);
		}

		/// <summary>Writes the figures as a DefineShape3 tag with the fill and the line style, places it and clears the figures.</summary>
		void Shape(Stroke stroke, Fill fill)
		{
			SimpleStroke simple = stroke as SimpleStroke;
			Color line = simple != null ? simple.Color : Color.Black;
			Color area = fill is SolidFill ? ((SolidFill)fill).Color : fill is LinearGradientFill ? ((LinearGradientFill)fill).StartColor : Color.Black;
			float[] m = matrix.Elements;
			int width = stroke == null ? 0 : (int)Math.Min(65535, Math.Round(stroke.Width * Math.Sqrt(Math.Abs(m[0] * m[3] - m[1] * m[2]))));
			int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
			foreach (List<Point[]> figure in figures)
				foreach (Point[] edge in figure)
					foreach (Point p in edge)
					{
						left = Math.Min(left, p.X - width / 2);
						right = Math.Max(right, p.X + width / 2);
						top = Math.Min(top, p.Y - width / 2);
						bottom = Math.Max(bottom, p.Y + width / 2);
					}
			Bits shape = new Bits();
			shape.UI16(++shapes);
			Rect(shape, left, right, top, bottom);
			shape.Byte(fill != null ? 1 : 0);
			if (fill != null)
				shape.Byte(0, area.R, area.G, area.B, area.A);
			shape.Byte(stroke != null ? 1 : 0);
			if (stroke != null)
			{
				shape.UI16(width);
				shape.Byte(line.R, line.G, line.B, line.A);
			}
			shape.Write(fill != null ? 1 : 0, 4);
			shape.Write(stroke != null ? 1 : 0, 4);
			for (int f = 0; f < figures.Count; f++)
			{
				Point start = figures[f][0][0], at = start;
				// Style change record: not an edge, no new styles, line style, fill style 1, fill style 0, move.
				shape.Write(0, 2);
				shape.Write(f == 0 && stroke != null ? 1 : 0, 1);
				shape.Write(0, 1);
				shape.Write(f == 0 && fill != null ? 1 : 0, 1);
				shape.Write(1, 1);
				int bits = Bits.Signed(start.X, start.Y);
				shape.Write(bits, 5);
				shape.Write(start.X, bits);
				shape.Write(start.Y, bits);
				shape.Write(1, f == 0 && fill != null ? 1 : 0);
				shape.Write(1, f == 0 && stroke != null ? 1 : 0);
				for (int i = 1; i < figures[f].Count; i++)
				{
					Point[] edge = figures[f][i];
					if (edge.Length == 1)
						Straight(shape, at, edge[0]);
					else
						Curved(shape, at, edge[0], edge[1]);
					at = edge[edge.Length - 1];
				}
				// A filled figure must be closed.
				if (fill != null)
					Straight(shape, at, start);
			}
			shape.Write(0, 6);
			figures.Clear();
			Tag(32, shape.ToArray());
			// PlaceObject2 with a character and the identity matrix, at the depth of the shape's id.
			Tag(26, new byte[] { 6, (byte)shapes, (byte)(shapes >> 8), (byte)shapes, (byte)(shapes >> 8), 0 });
		}

		/// <summary>Writes a straight edge record.</summary>
		static void Straight(Bits shape, Point from, Point to)
		{
			int dx = to.X - from.X, dy = to.Y - from.Y, bits = Math.Max(2, Bits.Signed(dx, dy));
			if (dx == 0 && dy == 0)
				return;
			shape.Write(3, 2);
			shape.Write(bits - 2, 4);
			if (dx != 0 && dy != 0)
			{
				shape.Write(1, 1);
				shape.Write(dx, bits);
				shape.Write(dy, bits);
			}
			else
			{
				shape.Write(0, 1);
				shape.Write(dx == 0 ? 1 : 0, 1);
				shape.Write(dx == 0 ? dy : dx, bits);
			}
		}

		/// <summary>Writes a curved edge record.</summary>
		static void Curved(Bits shape, Point from, Point control, Point to)
		{
			int bits = Math.Max(2, Bits.Signed(control.X - from.X, control.Y - from.Y, to.X - control.X, to.Y - control.Y));
			shape.Write(2, 2);
			shape.Write(bits - 2, 4);
			foreach (int delta in new int[] { control.X - from.X, control.Y - from.Y, to.X - control.X, to.Y - control.Y })
				shape.Write(delta, bits);
		}

		static void Rect(Bits bits, int left, int right, int top, int bottom)
		{
			int n = Bits.Signed(left, right, top, bottom);
			bits.Write(n, 5);
			foreach (int value in new int[] { left, right, top, bottom })
				bits.Write(value, n);
		}

		/// <summary>Writes a tag: code and length in the short form below 63 bytes, else the long form.</summary>
		void Tag(int code, byte[] body)
		{
			Bits header = new Bits();
			header.UI16(code << 6 | Math.Min(body.Length, 63));
			if (body.Length >= 63)
			{
				header.UI16(body.Length);
				header.UI16(body.Length >> 16);
			}
			header.Byte(body);
			byte[] bytes = header.ToArray();
			tags.Write(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Writes bit fields, most significant bit first, and little-endian bytes (which start on a byte boundary).
		/// </summary>
		class Bits
		{
			readonly MemoryStream data = new MemoryStream();
			int buffer, count;

			/// <summary>Writes the low n bits of the value (two's complement for negative ones).</summary>
			public void Write(int value, int n)
			{
				for (int i = n - 1; i >= 0; i--)
				{
					buffer = buffer << 1 | (value >> i & 1);
					if (++count == 8)
					{
						data.WriteByte((byte)buffer);
						buffer = count = 0;
					}
				}
			}

			/// <summary>Pads the last byte with zero bits, then writes the bytes.</summary>
			public void Byte(params int[] values)
			{
				Write(0, (8 - count) % 8);
				foreach (int value in values)
					Write(value, 8);
			}

			public void Byte(byte[] values)
			{
				data.Write(values, 0, values.Length);
			}

			public void UI16(int value)
			{
				Byte(value & 255, value >> 8 & 255);
			}

			public byte[] ToArray()
			{
				Byte();
				return data.ToArray();
			}

			/// <summary>Returns the number of bits a signed field needs for all the values.</summary>
			public static int Signed(params int[] values)
			{
				int n = 1;
				foreach (int value in values)
					while (value < -(1 << (n - 1)) || value >= 1 << (n - 1))
						n++;
				return n;
			}
		}
	}
}
