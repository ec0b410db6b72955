// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalveVex.Framework.Drawing
{
	/// <summary>
	/// Draws on a System.Drawing.Graphics. The caller sets its transform so that world units are model units.
	/// </summary>
	public class GDIPlusStream : GraphicStream
	{
		readonly Graphics graphics;
		readonly Stack<GraphicsState> states = new Stack<GraphicsState>();

		public GDIPlusStream(Graphics graphics)
		{
			this.graphics = graphics;
		}

		public override void BeginGroup()
		{
			states.Push(graphics.Save());
		}

		public override void EndGroup()
		{
			if (states.Count > 0)
				graphics.Restore(states.Pop());
		}

		public override void Transform(Matrix matrix)
		{
			graphics.MultiplyTransform(matrix);
		}

		public override void SetSmoothMode(bool smooth)
		{
			graphics.SmoothingMode = smooth ? SmoothingMode.AntiAlias : SmoothingMode.None;
		}

		public override void Flush()
		{
			graphics.Flush();
		}

		protected override void Arc(Vector location, Vector size, double startAngle, double sweepAngle, Stroke stroke)
		{
			using (Pen pen = stroke.CreatePen())
				graphics.DrawArc(pen, new VectorRectangle(location, size), (float)startAngle, (float)sweepAngle);
		}

		protected override void Circle(Vector center, double radius, Stroke stroke, Fill fill)
		{
			RectangleF bounds = new VectorRectangle(center.X - radius, center.Y - radius, 2 * radius, 2 * radius);
			if (stroke != null)
				using (Pen pen = stroke.CreatePen())
					graphics.DrawEllipse(pen, bounds);
			else
				using (Brush brush = fill.CreateBrush(bounds))
					graphics.FillEllipse(brush, bounds);
		}

		protected override void Polyline(Vector[] points, bool close, Stroke stroke, Fill fill)
		{
			PointF[] vertices = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
				vertices[i] = points[i];
			if (fill != null)
				using (Brush brush = fill.CreateBrush(GeometryLogic.GetPolygonBox(points)))
					graphics.FillPolygon(brush, vertices);
			else
				using (Pen pen = stroke.CreatePen())
					if (close)
						graphics.DrawPolygon(pen, vertices);
					else
						graphics.DrawLines(pen, vertices);
		}

		protected override void Rectangle(VectorRectangle rect, Stroke stroke, Fill fill)
		{
			RectangleF r = rect;
			if (stroke != null)
				using (Pen pen = stroke.CreatePen())
					graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
			else
				using (Brush brush = fill.CreateBrush(r))
					graphics.FillRectangle(brush, r);
		}

		protected override void Path(GraphicsPath path, Stroke stroke, Fill fill)
		{
			if (stroke != null)
				using (Pen pen = stroke.CreatePen())
					graphics.DrawPath(pen, path);
			else
				using (Brush brush = fill.CreateBrush(path.GetBounds()))
					graphics.FillPath(brush, path);
		}

		protected override void Text(string text, FontDescriptor font, Fill fill, VectorRectangle rect, StringFormat format)
		{
			using (Font f = font.ToFont(Unit.Convert(1, Unit.Point, Unit.InternalUnit)))
			using (Brush brush = fill.CreateBrush(rect))
				graphics.DrawString(text, f, brush, rect, format);
		}
	}
}
