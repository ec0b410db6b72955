/*
 * Keeps an arc's start and sweep angles for an element laid out by a center, size and rotation,
 * and uses them to draw and hit-test the arc. Each angle setter normalizes its value, and only a
 * real change triggers Recalculate and Invalidate. DrawContent draws in the element's unrotated
 * frame, because the base OnPaint applies the rotation matrix first. GetHitTest undoes the
 * rotation itself, then tests the point against an enlarged ellipse and the swept angle range.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using JalveVex.Framework.Drawing;
using JalveVex.Instrumentation.Model.Design;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Drawing.Design.Descriptors;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using Vector=JalveVex.Framework.Drawing.Vector;
using VectorRectangle=JalveVex.Framework.Drawing.VectorRectangle;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Base class for arc-like figures as Arc and RingSector
	/// </summary>
	[System.ComponentModel.DesignerAttribute(typeof(ArcBaseDesigner),typeof(ElementDesigner))]
    [ToolboxBitmap(typeof(Arc))]
	public abstract class ArcBase : RectangleElement
	{
        #region Fields

        private double startAngle = 0.0;
		/// <summary>
		/// The default sweep of 360 gives a full ellipse.
		/// </summary>
		private double sweepAngle = 360.0;

		#endregion

        #region Properties

        /// <summary>
		/// Gets or sets the angle on which the figure starts
		/// </summary>
		[XSerializable]
		[DefaultValue(0.0)]
		[Calculable]
		[CategoryAttribute("Geometry")]
		public double StartAngle
		{
			get 
            { 
                return startAngle; 
            }
			set
			{
                // Wraps any value into [0, 360) and rounds it to two decimals before comparing:
                // -30 becomes 330, and 725 becomes 5.
                value = Math.Round(((value % 360) + 360) % 360, 2);
			    if (this.startAngle != value)
				{
					this.startAngle = value;
                    this.Recalculate();
                    this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the size of figures angle
		/// </summary>
		[XSerializable]
		[DefaultValue(360.0)]
		[Calculable]
		[CategoryAttribute("Geometry")]
        public double SweepAngle
		{
			get 
			{ 
				return sweepAngle; 
			}
			set
			{
                // The sign is kept so the arc can sweep either way: -450 becomes -90. A value of
                // 360 or 720 becomes 0 here.
                value = Math.Round(value % 360, 2);
                if (this.sweepAngle != value)
				{
					this.sweepAngle = value;
                    // A sweep near zero becomes 360, so setting 360 still draws a full ellipse
                    // rather than nothing.
                    sweepAngle = (Math.Abs(sweepAngle) <= 0.0001) ? 360 : sweepAngle;
                    this.Recalculate();
                    this.Invalidate();
				}
			}
        }
        #endregion
        #region Methods
        protected override void DrawContent(PaintArguments args)
        {
            VectorRectangle bounds = this.Bounds;
            bounds = new VectorRectangle( bounds.Location , this.Size);
			VectorRectangle rect = bounds.GetPositiveRectangle();
			args.Stream.DrawArc(this.Stroke,rect.Location, rect.Size, this.StartAngle,this.SweepAngle);
        }
		#endregion
    
        #region IElement Members

        /// <summary>
        /// Determines whether the given point in on figure
        /// </summary>
        /// <param name="point">A point to test</param>
        /// <returns>true if the specified point is inside current element; otherwise false</returns>
        public override bool GetHitTest(Vector point)
        {
            double drawTolerance = 5;

            if (Stroke!= null)
            {
                drawTolerance = Math.Max(drawTolerance, Stroke.Width / 2 + 1);
            }

            // Both radii grow by the tolerance, so a click just outside the stroke still counts.
            double xradius = Size.Width / 2 + drawTolerance;
            double yradius = Size.Height / 2 + drawTolerance;

            Vector pt = GeometryLogic.RotateVector( point, Bounds.Center , Vector.ToRadians( -this.Angle ));
            Vector vec = pt - this.Bounds.Center;
            double angle = (Vector.ToDegrees(vec.Rotation)+360) % 360;

            // This is the normalized ellipse equation; a value of 1 or less means the point is
            // inside the enlarged ellipse.
            double dist_sq  = vec.X * vec.X / xradius / xradius + vec.Y * vec.Y / yradius / yradius;
            double start = StartAngle, sweep = SweepAngle;
            // Start 30 with sweep -90 becomes start -60 with sweep 90; a point at angle 0 gives
            // (0+60+360)%360 = 60, which is at most 90, so it hits.
            if ( sweep < 0) 
            {
                start += sweep;
                sweep = -sweep;
            }
            return dist_sq <=1 && ((angle-start+360)%360 <= sweep);
        }
            #endregion
    }
}
