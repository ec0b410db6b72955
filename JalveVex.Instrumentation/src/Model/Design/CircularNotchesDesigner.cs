/*
 * Gives new circular-notch elements a default notch length and count, after the circular-shape
 * defaults from the base InitNew.
 */
using JalveVex.Framework;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Instrumentation.Model.Design
{
    [ExcludeDocumentation]
    public class CircularNotchesDesigner: CircularShapeDesigner
	{
		public CircularNotches CircularNotches { get {return Element as CircularNotches;}}

		public override void InitNew()
		{
			base.InitNew ();
			// Defaults are set after base.InitNew, so they override any values it set.
			CircularNotches.Length = 30;
			CircularNotches.Count = 5;
		}
	}
}
