/*
 * Edits a string property in a modal TextEditorForm prefilled with the current text. The edited
 * text is returned only when the dialog ends with OK; otherwise the original value is returned.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Text editor for <see cref="PropertyGrid"/>.
    /// </summary>
    internal class TextEditor : UITypeEditor {
        private IWindowsFormsEditorService edSvc = null;
        
        /// <summary>
        /// Shows editor GUI.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            if (context != null && context.Instance != null && provider != null) {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null) {
                    // The value is cast to string, so a null value stays null and the text box
                    // starts out empty.
                    string temp = (string)value;

                    using (TextEditorForm form = new TextEditorForm()) {
                        form.textBox.Text = temp;
                        // ShowDialog blocks until the form closes, and any result other than OK
                        // throws away the changes.
                        if (edSvc.ShowDialog(form) == DialogResult.OK) {
                            temp = form.textBox.Text;//update object's value
                        }
                    }

                    return temp;
                }
            }

            // Without a context, an instance or the editor service, the value is returned
            // unchanged.
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            if (context != null && context.Instance != null) {
                // The modal style, shown as an ellipsis button, is offered only when there is an
                // instance to edit.
                return UITypeEditorEditStyle.Modal;
            }

            return base.GetEditStyle(context);
        }
    }
}
