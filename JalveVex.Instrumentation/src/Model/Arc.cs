using System;
using System.Drawing.Drawing2D;
using JalveVex.Framework.Drawing;
using JalveVex.Instrumentation.Model.Design;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Drawing.Design.Descriptors;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Framework.Document;

using Vector=JalveVex.Framework.Drawing.Vector;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Arc element
	/// </summary>
    public class Arc : ArcBase
	{
		#region Methods

        /// <summary>
        /// Determines whether the given point in on element
        /// </summary>
        /// <param name="point">A point to test</param>
        /// <returns>true if the specified point is inside current element; otherwise false</returns>
        public override bool GetHitTest(Vector point)
        {
            Vector pt = GeometryLogic.RotateVector(point, Bounds.Center, Vector.ToRadians(-this.Angle));
            Vector vec = pt - this.Bounds.Center;
            // This is the distance from center to ellipse outline in the direction of the point,
            // in the unrotated frame.
            double radius = GeometryLogic.GetEllipseRadius(this.Bounds, vec.Rotation);
            
            double drawTolerance = 5;
            if (Stroke != null)
            {
                drawTolerance = Math.Max(drawTolerance, Stroke.Width / 2 + 1);
            }
            // The base test limits the hit to the swept angle and the widened ellipse; this adds
            // the rule that the point lies near the outline itself, within the tolerance.
            return base.GetHitTest(point) && Math.Abs((vec).Length - radius) <= drawTolerance;
        }
		#endregion
	}
}
