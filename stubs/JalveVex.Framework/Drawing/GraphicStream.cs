// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalveVex.Framework.Drawing
{
	/// <summary>
	/// Device-independent drawing sink. Coordinates are model units; angles of arcs are degrees, clockwise from the
	/// X axis. A null stroke or fill draws nothing.
	/// </summary>
	public abstract class GraphicStream
	{
		/// <summary>Starts a group: transform and smoothing changes last until the matching EndGroup.</summary>
		public abstract void BeginGroup();

		public abstract void EndGroup();

		/// <summary>Applies the matrix to what is drawn next, before the current transform.</summary>
		public abstract void Transform(Matrix matrix);

		public abstract void SetSmoothMode(bool smooth);

		/// <summary>Completes the output.</summary>
		public virtual void Flush()
		{
		}

		/// <summary>Draws the part of the ellipse bounded by location and size from startAngle through sweepAngle.</summary>
		public void DrawArc(Stroke stroke, Vector location, Vector size, double startAngle, double sweepAngle)
		{
			if (stroke != null && size.X > 0 && size.Y > 0 && sweepAngle != 0)
				Arc(location, size, startAngle, sweepAngle, stroke);
		}

		public void DrawArc(Stroke stroke, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(stroke, new Vector(x, y), new Vector(width, height), startAngle, sweepAngle);
		}

		public void DrawCircle(Stroke stroke, Vector center, double radius)
		{
			if (stroke != null)
				Circle(center, radius, stroke, null);
		}

		public void FillCircle(Fill fill, Vector center, double radius)
		{
			if (fill != null)
				Circle(center, radius, null, fill);
		}

		public void DrawPolygon(Stroke stroke, Vector[] points)
		{
			if (stroke != null && points.Length >= 2)
				Polyline(points, true, stroke, null);
		}

		public void FillPolygon(Fill fill, Vector[] points)
		{
			if (fill != null && points.Length >= 3)
				Polyline(points, true, null, fill);
		}

		public void DrawRectangle(Stroke stroke, VectorRectangle rect)
		{
			if (stroke != null)
				Rectangle(rect.GetPositiveRectangle(), stroke, null);
		}

		/// <summary>Outlines the rectangle with a solid line of width 1.</summary>
		public void DrawRectangle(Color color, VectorRectangle rect)
		{
			DrawRectangle(new SimpleStroke(LineStyle.Solid, color, 1), rect);
		}

		public void FillRectangle(Fill fill, VectorRectangle rect)
		{
			if (fill != null)
				Rectangle(rect.GetPositiveRectangle(), null, fill);
		}

		public void DrawGraphicsPath(Stroke stroke, GraphicsPath path)
		{
			if (stroke != null)
				Path(path, stroke, null);
		}

		public void FillPath(Fill fill, GraphicsPath path)
		{
			if (fill != null)
				Path(path, null, fill);
		}

		public void DrawLine(Stroke stroke, Vector start, Vector end)
		{
			DrawLine(stroke, new Vector[] { start, end });
		}

		/// <summary>Draws the polyline through the points.</summary>
		public void DrawLine(Stroke stroke, Vector[] points)
		{
			if (stroke != null)
				Polyline(points, false, stroke, null);
		}

		/// <summary>Draws the text inside the rectangle, painted with the fill; format may be null.</summary>
		public void DrawString(string text, FontDescriptor font, Fill fill, VectorRectangle rect, StringFormat format)
		{
			if (font.Size > 0)
				Text(text, font, fill, rect.GetPositiveRectangle(), format);
		}

		/// <summary>Draws the arc: the stroke is set, the size positive and the sweep not zero.</summary>
		protected abstract void Arc(Vector location, Vector size, double startAngle, double sweepAngle, Stroke stroke);

		/// <summary>
		/// Paints this shape and those below with the stroke or the fill, whichever is set (the other is null).
		/// Polyline closes the polygon when asked.
		/// </summary>
		protected abstract void Circle(Vector center, double radius, Stroke stroke, Fill fill);

		protected abstract void Polyline(Vector[] points, bool close, Stroke stroke, Fill fill);

		/// <summary>The rectangle is positive.</summary>
		protected abstract void Rectangle(VectorRectangle rect, Stroke stroke, Fill fill);

		protected abstract void Path(GraphicsPath path, Stroke stroke, Fill fill);

		/// <summary>The font size is positive and the rectangle positive.</summary>
		protected abstract void Text(string text, FontDescriptor font, Fill fill, VectorRectangle rect, StringFormat format);
	}
}
