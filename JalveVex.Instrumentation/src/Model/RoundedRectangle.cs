/*
 * Draws a rectangle with circular corners of radius Radius. DrawContent first shrinks the radius
 * to fit the positive rectangle. It then builds one GraphicsPath of four quarter arcs, each placed
 * in a 2r by 2r square at a corner and joined by straight edges, and finally fills and strokes the
 * path.
 */
using System.Drawing.Drawing2D;


using JalveVex.Framework.Model;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	[System.Drawing.ToolboxBitmapAttribute(typeof(RoundedRectangle))]
	public class RoundedRectangle : RectangleElement
	{
		#region fields and props

		/// <summary>
		/// Default 50. The setter ignores values of zero or less and values not below half the
		/// current bounds width; for example, with width 80 a value of 40 is dropped and 39 is
		/// kept. It calls Invalidate but not Recalculate.
		/// </summary>
		double radius = 50;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.TypeConverterAttribute(typeof(JalveVex.Framework.Drawing.Design.MeasuredDoubleConverter))]
		[System.ComponentModel.CategoryAttribute("Geometry")]
		[System.ComponentModel.DefaultValueAttribute(50.0)]
		public double Radius
		{
			get { return radius; }
			set
			{
				if (value > 0 && radius != value)
					if (value < this.Bounds.Width / 2)
					{
						radius = value;
						this.Invalidate();
					}
			}
		}
		#endregion

		protected override void DrawContent(PaintArguments args)
		{
			double r = Radius;
			JalveVex.Framework.Drawing.VectorRectangle rect = Bounds.GetPositiveRectangle();

			//if the diameter is bigger than the height or width, the corner radius is reduced
			if (rect.Width < 2 * r)
				r = rect.Width / 2;
			// For example, a 60 by 200 rectangle with Radius 50 has r cut to 30 by the width
			// check, and the height check then leaves r at 30.
			if (rect.Height < 2 * r)
				r = rect.Height / 2;

			GraphicsPath path = new GraphicsPath();
			// rr is the square that bounds each corner's circle; only its Location changes between
			// the four arcs.
			System.Drawing.RectangleF rr = new System.Drawing.RectangleF((float)rect.Left, (float)rect.Top, (float)r * 2, (float)r * 2);
			//left-top
			path.AddArc(rr, 180, 90);
			//line left-top <-> right-top
			path.AddLine((float)(rect.Left + r), (float)rect.Top, (float)(rect.Right - r), (float)rect.Top);
			//right-top
			rr.Location = new System.Drawing.PointF((float)(rect.Right - (2 * r)), (float)rect.Top);
			// GDI+ measures arc angles in degrees clockwise from the positive x axis. So 180/90 is
			// the top-left corner, -90/90 the top-right, 0/90 the bottom-right and 90/90 the
			// bottom-left.
			path.AddArc(rr, -90, 90);
			//line right-top <-> right-bottom
			path.AddLine((float)rect.Right, (float)(rect.Top + r), (float)rect.Right, (float)(rect.Bottom - r));
			//right-bottom
			rr.Location = new System.Drawing.PointF((float)(rect.Right - (2 * r)), (float)(rect.Bottom - (2 * r)));
			path.AddArc(rr, 0, 90);
			//line right-bottom <-> left-bottom
			path.AddLine((float)(rect.Left + r), (float)rect.Bottom, (float)(rect.Right - r), (float)rect.Bottom);
			//left-bottom
			rr.Location = new System.Drawing.PointF((float)rect.Left, (float)(rect.Bottom - (2 * r)));
			path.AddArc(rr, 90, 90);
			//line left-bottom <-> left-top
			path.AddLine((float)rect.Left, (float)(rect.Top + r), (float)rect.Left, (float)(rect.Bottom - r));

			args.Stream.FillPath(Fill, path);
			args.Stream.DrawGraphicsPath(Stroke, path);
			// The path is built on every paint and disposed once it has been filled and stroked.
			path.Dispose();
		}
	}
}
