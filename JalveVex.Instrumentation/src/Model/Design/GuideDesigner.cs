/*
 * Designer for guides. A drag sets the guide's two endpoints directly, and painting draws a thin
 * red dash-dot line between them.
 */
using JalveVex.Framework;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Instrumentation.Model.Design
{
    [ExcludeDocumentation]
    public class GuideDesigner: CompositeDesigner
    {
		public Guide Guide { get {return Element as Guide;}}


		public override void DragNew(Vector startPoint, Vector endPoint)
		{
			Guide.StartPoint = startPoint;
			Guide.EndPoint = endPoint;
		}

		protected override void PaintContent(PaintArguments args)
		{
			// Replaces the content painting with a fixed red dash-dot stroke of width 1.
			args.Stream.DrawLine(new SimpleStroke(LineStyle.DashDot, Color.Red, 1), Guide.StartPoint, Guide.EndPoint);
		}
	}
}
