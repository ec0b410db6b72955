/*
 * Exposes the Distance of a ScaleElement as a draggable point. The point sits at the scale's
 * midpoint, offset by Distance along the direction the parent IScale uses for distance. When the
 * parent is not an IScale, the getter returns Vector.Empty and the setter does nothing. DragNew
 * sets the distance to the length of the drag.
 */
using JalveVex.Framework.Drawing;
using JalveVex.Framework;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Designer for <see cref="ScaleElement"/> element.
    /// </summary>
    [ExcludeDocumentation]
    public class ScaleElementDesigner : InstrumentationElementDesigner {
        /// <summary>
        /// Gets ScaleElement instance.
        /// </summary>
        public ScaleElement ScaleElement { get { return Element as ScaleElement; } }

        [ControlPoint(PointMode.MovePoint, false)]
        public Vector DistancePoint {
            get {
                if (ScaleElement.Parent!=null && ScaleElement.Parent is IScale) {
                    IScale scale = ScaleElement.Parent as IScale;
                    return scale.ValueToPoint(scale.PercentToValue(0.5), ScaleElement.Distance);
                }
                return Vector.Empty;
            }
            set {
                if (ScaleElement.Parent!=null && ScaleElement.Parent is IScale) {
                    IScale scale = ScaleElement.Parent as IScale;
                    // The points at distance 0 and distance 1 from the scale's midpoint define the
                    // direction along which distance is measured.
                    Vector center = scale.ValueToPoint(scale.PercentToValue(0.5), 0);
                    Vector diameter = scale.ValueToPoint(scale.PercentToValue(0.5), 1) - center;
                    Vector dvalue = value - center;
                    Vector pr = dvalue.GetProjection(diameter, Vector.Empty);
                    Vector diameterPer = diameter.GetPerpendicular();
                    // The sign of this cross product with the perpendicular tells which side of
                    // the midpoint, along that direction, the pointer lies on, so Distance can be
                    // negative.
                    double pos = diameterPer.X * dvalue.Y - diameterPer.Y * dvalue.X;
                    ScaleElement.Distance = pr.Length*System.Math.Sign(pos);
                }
            }
        }

        /// <summary>
        /// Sets distance.
        /// </summary>
        /// <param name="startPoint">Start drag point.</param>
        /// <param name="endPoint">End drag point.</param>
        public override void DragNew(Vector startPoint, Vector endPoint) {
            // A drag always gives a distance of zero or more.
            ScaleElement.Distance = (startPoint - endPoint).Length;
        }
    }
}
