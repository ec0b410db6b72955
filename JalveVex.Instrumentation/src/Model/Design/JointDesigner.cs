/*
 * Lets a user edit a Joint, drawn as an arc around a center, on the design surface. It offers
 * three control points: a radius handle to the right of the center, and handles at the start and
 * end of the arc. The angle handles turn the pointer position into degrees, and GetTotalAngle
 * keeps the sweep close to its previous value so it does not jump by a full turn. DragNew sets the
 * center and radius from a drag. Painting draws a dotted red arc with its two bounding radii, and
 * adornments add a move point at the center.
 */
using System;
using System.Drawing;
using JalveVex.Framework.Drawing;
using JalveVex.Framework;
using Math = System.Math;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Designer for <see cref="Joint"/> elements.
    /// </summary>
    [ExcludeDocumentation]
    public class JointDesigner : CompositeDesigner {
        /// <summary>
        /// Gets Joint instance.
        /// </summary>
        public Joint Joint { get { return Element as Joint; } }

        /// <summary>
        /// Right radius point.
        /// </summary>
        [ControlPoint(PointMode.SizeWE, false)]
        public Vector RadiusPointRight {
            get { return Joint.Center + new Vector(Joint.Radius, 0); }
            // Radius is the full distance from the pointer to the center, so moving the handle
            // vertically also changes the radius.
            set { Joint.Radius = (value - Joint.Center).Abs(); }
        }

        /// <summary>
        /// Start angle point.
        /// </summary>
        [ControlPoint(PointMode.RotatePoint, false)]
        public Vector StartAnglePoint {
            get { return Joint.PercentToPoint(0, Joint.Radius); }
            set {
                // The end angle is taken before StartAngle changes, so the end of the arc stays
                // put while its start moves.
                double endAngle = Joint.StartAngle + Joint.TotalAngle;
                Joint.StartAngle = Vector.ToDegrees((value - Joint.Center).Rotation);
                Joint.TotalAngle = GetTotalAngle(Joint.TotalAngle, endAngle - Joint.StartAngle);
            }
        }

        /// <summary>
        /// End angle point.
        /// </summary>
        [ControlPoint(PointMode.RotatePoint, false)]
        public Vector EndAnglePoint {
            get { return Joint.PercentToPoint(1, Joint.Radius); }
            set { Joint.TotalAngle = GetTotalAngle(Joint.TotalAngle, Vector.ToDegrees((value - Joint.Center).Rotation) - Joint.StartAngle); }
        }

        /// <summary>
        /// Sets start and end points.
        /// </summary>
        /// <param name="startPoint">Start drag point.</param>
        /// <param name="endPoint">End drag point.</param>
        public override void DragNew(Vector startPoint, Vector endPoint) {
            Joint.Center = startPoint;
            Joint.Radius = (endPoint - startPoint).Abs();
        }

        /// <summary>
        /// Picks whichever of totalAngle and totalAngle±360 lies closer to the old sweep. For
        /// example, old 350 and candidate -5 give angleDiff -355 and addAngle 360; since 355 &gt;
        /// 5, it returns 355.
        /// </summary>
        private double GetTotalAngle(double oldTotalAngle, double totalAngle) {
            double angleDiff = totalAngle - oldTotalAngle;
            double addAngle = 360*Math.Sign(-angleDiff);
            if (Math.Abs(angleDiff) < Math.Abs(angleDiff + addAngle)) {
                return totalAngle;
            } else {
                return totalAngle + addAngle;
            }
        }

        #region Painting

        protected override void PaintContent(JalveVex.Framework.Model.PaintArguments args) {
            // Nothing is drawn for a zero sweep or a radius of 1e-5 or less.
            if (Joint.TotalAngle!=0 && Joint.Radius>1e-5) {
                Stroke dashStroke = new SimpleStroke(LineStyle.Dot, Color.Red, 1.0d);
                // DrawArc takes the square that bounds the circle: its top-left corner plus a
                // width and height of twice the radius.
                args.Stream.DrawArc(dashStroke, Joint.Center.X - Joint.Radius, Joint.Center.Y - Joint.Radius, 2*Joint.Radius, 2*Joint.Radius, Joint.StartAngle, Joint.TotalAngle);
                // A sweep of exactly 360 is a closed circle, so no bounding radii are drawn.
                if (Joint.TotalAngle != 360) {
                    args.Stream.DrawLine(dashStroke, Joint.Center, Joint.PercentToPoint(0, Joint.Radius));
                    args.Stream.DrawLine(dashStroke, Joint.Center, Joint.PercentToPoint(1, Joint.Radius));
                }
            }
        }

        /// <summary>Paints adorners of the <see cref="Joint"/> element.</summary>
        /// <param name="stream">Graphic stream.</param>
        /// <param name="view">Current view.</param>
        public override void PaintAdornments(GraphicStream stream, JalveVex.Framework.Model.Viewing.View view) {
            stream.BeginGroup();
            // The center is mapped into view coordinates before the moving point is drawn.
            Vector center=view.ToView(Joint, Joint.Center);
            DrawMovingPoint(stream, center);
            stream.EndGroup();

            base.PaintAdornments(stream, view);
        }

        #endregion
    }
}
