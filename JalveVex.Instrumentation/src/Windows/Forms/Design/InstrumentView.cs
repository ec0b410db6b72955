/*
 * Draws an element's view and overlays a red dashed rectangle from the origin that shows the
 * control size, converted from screen to document resolution. Changing that size repaints the view
 * manager.
 */
namespace JalveVex.Instrumentation.Windows.Forms.Design
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using JalveVex.Framework;
	using JalveVex.Framework.Model;
	using JalveVex.Framework.Model.Viewing;
	using JalveVex.Framework.Drawing;
	using JalveVex.Instrumentation.Model;
	
	[ExcludeDocumentation]
	public class InstrumentView : ElementView
	{
		Vector controlSize = Vector.Empty;
		
		public InstrumentView(IElement element, ViewManager manager) : base(element, manager)
		{
		}
		
		[Browsable(false)]
		public Vector ControlSize
		{
			get{return this.controlSize;}
			set
			{
				// Only a real change stores the size and invalidates the manager, so assigning the
				// same value causes no repaint. A view without a manager just stores the value.
				if(this.controlSize != value)
				{
					this.controlSize = value;
					if(this.Manager != null)
					{
						this.Manager.Invalidate();
					}
				}
			}
		}
		
		public override void PaintContent(PaintArguments args)
		{
			base.PaintContent(args);
			// Screen units are turned into document units by multiplying by DocumentDPI and then
			// dividing by ScreenDPI. For example, 200 by 100 at 300 document DPI and 100 screen
			// DPI becomes 600 by 300.
			Vector size = this.ControlSize * this.DocumentDPI / this.ScreenDPI;
			args.Stream.DrawRectangle(new SimpleStroke(JalveVex.Framework.Drawing.LineStyle.Dash, Color.Red, 1), new VectorRectangle(Vector.Empty, size));
		}
	}
}
