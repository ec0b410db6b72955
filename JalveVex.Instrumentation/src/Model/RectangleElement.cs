using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using JalveVex.Instrumentation.Model.Design;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using VectorRectangle=JalveVex.Framework.Drawing.VectorRectangle;
using PropertyUnits=JalveVex.Framework.Drawing.PropertyUnits;
using JalveVex.Framework.Drawing.Design.Descriptors;
using Vector=JalveVex.Framework.Drawing.Vector;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Base class for all RectangleElement
	/// </summary>
	[DesignerAttribute(typeof(RectangleElementDesigner),typeof(ElementDesigner))]
 	[ToolboxBitmap(typeof(RectangleElement))]
    public abstract class RectangleElement: Element
	{
		#region Fields

        /// <summary>
        /// Angle is kept in degrees, rounded to two decimals and limited to the range -360 to 360
        /// by the setter.
        /// </summary>
        private double angle = 0;
        /// <summary>
        /// Center and Size describe the unrotated rectangle; rotation is applied around its center.
        /// </summary>
        private Vector center;
        private Vector size;
        /// <summary>
        /// The transform is cached lazily and discarded whenever Center, Size or Angle changes, so
        /// it always matches the current geometry.
        /// </summary>
        private Matrix transformMatrix;

		#endregion

		#region Constructor
        
        /// <summary>
        /// Creates a new rectangle element
        /// </summary>
        protected RectangleElement()
        {
        }

		#endregion

		#region Properties

        /// <summary>
        /// Gets or sets the center of the rectangle
        /// </summary>
        [XSerializable]
        [Calculable]
        [CategoryAttribute("Geometry")]
        [ControlPoint(PointMode.Move,true)]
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
                    // The cached matrix depends on the center, so it must be released and cleared
                    // before Recalculate and Invalidate run, or painting would use the old
                    // position.
                    if (this.transformMatrix != null)
                    {
                        this.transformMatrix.Dispose();
                        this.transformMatrix = null;
                    }
                    this.Recalculate();
                    this.Invalidate();
                }
            }
        }

		/// <summary>
		/// Gets or sets the height and width of the rectangle
		/// </summary>
		[XSerializable]
		[Calculable]
		[CategoryAttribute("Geometry")]
		public Vector Size
		{
			get 
            { 
                return size; 
            }
            set
            {
                if (this.size != value)
                {
                    this.size = value;
                    // The rotation pivot is the bounds center, which moves when the size changes,
                    // so the cached matrix is released here too.
                    if (this.transformMatrix != null)
                    {
                        this.transformMatrix.Dispose();
                        this.transformMatrix = null;
                    }
                    this.Recalculate();
                    this.Invalidate();
                }
            }
		}
		
		/// <summary>
		/// Gets or sets the Angle ( rotation ) for rectangle
		/// </summary>
		[XSerializable]
		[DefaultValue(0.0)]
		[Calculable]
		[CategoryAttribute("Geometry")]
		public double Angle
		{
			get 
            { 
                return angle; 
            }
            set
            {
                // The C# remainder keeps the sign of the operand, so 370 becomes 10 while -370
                // becomes -10; negative angles are not folded into 0 to 360.
                double val = Math.Round(value % 360, 2);
                // Comparing the rounded value avoids recalculating and redrawing for changes below
                // 0.01 degrees.
                if (angle != val)
                {
                    angle = val;
                    if (this.transformMatrix != null)
                    {
                        this.transformMatrix.Dispose();
                        this.transformMatrix = null;
                    }
                    this.Recalculate();
                    this.Invalidate();
                }
            }
		}

        /// <summary>
        /// Gets or sets bounds of the rectangle
        /// </summary>
        [Browsable(false)]
        public VectorRectangle Bounds
        {
            get
            {
                // Size may be negative; GetPositiveRectangle turns the result into a rectangle
                // with positive width and height around the same center.
                return new VectorRectangle( this.Center - this.Size / 2 , this.Size ).GetPositiveRectangle();
            }
            set
            {
                // The setter stores the center and the size separately, so each assignment
                // releases the matrix and triggers its own recalculation.
                this.Center = value.Location + value.Size / 2;
                this.Size = value.Size;
            }
        }

        /// <summary>
        /// Gets the matrix that transforms local coordinate system for the figure
        /// </summary>
        private Matrix TransformMatrix
        {
            get 
            {
                if (this.transformMatrix == null)
                {
                    // GetTransformMatrix turns by 90 degrees less the angle it is given, so the
                    // matrix rotates around the bounds center by Angle; Angle 0 is the identity.
                    transformMatrix = GeometryLogic.GetTransformMatrix(this.Bounds.Center, Vector.ToRadians(-this.Angle + 90));
                }
                return this.transformMatrix;
            }
        }

		#endregion

        #region Methods

        /// <summary>
        /// Determines whether the given point in on element
        /// </summary>
        /// <param name="point">A point to test</param>
        /// <returns>true if the specified point is inside current element; otherwise false</returns>
        public override bool GetHitTest(Vector point)
        {
            VectorRectangle bounds = this.Bounds;
            // The point is rotated back by the element angle into the unrotated frame, so a plain
            // rectangle containment test is enough.
            return bounds.Contains( GeometryLogic.RotateVector( point, bounds.Center, Vector.ToRadians(-this.Angle) ) );         
        }

        /// <summary>
		/// Returns bounded rectangle
		/// </summary>
		/// <returns>The smallest vector rectangle that contains current element</returns>
        public override VectorRectangle GetBoundedBox()
        {
            // The four corners are mapped through the same matrix used for painting, and the box
            // is their axis-aligned extent.
            Matrix m = this.TransformMatrix;
            Vector topLeft = GeometryLogic.MultiplyVector(Bounds.TopLeft, m);
            Vector topRight = GeometryLogic.MultiplyVector(Bounds.TopRight, m);
            Vector bottomLeft = GeometryLogic.MultiplyVector(Bounds.BottomLeft, m);
            Vector bottomRight = GeometryLogic.MultiplyVector(Bounds.BottomRight, m);

            double min_X = Math.Min(Math.Min(topLeft.X, topRight.X), Math.Min(bottomLeft.X, bottomRight.X));
            double min_Y = Math.Min(Math.Min(topLeft.Y, topRight.Y), Math.Min(bottomLeft.Y, bottomRight.Y));

            double max_X = Math.Max(Math.Max(topLeft.X, topRight.X), Math.Max(bottomLeft.X, bottomRight.X));
            double max_Y = Math.Max(Math.Max(topLeft.Y, topRight.Y), Math.Max(bottomLeft.Y, bottomRight.Y));
            
            // For example, corners at x = 0, 10, 5, -5 give a box starting at x = -5 with width
            // 15.
            return new VectorRectangle(min_X, min_Y, max_X - min_X, max_Y - min_Y);
        }
        /// <summary>
        /// Draws element's content. Overriden by subclasses
        /// </summary>
        /// <param name="args">Parameters for rendering</param>
        protected virtual void DrawContent(PaintArguments args)
        {
        }

        /// <summary>
        /// Draws all primitives in the list
        /// </summary>
        /// <param name="args">Parameters for rendering</param>
        public override void OnPaint(PaintArguments args)
        {
            // An element with zero width or height paints nothing of its own, but base painting
            // still runs below.
            if (this.Bounds.Width != 0 && this.Bounds.Height != 0)
            {
                args.Stream.BeginGroup();
                // The transform is applied only when the element is rotated.
                if (this.Angle != 0)
                {
                    args.Stream.Transform(this.TransformMatrix);
                }

                // Sizes at or under 0.001, including negative ones, skip the content; the group is
                // still opened and closed so begin and end stay paired.
                if (this.Size.Width > 0.001 && this.Size.Height > 0.001)
                {
                    args.Stream.SetSmoothMode(this.Smooth);
                    this.DrawContent(args);
                }
                args.Stream.EndGroup();
            }
            base.OnPaint(args);
        }
    
        #endregion

        #region IElement Members

        /// <summary>
        /// Releases the resources associated with the current instance
        /// </summary>
        /// <param name="disposing">Is called from user code</param>
        protected override void Dispose(bool disposing)
        {
            // The cached matrix is owned by this element and released with it.
            if (this.transformMatrix != null)
            {
                this.transformMatrix.Dispose();
            }
            base.Dispose (disposing);
        }
        #endregion
    }
}
