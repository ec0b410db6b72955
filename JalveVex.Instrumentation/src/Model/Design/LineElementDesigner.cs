using JalveVex.Framework.Drawing;
using JalveVex.Framework;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Designer for <see cref="LineElement"/> element.
    /// </summary>
    [ExcludeDocumentation]
    public class LineElementDesigner : InstrumentationElementDesigner {
        /// <summary>
        /// Gets LineElement instance.
        /// </summary>
        public LineElement LineElement { get { return Element as LineElement; } }

        /// <summary>
        /// Sets start and end points.
        /// </summary>
        /// <param name="startPoint">Start drag point.</param>
        /// <param name="endPoint">End drag point.</param>
        public override void DragNew(Vector startPoint, Vector endPoint) {
            LineElement.StartPoint = startPoint;
            LineElement.EndPoint = endPoint;
        }

        #region Painting

        public override void PaintAdornments(GraphicStream stream, View view) {
            double arrowSize = 35;
            Stroke solidStroke = new SimpleStroke(LineStyle.Solid, System.Drawing.Color.Blue, 1.0d);
            Vector startPointNorm = view.ToView(LineElement, LineElement.StartPoint);
            Vector endPointNorm = view.ToView(LineElement, LineElement.EndPoint);
            // The direction and the arrow ends come from view coordinates.
            Vector distanse = endPointNorm - startPointNorm;
            stream.BeginGroup();
            //draw arrows
            distanse.Length = arrowSize; 
            // The start arrow runs from the start point inward along the line. The end arrow
            // finishes exactly on the end point.
            DrawArrow(stream, solidStroke, startPointNorm, startPointNorm + distanse);
            DrawArrow(stream, solidStroke, endPointNorm - distanse, endPointNorm);
            stream.EndGroup();

            base.PaintAdornments(stream, view);
        }

        #endregion
    }
}
