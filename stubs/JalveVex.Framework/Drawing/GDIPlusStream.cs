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

		public override void DrawArc(Stroke stroke, Vector location, Vector size, double startAngle, double sweepAngle)
		{
			if (stroke == null || size.X <= 0 || size.Y <= 0 || sweepAngle == 0)
				return;
			using (Pen pen = stroke.CreatePen())
				graphics.DrawArc(pen, new VectorRectangle(location, size), (float)startAngle, (float)sweepAngle);
		}

		public override void DrawCircle(Stroke stroke, Vector center, double radius)
		{
			if (stroke == null)
				return;
			using (Pen pen = stroke.CreatePen())
				graphics.DrawEllipse(pen, CircleBounds(center, radius));
		}

		public override void FillCircle(Fill fill, Vector center, double radius)
		{
			if (fill == null)
				return;
			RectangleF bounds = CircleBounds(center, radius);
			using (Brush brush = fill.CreateBrush(bounds))
				graphics.FillEllipse(brush, bounds);
		}

		public override void DrawPolygon(Stroke stroke, Vector[] points)
		{
			if (stroke == null || points == null || points.Length < 2)
				return;
			using (Pen pen = stroke.CreatePen())
				graphics.DrawPolygon(pen, ToPoints(points));
		}

		public override void FillPolygon(Fill fill, Vector[] points)
		{
			if (fill == null || points == null || points.Length < 3)
				return;
			using (Brush brush = fill.CreateBrush(GeometryLogic.GetPolygonBox(points)))
				graphics.FillPolygon(brush, ToPoints(points));
		}

		public override void DrawRectangle(Stroke stroke, VectorRectangle rect)
		{
			if (stroke == null)
				return;
			RectangleF r = rect.GetPositiveRectangle();
			using (Pen pen = stroke.CreatePen())
				graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
		}

		public override void FillRectangle(Fill fill, VectorRectangle rect)
		{
			if (fill == null)
				return;
			RectangleF r = rect.GetPositiveRectangle();
			using (Brush brush = fill.CreateBrush(r))
				graphics.FillRectangle(brush, r);
		}

		public override void DrawGraphicsPath(Stroke stroke, GraphicsPath path)
		{
			if (stroke == null || path == null || path.PointCount == 0)
				return;
			using (Pen pen = stroke.CreatePen())
				graphics.DrawPath(pen, path);
		}

		public override void FillPath(Fill fill, GraphicsPath path)
		{
			if (fill == null || path == null || path.PointCount == 0)
				return;
			using (Brush brush = fill.CreateBrush(path.GetBounds()))
				graphics.FillPath(brush, path);
		}

		public override void DrawLine(Stroke stroke, Vector[] points)
		{
			if (stroke == null || points == null || points.Length < 2)
				return;
			using (Pen pen = stroke.CreatePen())
				graphics.DrawLines(pen, ToPoints(points));
		}

		public override void DrawString(string text, FontDescriptor font, Fill fill, VectorRectangle rect, StringFormat format)
		{
			if (string.IsNullOrEmpty(text) || font == null || font.Size <= 0 || fill == null)
				return;
			RectangleF r = rect.GetPositiveRectangle();
			using (Font f = font.ToFont(Unit.Convert(1, Unit.Point, Unit.InternalUnit)))
			using (Brush brush = fill.CreateBrush(r))
				graphics.DrawString(text, f, brush, r, format);
		}

		static RectangleF CircleBounds(Vector center, double radius)
		{
			radius = System.Math.Abs(radius);
			return new VectorRectangle(center.X - radius, center.Y - radius, 2 * radius, 2 * radius);
		}

		static PointF[] ToPoints(Vector[] points)
		{
			PointF[] result = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
				result[i] = points[i];
			return result;
		}
	}
}
