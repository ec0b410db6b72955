/*
 * Edits a Circle through one handle on its right edge that sets the radius, and creates it by a
 * drag from centre to rim. The centre is drawn as a moving point before the base adornments.
 */
using JalveVex.Framework;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Instrumentation.Model.Design
{
    [ExcludeDocumentation]
    public class CircleDesigner: InstrumentationElementDesigner
	{
		public Circle Circle { get {return Element as Circle;}}

		[ControlPoint(PointMode.SizeWE,false)]
		public Vector RadiusPointRight
		{
			get { return Circle.Center + new Vector(Circle.Radius, 0);}
			// The new radius comes from the handle's offset from the centre.
			set { Circle.Radius = (value - Circle.Center).Abs();}
		}

		public override void DragNew(Vector startPoint, Vector endPoint)
		{
			Circle.Center = startPoint;
			// The radius is the distance from the press point to the release point.
			Circle.Radius = (startPoint - endPoint).Length;
		}

		public override void PaintAdornments(GraphicStream stream, View view)
		{
			stream.BeginGroup();
			Vector p = view.ToView(Circle, Circle.Center);
			DrawMovingPoint(stream, p);
			stream.EndGroup();
			base.PaintAdornments (stream, view);
		}
	}
}
