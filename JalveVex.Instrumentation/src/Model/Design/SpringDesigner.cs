using JalveVex.Framework.Drawing;
using JalveVex.Framework;
using System;

namespace JalveVex.Instrumentation.Model.Design {
    [ExcludeDocumentation]
    public class SpringDesigner : LineElementDesigner {
        public Spring Spring {
            get { return Element as Spring; }
        }

        [ControlPoint(PointMode.MovePoint, false)]
        public Vector AmplitudePoint {
            get {
                Vector direction = Spring.EndPoint - Spring.StartPoint;
                Vector perpendicular = direction.GetPerpendicular();
                perpendicular.Length = Spring.Amplitude;
                // pos is CoilsCount/2 rounded up, e.g. 5 coils give 3. The handle is then placed
                // (3 - 0.5)/5 = 0.5 of the way along the line.
                int pos = Spring.CoilsCount / 2 + Spring.CoilsCount % 2;
                direction.Length = direction.Length*(pos - 0.5)/Spring.CoilsCount;
                // Odd coils bulge to the positive side, so the handle sits on the peak of that
                // coil.
                return Spring.StartPoint + direction +
                       perpendicular*(pos%2==1 ? 1 : -1);
            }
            set {
                // pr runs from the pointer to its foot on the line. Its length is the amplitude,
                // and the cross-product sign picks the side, mirrored for an even coil as in the getter.
                Vector pr = value.GetProjection(Spring.StartPoint, Spring.EndPoint) - value;
                Vector axis = Spring.StartPoint - Spring.EndPoint;
                double side = pr.X * axis.Y - pr.Y * axis.X;
                int coil = Spring.CoilsCount / 2 + Spring.CoilsCount % 2;
                Spring.Amplitude = pr.Length*Math.Sign(side)*(coil%2==1 ? 1 : -1);
            }
        }

    }
}
