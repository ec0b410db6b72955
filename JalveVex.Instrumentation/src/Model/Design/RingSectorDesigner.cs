/*
 * Gives a RingSector one control point, placed on its inner edge at the middle of the sweep. The
 * getter finds that point on the inner ellipse, scales the bounds by InternalRadius and rotates it
 * by the element's Angle. The setter turns the pointer's distance from the center into
 * InternalRadius, as a fraction of the outer ellipse radius at the middle angle, or sets 0 when
 * the pointer is outside the sweep.
 */
using JalveVex.Framework.Drawing;
using JalveVex.Framework;
using Math = System.Math;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Designer for <see cref="RingSector"/> elements.
    /// </summary>
    [ExcludeDocumentation]
    public class RingSectorDesigner : ArcBaseDesigner {
        /// <summary>
        /// Gets RingSector instance.
        /// </summary>
        public RingSector RingSector { get { return Element as RingSector; } }

        /// <summary>
        /// Inner radius point.
        /// </summary>
        [ControlPoint(PointMode.MovePoint, false)]
        public Vector InternalRadiusPoint {
            get { return GetPointByAngle(RingSector.StartAngle+RingSector.SweepAngle/2); }
            set {
                double startAngle = RingSector.StartAngle;
                double sweepAngle = RingSector.SweepAngle;
                // A negative sweep is normalized. For example, start 30 with sweep -60 becomes
                // start -30 with sweep 60.
                if (sweepAngle<0) {
                    startAngle += sweepAngle;
                    sweepAngle = -sweepAngle;
                }
                double length = (value - RingSector.Bounds.Center).Length;
                double areaLength = GeometryLogic.GetEllipseRadius(RingSector.Bounds,Vector.ToRadians(startAngle+sweepAngle/2));
                // The pointer angle is brought into the range 0 to 360.
                double position = (Vector.ToDegrees((value - RingSector.Bounds.Center).Rotation) + 360) % 360;
                // Tests, with wrap-around, whether the pointer angle lies inside the sweep. With
                // Angle 0, start 350 and sweep 40, a pointer at 10° gives (10-350+360)%360 = 20 ≤
                // 40, so it is inside.
                if ((position - RingSector.Angle - startAngle +360)%360 <= sweepAngle) {
                    // For example, a pointer 40 units from the center with an outer radius of 80
                    // gives 0.5.
                    RingSector.InternalRadius = length / areaLength;
                } else {
                    RingSector.InternalRadius = 0;
                }
            }
        }

        private Vector GetPointByAngle(double angle) {
            VectorRectangle bounds=RingSector.Bounds;
            // The outer bounds are shrunk around the same center by the InternalRadius factor.
            bounds = new VectorRectangle(bounds.Center - RingSector.Size / 2 * RingSector.InternalRadius, RingSector.Size * RingSector.InternalRadius);
            VectorRectangle rect = bounds.GetPositiveRectangle();
            double radians = Vector.ToRadians(angle);
            double dist = GeometryLogic.GetEllipseRadius(rect, radians);
            Vector point = Vector.FromPolar(dist, radians) + rect.Center;//relative to rect
            // The point is rotated about the center by the element's Angle, in the same way as the
            // drawn sector.
            return GeometryLogic.RotateVector(point, rect.Center, Vector.ToRadians(RingSector.Angle));
        }
    }
}
