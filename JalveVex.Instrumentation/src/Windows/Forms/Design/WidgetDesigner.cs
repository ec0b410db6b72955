/*
 * Provides the design-time behaviour of Widget components. The "Run Designer" verb and the default
 * double-click action both open a maximized DesignerForm on the widget's instrument. That
 * instrument is deserialized from InstrumentationStream, or created new when the stream is empty.
 * Confirming with OK stores the edited instrument on the widget and reports the change to the
 * host. The designer also paints a hint text in the widget's bottom-right corner.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JalveVex.Framework;
using JalveVex.Framework.Design;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.CommandsModel;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation.Windows.Forms.Design {
	internal class WidgetDesigner: ControlDesigner {
		
		public override DesignerVerbCollection Verbs {
			get {
				DesignerVerb[] verbs = new DesignerVerb[] {

					new DesignerVerb(
						"Run Designer",
						new EventHandler(RunDesigner))
				};

				return new DesignerVerbCollection(verbs);
			}
		}

		public override void DoDefaultAction() {
			ExecuteDesigner();
		}

		private void RunDesigner(object sender, EventArgs e) {
			ExecuteDesigner();
		}

		private void ExecuteDesigner() {
			using (DesignerForm designerForm = new DesignerForm()) {
				designerForm.WindowState = FormWindowState.Maximized;
				Widget widget = this.Component as Widget;

				JalveVex.Instrumentation.Model.Instrument instrument = null;
				string stream = widget.InstrumentationStream;

				// An empty stream means nothing is stored yet, so a fresh instrument named
				// "Instrument" is used instead of deserializing.
				if (stream.Length > 0) {
					instrument = (JalveVex.Instrumentation.Model.Instrument)XSerializationManager.Read(new StringReader(stream));
				}
				else {
					instrument = new JalveVex.Instrumentation.Model.Instrument();
					instrument.Name = "Instrument";
				}

				designerForm.Instrument = instrument;
				designerForm.WidgetSize = (Vector)widget.Size;

				if (designerForm.ShowDialog() == DialogResult.OK) {
					widget.Instrument = designerForm.Instrument;
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(widget);
					PropertyDescriptor property = properties.Find("Instrument", false);
					// Raising ComponentChanged for the Instrument property tells the design host
					// that the widget was modified; the same object is passed as both old and new
					// value.
					this.RaiseComponentChanged(property, widget.Instrument, widget.Instrument);
				}
			}
		}

		protected override void OnPaintAdornments(PaintEventArgs e) {
			base.OnPaintAdornments(e);
			Widget widget = this.Component as Widget;
			// Far alignment on both axes anchors the text's bottom-right corner at the point
			// passed to DrawString, which is the client rectangle's bottom-right corner.
			System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
			stringFormat.LineAlignment = System.Drawing.StringAlignment.Far;
			stringFormat.Alignment = System.Drawing.StringAlignment.Far;
			using (System.Drawing.Font font = new System.Drawing.Font("Times", 8))
				e.Graphics.DrawString("Double click to run designer.", font, System.Drawing.Brushes.Blue, widget.ClientRectangle.Right, widget.ClientRectangle.Bottom, stringFormat);
			stringFormat.Dispose();
		}
	}
}
