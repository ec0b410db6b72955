using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace JalveVex.Instrumentation.Model.Drawing.Design
{
	/// <summary>
	/// Property-grid editor of a <see cref="Colorizer"/>: edits a copy in <see cref="ColorizerEditorForm"/>
	/// and gives it back on OK.
	/// </summary>
	internal class ColorizerEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider != null ? provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService : null;
			if (service != null)
			{
				using (ColorizerEditorForm form = new ColorizerEditorForm())
				{
					form.Colorizer = value as Colorizer;
					if (service.ShowDialog(form) == DialogResult.OK)
					{
						value = form.Colorizer;
					}
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
