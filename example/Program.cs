using System;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Instrumentation;

namespace Example
{
	/// <summary>
	/// Shows each classic widget at its default size.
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
				new Thermometer(), new DigitalLED(), new Toggle(), new Switch()
			});
			form.Controls.Add(panel);
			return form;
		}
	}
}
