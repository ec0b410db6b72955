/*
 * Circular instrument whose static layer starts with a filled disc of CircleRadius around
 * CenterPoint, outlined with a one-pixel pen. The base static drawing runs afterwards, so it lands
 * on top of the disc. Changing any circle property invalidates the static layer.
 */
using JalveVex.Instrumentation;
using JalveVex.Instrumentation.Mathematics;
using System.Drawing;

namespace JalveVex.Instrumentation
{
	public class Meter : CircularControl
	{
		#region Properties

		public Color BorderCircleColor
		{
			get
			{
				return borderCircleColor;
			}
			set
			{
				if (this.borderCircleColor != value)
				{
					this.borderCircleColor = value;
					InvalidateStatic();
				}
			}
		}

		public Color CircleColor
		{
			get
			{
				return circleColor;
			}
			set
			{
				if (this.circleColor != value)
				{
					this.circleColor = value;
					InvalidateStatic();
				}
			}
		}

		public int CircleRadius
		{
			get
			{
				return circleRadius;
			}
			set
			{
				if (this.circleRadius != value)
				{
					this.circleRadius = value;
					InvalidateStatic();
				}
			}
		}

		#endregion
		
		#region Private

		private Color borderCircleColor = Color.Black;
		private Color circleColor = Color.LightSkyBlue;
		private int circleRadius = 90;
		
		protected override void DrawStatic(Graphics g)
		{
			// The bounding square is cut to whole pixels; radius 90 gives a 180 x 180 square.
			using (SolidBrush brush = new SolidBrush(CircleColor))
				g.FillEllipse(brush, new VectorRectangle(CenterPoint.X - CircleRadius, CenterPoint.Y - CircleRadius, 2*CircleRadius,2*CircleRadius).Truncate());
			using (Pen pen = new Pen(BorderCircleColor))
				g.DrawEllipse(pen, new VectorRectangle(CenterPoint.X - CircleRadius, CenterPoint.Y - CircleRadius, 2*CircleRadius,2*CircleRadius).Truncate());

			base.DrawStatic (g);
		}

		protected override Size DefaultControlSize
		{
			get
			{
				return new Size(200,200);
			}
		}

		#endregion
		
		public Meter()
		{
		}
	}
}
