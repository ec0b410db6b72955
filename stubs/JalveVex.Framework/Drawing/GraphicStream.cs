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
		public abstract void DrawArc(Stroke stroke, Vector location, Vector size, double startAngle, double sweepAngle);

		public void DrawArc(Stroke stroke, double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			DrawArc(stroke, new Vector(x, y), new Vector(width, height), startAngle, sweepAngle);
		}

		public abstract void DrawCircle(Stroke stroke, Vector center, double radius);

		public abstract void FillCircle(Fill fill, Vector center, double radius);

		public abstract void DrawPolygon(Stroke stroke, Vector[] points);

		public abstract void FillPolygon(Fill fill, Vector[] points);

		public abstract void DrawRectangle(Stroke stroke, VectorRectangle rect);

		/// <summary>Outlines the rectangle with a solid line of width 1.</summary>
		public void DrawRectangle(Color color, VectorRectangle rect)
		{
			DrawRectangle(new SimpleStroke(LineStyle.Solid, color, 1), rect);
		}

		public abstract void FillRectangle(Fill fill, VectorRectangle rect);

		public abstract void DrawGraphicsPath(Stroke stroke, GraphicsPath path);

		public abstract void FillPath(Fill fill, GraphicsPath path);

		public void DrawLine(Stroke stroke, Vector start, Vector end)
		{
			DrawLine(stroke, new Vector[] { start, end });
		}

		/// <summary>Draws the polyline through the points.</summary>
		public abstract void DrawLine(Stroke stroke, Vector[] points);

		/// <summary>Draws the text inside the rectangle, painted with the fill; format may be null.</summary>
		public abstract void DrawString(string text, FontDescriptor font, Fill fill, VectorRectangle rect, StringFormat format);
	}
}
