using System;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Framework.Drawing;
using JalveVex.Instrumentation;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Windows.Forms;

namespace Example
{
	/// <summary>
	/// Shows each classic widget at its default size, and an IndicatorWidget holding an instrument.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Application.Run(CreateForm());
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
			return widget;
		}
	}
}
