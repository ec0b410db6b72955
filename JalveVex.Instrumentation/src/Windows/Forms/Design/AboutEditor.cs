/*
 * Shows the about dialog from a designer property grid. GetEditStyle reports Modal when a
 * component instance is present, and the grid then calls EditValue. EditValue opens the form
 * modally only when the context, the instance, the provider and the Windows Forms editor service
 * are all present.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using JalveVex.Instrumentation.Design;

namespace JalveVex.Instrumentation.Windows.Forms.Design
{
	/// <summary/>
	internal class AboutEditor:System.Drawing.Design.UITypeEditor
	{
		public AboutEditor(){}

		private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = null;

		/// <summary>
		/// The form is shown with its own ShowDialog; the looked-up service is used only as a check
		/// that the grid is hosting the editor.
		/// </summary>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					using(AboutForm form=new AboutForm())
					{
						form.ShowDialog();
					}
				}
			}
			// Returns null on every path, whatever is done in the dialog.
			return null;
		}

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if(context != null && context.Instance != null) 
				return UITypeEditorEditStyle.Modal;

			return base.GetEditStyle (context);
		}
	}
}
