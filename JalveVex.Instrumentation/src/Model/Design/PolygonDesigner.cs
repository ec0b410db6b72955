using JalveVex.Framework.Drawing;
using JalveVex.Framework;
using Math = System.Math;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Designer for <see cref="Polygon"/> elements.
    /// </summary>
    [ExcludeDocumentation]
    public class PolygonDesigner : InstrumentationElementDesigner {
        /// <summary>
        /// Gets Polygon instance.
        /// </summary>
        public Polygon Polygon { get { return Element as Polygon; } }

        /// <summary>
        /// End radius point.
        /// </summary>
        [ControlPoint(PointMode.MovePoint, false)]
        public Vector RadiusPoint {
            // At Angle 0 the radius handle lies straight above the centre (-90°, with y pointing
            // down). It is then turned by Angle about the centre.
            get { return GeometryLogic.RotateVector(Vector.FromPolar(Polygon.Radius, -Math.PI / 2), Vector.Empty, Vector.ToRadians(Polygon.Angle)) + Polygon.Center; }
            set { Polygon.Radius = (value - Polygon.Center).Abs(); }
        }

        [ControlPoint(PointMode.Rotate, false)]
        public Vector AnglePoint {
            get {
                // The rotate handle sits halfway between the centre and the top vertex, so it does
                // not overlap the radius handle.
                Vector rotateCenterPoint = Polygon.Center + new Vector(0, -Polygon.Radius/2);
                return GeometryLogic.RotateVector(rotateCenterPoint, Polygon.Center, Vector.ToRadians(Polygon.Angle));
            }
            // +90 undoes the -90 offset of the handle. A point straight above the centre gives
            // Angle 0, and one to the right gives 90.
            set { Polygon.Angle = Vector.ToDegrees((value - Polygon.Center).Rotation) + 90; }
        }

        /// <summary>
        /// Initializes new element. This method is used when new element added in the workspace.
        /// </summary>
        public override void InitNew() {
            // Sides is set before base.InitNew runs, so base initialisation already sees a
            // five-sided polygon.
            Polygon.Sides = 5;
            base.InitNew();
        }

        /// <summary>
        /// Sets center and radius.
        /// </summary>
        /// <param name="startPoint">Start drag point.</param>
        /// <param name="endPoint">End drag point.</param>
        public override void DragNew(Vector startPoint, Vector endPoint) {
            Polygon.Center = startPoint;
            // The radius is the distance from press to release, whichever way the drag goes.
            Polygon.Radius = (startPoint - endPoint).Length;
        }

        #region Painting

        /// <summary>Paints adorners of the <see cref="Polygon"/> element.</summary>
        /// <param name="stream">Graphic stream.</param>
        /// <param name="view">Current view.</param>
        public override void PaintAdornments(GraphicStream stream, View view) {
            stream.BeginGroup();
            Vector center=view.ToView(Polygon, Polygon.Center);
            DrawMovingPoint(stream, center);
            PaintRotatePoint(stream, center, view.ToView(Polygon, AnglePoint));
            stream.EndGroup();

            base.PaintAdornments(stream, view);
        }

        #endregion
    }
}
