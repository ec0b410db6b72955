/*
 * Selection tool that paints the instrument under its own adornments. Ctrl with the left button
 * toggles the link of a control point on a selected element. A plain left click is handled by the
 * base select tool, and other buttons do nothing.
 */
using System.Windows.Forms;
using JalveVex.Framework;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Model.Viewing;
using JalveVex.Framework.Model.CommandsModel;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;

namespace JalveVex.Instrumentation.Model.Design
{
	[ExcludeDocumentation]
    public class InstrumentationSelectTool : SelectTool
	{
		public InstrumentationSelectTool(ViewManager manager) : base (manager)
        {
		}

        protected Instrument Instrument
        {
            get
            {
                return (Manager.View is ElementView) ? (Manager.View as ElementView).Element as Instrument : null;
            }
        }

		public override void Paint(PaintArguments args)
		{
			// The instrument is painted before base.Paint, so selection adornments land on top of
			// it.
			IElementDesignerHost host = Manager.GetService(typeof(IElementDesignerHost)) as IElementDesignerHost;

			if(host != null && Instrument != null)
			{
				InstrumentationElementDesigner ied = host.GetDesigner(Instrument) as InstrumentationElementDesigner;
				ied.Paint(args, Manager.View);
			}
			base.Paint (args);
		}

		public override void MouseDown(MouseArguments args)
		{
			if(args.Button == MouseButtons.Left)
			{
				// Ctrl with a left click never reaches base selection; it only acts on a control
				// point under the mouse.
				if(args.Ctrl)
				{
					SelectionDesigner sd = GetDesigner();
					if(sd != null && CanShowAdornments)
					{
						Vector mousePoint = new Vector(args.X, args.Y);
						PointDescriptor foundAdornment = null;
						// Only the first selected designer that reports a point adornment at the
						// mouse is used.
						foreach(ElementDesigner ed in sd.Designers)
						{
							foundAdornment = ed.GetAdornment(mousePoint, Manager.View) as PointDescriptor;
							if(foundAdornment != null) 
							{
								break;
							}
						}
						if(foundAdornment != null)
						{
							IUndoStack undo = Manager.GetService(typeof(IUndoStack)) as IUndoStack;
							// The position is stored before the link changes, so the command taken
							// afterwards describes the change.
							foundAdornment.RememberPosition();
							// A linked point is unlinked; any other point is linked at the mouse
							// position.
							if(foundAdornment.GetPointType() == PointType.Linked)
							{
								foundAdornment.ResetLink();
							}
							else
							{
								foundAdornment.SetLink(mousePoint);
							}
							// With no undo stack the link still changes, but no command is
							// recorded.
							if(undo != null)
							{
								undo.AddCommand(foundAdornment.GetCommand());
							}
						}
					}
				}
				else
				{
					base.MouseDown(args);
				}
			}
		}

	}
}
