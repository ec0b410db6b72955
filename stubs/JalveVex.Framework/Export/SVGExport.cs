// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Export
{
	/// <summary>
	/// Export to SVG.
	/// </summary>
	public class SVGExport : Export
	{
		static readonly SVGExport instance = new SVGExport();

		SVGExport()
		{
		}

		public static SVGExport Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Returns a stream writing an SVG document of the given size (model units; shown at 96 dpi) to the stream; the
		/// drawing is in model units. The document is complete after the graphic stream's Flush.
		/// </summary>
		public override GraphicStream GetGraphicStream(Stream stream, Vector size)
		{
			return new SvgStream(stream, size);
		}
	}

	/// <summary>
	/// Writes each drawing call as an SVG element. Groups and transforms become nested g elements.
	/// </summary>
	internal class SvgStream : GraphicStream
	{
		static readonly CultureInfo invariant = CultureInfo.InvariantCulture;
		readonly XmlWriter writer;
		/// <summary>Per open group: the count of g elements open at the enclosing level, and its smoothing mode.</summary>
		readonly Stack<KeyValuePair<int, bool>> groups = new Stack<KeyValuePair<int, bool>>();
		int opened;
		bool smooth;
		int gradients;

		public SvgStream(Stream stream, Vector size)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			writer = XmlWriter.Create(stream, settings);
			writer.WriteStartDocument();
			writer.WriteStartElement("svg", "http://www.w3.org/2000/svg");
			writer.WriteAttributeString("version", "1.1");
			writer.WriteAttributeString("width", Number(Unit.Convert(size.X, Unit.InternalUnit, Unit.Pixel)));
			writer.WriteAttributeString("height", Number(Unit.Convert(size.Y, Unit.InternalUnit, Unit.Pixel)));
			writer.WriteAttributeString("viewBox", "0 0 " + Number(size.X) + " " + Number(size.Y));
		}

		public override void BeginGroup()
		{
			groups.Push(new KeyValuePair<int, bool>(opened, smooth));
			writer.WriteStartElement("g");
			opened = 1;
		}

		public override void EndGroup()
		{
			if (groups.Count == 0)
				return;
			for (; opened > 0; opened--)
				writer.WriteEndElement();
			KeyValuePair<int, bool> outer = groups.Pop();
			opened = outer.Key;
			smooth = outer.Value;
		}

		public override void Transform(Matrix matrix)
		{
			float[] m = matrix.Elements;
			writer.WriteStartElement("g");
			writer.WriteAttributeString("transform", "matrix(" + Number(m[0]) + " " + Number(m[1]) + " " + Number(m[2]) + " " + Number(m[3]) + " " + Number(m[4]) + " " + Number(m[5]) + ")");
			opened++;
		}

		public override void SetSmoothMode(bool smooth)
		{
			this.smooth = smooth;
		}

		public override void Flush()
		{
			while (groups.Count > 0)
				EndGroup();
			for (; opened > 0; opened--)
				writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
		}

		protected override void Arc(Vector location, Vector size, double startAngle, double sweepAngle, Stroke stroke)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddArc(new VectorRectangle(location, size), (float)startAngle, (float)sweepAngle);
				Path(path, stroke, null);
			}
		}

		protected override void Circle(Vector center, double radius, Stroke stroke, Fill fill)
		{
			List<KeyValuePair<string, string>> paint = Paint(stroke, fill, new VectorRectangle(center.X - radius, center.Y - radius, 2 * radius, 2 * radius));
			writer.WriteStartElement("circle");
			writer.WriteAttributeString("cx", Number(center.X));
			writer.WriteAttributeString("cy", Number(center.Y));
			writer.WriteAttributeString("r", Number(radius));
			Write(paint);
			writer.WriteEndElement();
		}

		protected override void Polyline(Vector[] points, bool close, Stroke stroke, Fill fill)
		{
			List<KeyValuePair<string, string>> paint = Paint(stroke, fill, GeometryLogic.GetPolygonBox(points));
			StringBuilder text = new StringBuilder();
			foreach (Vector point in points)
				text.Append(Number(point.X)).Append(',').Append(Number(point.Y)).Append(' ');
			writer.WriteStartElement(close ? "polygon" : "polyline");
			writer.WriteAttributeString("points", text.ToString().TrimEnd());
			Write(paint);
			writer.WriteEndElement();
		}

		protected override void Rectangle(VectorRectangle rect, Stroke stroke, Fill fill)
		{
			List<KeyValuePair<string, string>> paint = Paint(stroke, fill, rect);
			writer.WriteStartElement("rect");
			writer.WriteAttributeString("x", Number(rect.Left));
			writer.WriteAttributeString("y", Number(rect.Top));
			writer.WriteAttributeString("width", Number(rect.Width));
			writer.WriteAttributeString("height", Number(rect.Height));
			Write(paint);
			writer.WriteEndElement();
		}

		protected override void Path(GraphicsPath path, Stroke stroke, Fill fill)
		{
			RectangleF bounds = path.GetBounds();
			List<KeyValuePair<string, string>> paint = Paint(stroke, fill, new VectorRectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height));
			PointF[] points = path.PathPoints;
			byte[] types = path.PathTypes;
			StringBuilder data = new StringBuilder();
			for (int i = 0; i < points.Length; i++)
			{
				PathPointType type = (PathPointType)(types[i] & (byte)PathPointType.PathTypeMask);
				if (type == PathPointType.Start)
					data.Append('M');
				else if (type == PathPointType.Bezier)
				{
					// A Bezier segment is three points; its type is given once.
					data.Append('C');
					for (int j = 0; j < 2 && i + 1 < points.Length; j++, i++)
						data.Append(Number(points[i].X)).Append(',').Append(Number(points[i].Y)).Append(' ');
				}
				else
					data.Append('L');
				data.Append(Number(points[i].X)).Append(',').Append(Number(points[i].Y));
				if ((types[i] & (byte)PathPointType.CloseSubpath) != 0)
					data.Append('Z');
				data.Append(' ');
			}
			writer.WriteStartElement("path");
			writer.WriteAttributeString("d", data.ToString().TrimEnd());
			paint.Add(new KeyValuePair<string, string>("fill-rule", path.FillMode == FillMode.Alternate ? "evenodd" : "nonzero"));
			Write(paint);
			writer.WriteEndElement();
		}

		protected override void Text(string text, FontDescriptor font, Fill fill, VectorRectangle rect, StringFormat format)
		{
			double size = Unit.Convert(font.Size, Unit.Point, Unit.InternalUnit);
			StringAlignment alignment = format == null ? StringAlignment.Near : format.Alignment;
			StringAlignment lineAlignment = format == null ? StringAlignment.Near : format.LineAlignment;
			List<KeyValuePair<string, string>> paint = Paint(null, fill, rect);
			writer.WriteStartElement("text");
			writer.WriteAttributeString("x", Number(alignment == StringAlignment.Near ? rect.Left : alignment == StringAlignment.Center ? rect.Center.X : rect.Right));
			// The baseline is placed from typical ascent (0.8 em) and descent (0.2 em).
			writer.WriteAttributeString("y", Number(lineAlignment == StringAlignment.Near ? rect.Top + size * 0.8 : lineAlignment == StringAlignment.Center ? rect.Center.Y + size * 0.3 : rect.Bottom - size * 0.2));
			writer.WriteAttributeString("text-anchor", alignment == StringAlignment.Near ? "start" : alignment == StringAlignment.Center ? "middle" : "end");
			writer.WriteAttributeString("font-family", font.FamilyName);
			writer.WriteAttributeString("font-size", Number(size));
			Write(paint);
			writer.WriteString(text);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Returns the presentation attributes painting with the stroke and the fill (either may be null); a gradient
		/// fill is written as a linearGradient over the bounds first.
		/// </summary>
		List<KeyValuePair<string, string>> Paint(Stroke stroke, Fill fill, VectorRectangle bounds)
		{
			List<KeyValuePair<string, string>> paint = new List<KeyValuePair<string, string>>();
			SolidFill solid = fill as SolidFill;
			LinearGradientFill gradient = fill as LinearGradientFill;
			if (solid != null)
				AddColor(paint, "fill", solid.Color);
			else if (gradient != null)
				paint.Add(new KeyValuePair<string, string>("fill", "url(#" + Gradient(gradient, bounds) + ")"));
			else
				paint.Add(new KeyValuePair<string, string>("fill", "none"));
			SimpleStroke simple = stroke as SimpleStroke;
			if (simple != null)
			{
				AddColor(paint, "stroke", simple.Color);
				paint.Add(new KeyValuePair<string, string>("stroke-width", Number(simple.Width)));
				// GDI+ dash patterns, in multiples of the line width.
				string dashes = simple.Style == LineStyle.Dash ? "3 1" : simple.Style == LineStyle.Dot ? "1 1" : simple.Style == LineStyle.DashDot ? "3 1 1 1" : simple.Style == LineStyle.DashDotDot ? "3 1 1 1 1 1" : null;
				if (dashes != null)
				{
					StringBuilder text = new StringBuilder();
					foreach (string dash in dashes.Split(' '))
						text.Append(Number(double.Parse(dash, invariant) * Math.Max(simple.Width, 1))).Append(' ');
					paint.Add(new KeyValuePair<string, string>("stroke-dasharray", text.ToString().TrimEnd()));
				}
			}
			if (!smooth)
				paint.Add(new KeyValuePair<string, string>("shape-rendering", "crispEdges"));
			return paint;
		}

		void Write(List<KeyValuePair<string, string>> attributes)
		{
			foreach (KeyValuePair<string, string> attribute in attributes)
				writer.WriteAttributeString(attribute.Key, attribute.Value);
		}

		static void AddColor(List<KeyValuePair<string, string>> paint, string name, Color color)
		{
			paint.Add(new KeyValuePair<string, string>(name, "#" + color.R.ToString("x2") + color.G.ToString("x2") + color.B.ToString("x2")));
			if (color.A != 255)
				paint.Add(new KeyValuePair<string, string>(name + "-opacity", Number(color.A / 255.0)));
		}

		/// <summary>
		/// Writes a gradient like GDI+'s LinearGradientBrush over the bounds: along the angle, across the projection of the bounds.
		/// </summary>
		string Gradient(LinearGradientFill fill, VectorRectangle bounds)
		{
			string id = "gradient" + (++gradients).ToString(invariant);
			double angle = Vector.ToRadians(fill.Angle);
			Vector direction = Vector.FromPolar(1, angle);
			double half = (Math.Abs(bounds.Width * direction.X) + Math.Abs(bounds.Height * direction.Y)) / 2;
			Vector start = bounds.Center - direction * half;
			Vector end = bounds.Center + direction * half;
			writer.WriteStartElement("defs");
			writer.WriteStartElement("linearGradient");
			writer.WriteAttributeString("id", id);
			writer.WriteAttributeString("gradientUnits", "userSpaceOnUse");
			writer.WriteAttributeString("x1", Number(start.X));
			writer.WriteAttributeString("y1", Number(start.Y));
			writer.WriteAttributeString("x2", Number(end.X));
			writer.WriteAttributeString("y2", Number(end.Y));
			Stop("0", fill.StartColor);
			Stop("1", fill.EndColor);
			writer.WriteEndElement();
			writer.WriteEndElement();
			return id;
		}

		void Stop(string offset, Color color)
		{
			List<KeyValuePair<string, string>> paint = new List<KeyValuePair<string, string>>();
			AddColor(paint, "stop-color", color);
			writer.WriteStartElement("stop");
			writer.WriteAttributeString("offset", offset);
			foreach (KeyValuePair<string, string> attribute in paint)
				writer.WriteAttributeString(attribute.Key.Replace("stop-color-opacity", "stop-opacity"), attribute.Value);
			writer.WriteEndElement();
		}

		static string Number(double value)
		{
			return value.ToString("0.###", invariant);
		}
	}
}
