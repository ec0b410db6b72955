/*
 * Selection designer that differs from its base only in showing the instrumentation move cursor.
 */
using System;
using System.Windows.Forms;
using JalveVex.Framework;
using JalveVex.Framework.Model.Design;
using JalveVex.Instrumentation.Model.Drawing;

namespace JalveVex.Instrumentation.Model.Design
{
	[ExcludeDocumentation]
	public class InstrumentationSelectionDesigner : SelectionDesigner
	{
		public InstrumentationSelectionDesigner(IServiceProvider provider, ElementDesigner[] designers): base(provider, designers)
		{
		}

		public override Cursor GetMoveCursor()
		{
			return InstrumentationCursors.Move;
		}
	
	}
}
