/*
 * Creation tool for new elements that reacts only to the left mouse button. While active it
 * repaints the instrument shown in the current view through that instrument's designer.
 */
using System;
using JalveVex.Framework;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Model;
using JalveVex.Framework.Drawing;
using System.ComponentModel.Design;
using JalveVex.Framework.Model.Viewing;

namespace JalveVex.Instrumentation.Model.Design
{
	[ExcludeDocumentation]
	public class InstrumentationNewTool : NewElementTool
	{
		public InstrumentationNewTool(ViewManager manager, Type elementType) : base(manager, elementType)
		{
		}

		protected Instrument Instrument 
		{
			// Null unless the view is an ElementView whose element is an Instrument.
			get	{return (Manager.View is ElementView) ? (Manager.View as ElementView).Element as Instrument : null;}
		}


		public override void MouseDown(MouseArguments args)
		{
			// Other mouse buttons are ignored, so no element is created with them.
			if(args.Button == System.Windows.Forms.MouseButtons.Left)
			{
				base.MouseDown (args);
			}
		}

		public override void Paint(PaintArguments args)
		{
			// The base tool paints first and the instrument is drawn after it.
			base.Paint (args);
				IElementDesignerHost host = Manager.GetService(typeof(IElementDesignerHost)) as IElementDesignerHost;
				if(host != null && Instrument != null)
				{
					InstrumentationElementDesigner ied = host.GetDesigner(Instrument) as InstrumentationElementDesigner;
					ied.Paint(args, Manager.View);
				}
		}
	}
}
