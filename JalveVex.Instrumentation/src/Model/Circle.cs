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

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Represents a circle element
	/// </summary>
    [DesignerAttribute(typeof(CircleDesigner), typeof(ElementDesigner))]
    [ToolboxBitmap(typeof(Circle))]
	public class Circle: Element
	{
		#region Fields

        private Vector center = Vector.Empty;
        private double radius = 0.0;

		#endregion

        #region Properties

        /// <summary>
        /// Gets or sets the center of the circle
        /// </summary>
        [XSerializable]
        [Calculable]
        [CategoryAttribute("Geometry")]
        [ControlPoint(PointMode.Move, true)]
        public Vector Center
        {
            get
            {
                return center;
            }
            set
            {
                if (this.center != value)
                {
                    this.center = value;
                    this.Recalculate();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Radius of the circle
        /// </summary>
        [XSerializable]
        [DefaultValue(0.0)]
        [Calculable]
        [CategoryAttribute("Geometry")]
        [TypeConverter(typeof(MeasuredDoubleConverter))]
        public double Radius
        {
            get
            {
                return radius;
            }
            set
            {
                // Zero is accepted even though the message says greater than 0; only negative
                // values throw, and the stored radius is unchanged.
                if (value < 0)
                {
                    throw new ArgumentException(String.Format("{0} is not valid value for 'Radius'. 'Radius' should be greater than 0.", value), "Radius");
                }
                // Setting the same radius again does not trigger recalculation or redraw.
                if (this.radius != value)
                {
                    this.radius = value;
                    this.Recalculate();
                    this.Invalidate();
                }
            }
        }

		#endregion

        #region Methods

        /// <summary>
        /// Draws all primitives in the list
        /// </summary>
        /// <param name="args">Parameters for rendering</param>
        public override void OnPaint(PaintArguments args)
        {
            // Circles with a radius of 1 or less are not painted, but they still take part in hit
            // tests and bounding boxes.
            if (Math.Abs(Radius) > 1.0)
            {
                // The fill is painted first so the stroke is drawn on top of it.
                args.Stream.FillCircle(Fill, Center, Math.Abs(Radius));
                args.Stream.DrawCircle(Stroke, Center, Math.Abs(Radius));
            }
        }

		/// <summary>
		/// Returns bounded box
		/// </summary>
		/// <returns>The smallest vector rectangle that contains current element</returns>
        public override VectorRectangle GetBoundedBox()
        {
            Vector center = this.Center;
            // For example, center (10, 10) with radius 3 gives a box at (7, 7) with size 6 by 6.
            return new VectorRectangle(center.X - Radius, center.Y - Radius, 2 * Radius, 2 * Radius);
        }

        /// <summary>
        /// Determines whether the given point is on figure
        /// </summary>
        /// <param name="point">A point to test</param>
        /// <returns>true if the specified point is inside current element; otherwise false</returns>
        public override bool GetHitTest(Vector point)
        {
            // This test covers the whole disc, not only the outline, and a point exactly on the
            // radius counts as a hit.
            return (point-this.Center).Abs() <= Radius;
        }

		#endregion
	}
}
