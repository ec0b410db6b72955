using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Framework.Drawing;
using JalveVex.Instrumentation;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Windows.Forms;

namespace Example
{
	/// <summary>
	/// Shows each classic widget at its default size, and an IndicatorWidget holding an instrument;
	/// with the argument "design", the IndicatorWidget on a design surface.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(args.Length > 0 && args[0] == "design" ? CreateDesignForm() : CreateForm());
		}

		/// <summary>
		/// An IndicatorWidget on a DesignSurface, which plays Visual Studio: double-click the widget, or
		/// click its verb below it, to open the instrument designer.
		/// </summary>
		public static Form CreateDesignForm()
		{
			DesignSurface surface = new DesignSurface(typeof(UserControl));
			IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
			IndicatorWidget widget = (IndicatorWidget)host.CreateComponent(typeof(IndicatorWidget));
			IndicatorWidget indicator = CreateIndicator();
			widget.Size = indicator.Size;
			widget.InstrumentationStream = indicator.InstrumentationStream;
			widget.SliderName = indicator.SliderName;
			Control root = (Control)host.RootComponent;
			root.Size = new Size(400, 140);
			root.Controls.Add(widget);
			ComponentDesigner designer = (ComponentDesigner)host.GetDesigner(widget);
			Form form = new Form();
			form.Text = "JalveVex Instrumentation - design mode";
			form.ClientSize = new Size(480, 240);
			Control view = (Control)surface.View;
			view.Dock = DockStyle.Fill;
			Button verb = new Button();
			verb.Text = designer.Verbs[0].Text;
			verb.Dock = DockStyle.Bottom;
			verb.Click += delegate { designer.Verbs[0].Invoke(); };
			form.Controls.Add(view);
			form.Controls.Add(verb);
			Application.AddMessageFilter(new DoubleClickFilter(widget, designer));
			return form;
		}

		/// <summary>
		/// Mono's ControlDesigner handles a double-click with its base DoDefaultAction, not the
		/// designer's own; this does what Visual Studio does.
		/// </summary>
		class DoubleClickFilter : IMessageFilter
		{
			Control control;
			ComponentDesigner designer;

			public DoubleClickFilter(Control control, ComponentDesigner designer)
			{
				this.control = control;
				this.designer = designer;
			}

			public bool PreFilterMessage(ref Message m)
			{
				// 0x203: WM_LBUTTONDBLCLK
				if (m.Msg != 0x203 || m.HWnd != control.Handle)
				{
					return false;
				}
				designer.DoDefaultAction();
				return true;
			}
		}

		public static Form CreateForm()
		{
			Form form = new Form();
			form.Text = "JalveVex Instrumentation";
			form.ClientSize = new Size(760, 520);
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			panel.AutoScroll = true;
			panel.Controls.AddRange(new Control[]
			{
				new Dial(), new Meter(), new JalveVex.Instrumentation.Slider(), new Level(),
				new Thermometer(), new DigitalLED(), new Toggle(), new Switch(), CreateIndicator()
			});
			form.Controls.Add(panel);
			return form;
		}

		/// <summary>
		/// A scale with ticks and labels along a straight guide, and a slider whose needle the mouse drags.
		/// </summary>
		public static IndicatorWidget CreateIndicator()
		{
			Instrument instrument = new Instrument();
			Guide guide = new Guide();
			guide.StartPoint = new Vector(60, 110);
			guide.EndPoint = new Vector(1060, 110);
			Scale scale = new Scale();
			scale.Name = "Scale1";
			Ticks ticks = new Ticks();
			ticks.Distance = -15;
			ticks.Length = 40;
			ticks.SubLength = 20;
			NumericLabels labels = new NumericLabels();
			labels.Distance = -60;
			labels.Font = new FontDescriptor("Arial", 8);
			JalveVex.Instrumentation.Model.Slider slider = new JalveVex.Instrumentation.Model.Slider();
			slider.Name = "Slider1";
			slider.Value = 40;
			Needle needle = new Needle();
			needle.StartWidth = 0;
			needle.EndWidth = 40;
			needle.Expressions.Add(new ExpressionBinding("StartPoint", "r(0)"));
			needle.Expressions.Add(new ExpressionBinding("EndPoint", "r(60)"));
			ticks.Style = labels.Style = needle.Style = "Default";
			slider.Elements.Add(needle);
			scale.Elements.Add(ticks);
			scale.Elements.Add(labels);
			scale.Elements.Add(slider);
			guide.Elements.Add(scale);
			instrument.Elements.Add(guide);
			IndicatorWidget widget = new IndicatorWidget();
			widget.Size = new System.Drawing.Size(360, 100);
			widget.Instrument = instrument;
			widget.SliderName = "Slider1";
			widget.Increment = 5;
			return widget;
		}
	}
}
