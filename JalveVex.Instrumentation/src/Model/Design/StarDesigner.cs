using JalveVex.Framework.Drawing;
using JalveVex.Framework;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Viewing;
using Math = System.Math;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Designer for <see cref="Star"/> elements.
    /// </summary>
    [ExcludeDocumentation]
    public class StarDesigner : PolygonDesigner {
        /// <summary>
        /// Gets Star instance.
        /// </summary>
        public Star Star { get { return Element as Star; } }

        /// <summary>
        /// End radius point.
        /// </summary>
        [ControlPoint(PointMode.MovePoint, false)]
        public Vector InternalRadiusPoint {
            // Inner vertices lie halfway between outer ones, offset from the top by π/Sides. With
            // 5 sides that is 36°.
            get { return GeometryLogic.RotateVector(Vector.FromPolar(Star.InternalRadius, -Math.PI/2 + Math.PI/Star.Sides), Vector.Empty, Vector.ToRadians(Star.Angle)) + Star.Center; }
            set { Star.InternalRadius = (value - Star.Center).Abs(); }
        }

        /// <summary>
        /// Sets center, radius and internal radius.
        /// </summary>
        /// <param name="startPoint">Start drag point.</param>
        /// <param name="endPoint">End drag point.</param>
        public override void DragNew(Vector startPoint, Vector endPoint) {
            // The base sets Center and Radius first, and the inner radius is derived from that
            // Radius.
            base.DragNew(startPoint, endPoint);
            // The default inner radius is a third of the outer radius.
            Star.InternalRadius = Star.Radius/3;
        }
    }
}
