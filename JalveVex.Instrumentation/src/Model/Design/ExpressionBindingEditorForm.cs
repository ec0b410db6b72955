using System.Drawing;
using System.Windows.Forms;

namespace JalveVex.Instrumentation.Model.Design
{
	/// <summary>
	/// Dialog of <see cref="ExpressionBindingEditor"/>: edits the text of one expression.
	/// </summary>
	internal class ExpressionBindingEditorForm : Form
	{
		TextBox textBox = new TextBox();

		public ExpressionBindingEditorForm()
		{
			Text = "Expression";
			ClientSize = new Size(400, 120);
			textBox.Multiline = true;
			textBox.Dock = DockStyle.Fill;
			Controls.Add(textBox);
			Controls.Add(DialogButtons.Create(this));
		}

		public string Expression
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}
	}
}
