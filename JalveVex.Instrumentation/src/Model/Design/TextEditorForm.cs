/*
 * Builds the modal dialogs of the text and expression editors: a multi-line text box fills the
 * form above an OK and Cancel row that DialogButtons builds for both.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JalveVex.Instrumentation.Model.Design
{
	/// <summary>
	/// Multi-line text dialog of <see cref="TextEditor"/>.
	/// </summary>
	internal class TextEditorForm : Form
	{
		internal TextBox textBox = new TextBox();

		public TextEditorForm()
		{
			Text = "Text";
			ClientSize = new Size(320, 200);
			textBox.Multiline = true;
			// AcceptsReturn lets Enter add a line break instead of pressing the form's
			// AcceptButton, OK.
			textBox.AcceptsReturn = true;
			textBox.Dock = DockStyle.Fill;
			Controls.Add(textBox);
			Controls.Add(DialogButtons.Create(this));
		}
	}

	/// <summary>
	/// The OK and Cancel row of the editor dialogs.
	/// </summary>
	internal static class DialogButtons
	{
		public static Control Create(Form form)
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Bottom;
			panel.FlowDirection = FlowDirection.RightToLeft;
			panel.Height = 32;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			// With RightToLeft flow the first control added sits at the right edge, so Cancel ends
			// up to the right of OK.
			panel.Controls.Add(cancel);
			panel.Controls.Add(ok);
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			return panel;
		}
	}
}
