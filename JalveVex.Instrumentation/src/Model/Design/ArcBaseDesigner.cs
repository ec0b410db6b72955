/*
 * Lets an arc be edited through two rotate-point handles that set the StartAngle and SweepAngle of
 * the ArcBase. GetPointByAngle places a handle on the ellipse of the bounds and then turns it by
 * the arc's own Angle. Each setter undoes that turn and reads the handle's polar angle.
 * GetTotalAngle then picks the sweep nearest the previous one. InitNew gives a new arc its default
 * start and sweep.
 */
using System;
using JalveVex.Framework;
using JalveVex.Framework.Localization;
using JalveVex.Framework.Drawing;

namespace JalveVex.Instrumentation.Model.Design
{
    [ExcludeDocumentation]
    public class ArcBaseDesigner : RectangleElementDesigner
    {
		public ArcBase ArcBase { get {return Rectangle as ArcBase;}}

		private Vector GetPointByAngle(double angle)
		{
			double angleR = Vector.ToRadians(angle);
			double r = GeometryLogic.GetEllipseRadius(Bounds,angleR);
			Vector p0 = Vector.FromPolar(r,angleR) + Bounds.Center;
			return GeometryLogic.RotateVector(p0, Bounds.Center, Vector.ToRadians(ArcBase.Angle));
		}

		[ControlPoint(PointMode.RotatePoint,false)]
		public Vector StartAnglePoint
		{
			get {return GetPointByAngle(ArcBase.StartAngle);}
			set 
			{
				// The end angle is taken before StartAngle changes, so the sweep can be recomputed
				// and the far end stays where it was.
				double endAngle = ArcBase.StartAngle + ArcBase.SweepAngle;
				Vector p = GeometryLogic.RotateVector(
					value, Bounds.Center, Vector.ToRadians(-ArcBase.Angle));
				ArcBase.StartAngle = Vector.ToDegrees((p - Bounds.Center).Rotation);
				ArcBase.SweepAngle = GetTotalAngle(ArcBase.SweepAngle,endAngle - ArcBase.StartAngle);
			}
		}
		[ControlPoint(PointMode.RotatePoint,false)]
		public Vector EndAnglePoint
		{
			get	{return GetPointByAngle(ArcBase.StartAngle + ArcBase.SweepAngle);}
			set 
			{
				Vector p = GeometryLogic.RotateVector(
					value, Bounds.Center, Vector.ToRadians(-ArcBase.Angle));
				ArcBase.SweepAngle = GetTotalAngle(ArcBase.SweepAngle, 
					Vector.ToDegrees((p - Bounds.Center).Rotation) - ArcBase.StartAngle);
			}
		}

		/// <summary>
		/// Adds or subtracts a full turn when that lands closer to the old sweep, so crossing the
		/// 0/360 seam does not flip the arc. Example: old 350, new -5 gives diff -355 and add +360;
		/// 355 is not less than 5, so the result is 355.
		/// </summary>
		private double GetTotalAngle(double oldTotalAngle, double totalAngle)
		{
			double angleDiff = totalAngle - oldTotalAngle;
			double addAngle = 360 * Math.Sign(-angleDiff);
			if(Math.Abs(angleDiff) < Math.Abs(angleDiff + addAngle))
			{
				return totalAngle;
			}
			else
			{
				return totalAngle + addAngle;
			}
		}

		public override void InitNew()
		{
			base.InitNew ();
			ArcBase.StartAngle = 45;
			ArcBase.SweepAngle = 145;
		}
	}
}
