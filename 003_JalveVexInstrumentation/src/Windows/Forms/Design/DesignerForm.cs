using System.Windows.Forms;
using JalveVex.Framework.Drawing;
using JalveVex.Instrumentation.Model;

namespace JalveVex.Instrumentation.Windows.Forms.Design
{
	/// <summary>
	/// The instrument designer that WidgetDesigner opens.
	/// </summary>
	public class DesignerForm : Form
	{
		Instrument instrument;
		Vector widgetSize;

		public Instrument Instrument
		{
			get { return instrument; }
			set { instrument = value; }
		}

		public Vector WidgetSize
		{
			set { widgetSize = value; }
		}
	}
}
