/*
 * Edits a CircularShape through a radius handle on its right and a rotation handle half a radius
 * from the centre. A drag creates the shape from centre to rim, and the centre is drawn as a
 * moving point.
 */
using JalveVex.Framework;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Localization;
using JalveVex.Framework.Model.Viewing;
using JalveVex.Framework.Drawing.ResourceModel;

namespace JalveVex.Instrumentation.Model.Design
{
    [ExcludeDocumentation]
    public class CircularShapeDesigner : InstrumentationElementDesigner
	{
		public CircularShape CircularShape { get {return Element as CircularShape;}}

		[ControlPoint(PointMode.SizeWE,false)]
		public Vector RadiusPointRight
		{
			get { return CircularShape.Center + new Vector(CircularShape.Radius, 0);}
			set { CircularShape.Radius = (value - CircularShape.Center).Abs();}
		}

		[ControlPoint(PointMode.Rotate,false, DependsOn=new string[]{"Angle"})]
		public Vector AnglePoint
		{
			get	
			{
				// At Angle 0 the handle sits straight up from the centre, half a radius away, and
				// is then turned about the centre by Angle.
				Vector p = CircularShape.Center + new Vector(0, - CircularShape.Radius / 2);
				return GeometryLogic.RotateVector(p, CircularShape.Center, 
					Vector.ToRadians(CircularShape.Angle));
			}
			// The 90 degrees offsets the handle's upright rest position. An unrotated handle reads
			// -90 from Rotation, and adding 90 gives back Angle 0, so get and set round-trip.
			set {CircularShape.Angle = Vector.ToDegrees((value - CircularShape.Center).Rotation) + 90;}
		}

		public override void DragNew(Vector startPoint, Vector endPoint)
		{
			CircularShape.Center = startPoint;
			CircularShape.Radius = (startPoint - endPoint).Length;
		}

		public override void PaintAdornments(GraphicStream stream, View view)
		{
			stream.BeginGroup();
			Vector p = view.ToView(CircularShape, CircularShape.Center);
			DrawMovingPoint(stream, p);
			stream.EndGroup();
			base.PaintAdornments (stream, view);
		}
	}
}
