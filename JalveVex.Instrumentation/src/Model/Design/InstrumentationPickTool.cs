/*
 * Pick tool that differs from its base only in showing the instrumentation test cursor.
 */
using JalveVex.Framework;
using JalveVex.Framework.Model.Viewing;
using System.Windows.Forms;
using JalveVex.Framework.Model.Runtime;
using JalveVex.Instrumentation.Model.Drawing;

namespace JalveVex.Instrumentation.Model.Design
{
	[ExcludeDocumentation]
	public class InstrumentationPickTool : PickTool
	{
		public InstrumentationPickTool(ViewManager manager) : base(manager)
		{
		}

		public override Cursor GetCursor()
		{
			return InstrumentationCursors.Test;
		}

	}
}
