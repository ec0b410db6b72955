/*
 * Shows a PropertyGrid drop-down that lists the names of the instrument's styles, so a style can
 * be picked by name. Styles come from the edited Element, or from the first item when several
 * items are edited as a list. A click on the list stores the selected name and closes the
 * drop-down. The edSvc and oldValue fields are shared between EditValue and the click handler, and
 * the method returns oldValue: the incoming value unless a click replaced it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JalveVex.Instrumentation.Styles;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Style editor for <see cref="PropertyGrid"/>.
    /// </summary>
    internal class StyleEditor : UITypeEditor {
        /// <summary>
        /// Held in a field so that the click handler can close the drop-down.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        private string oldValue;

        /// <summary>
        /// Shows editor GUI.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            // Stored before the drop-down opens, so closing without a click, or showing no
            // drop-down at all, returns the original value.
            oldValue = value as string;
            // Without a context, an instance or a provider, no list is shown and the value comes
            // back unchanged.
            if (context != null && context.Instance != null && provider != null) {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null) {
                    ListBox listBox = new ListBox();
                    //получаем стили
                    Element element = null;
                    if (context.Instance is Element) {
                        element = context.Instance as Element;
                    } else if (context.Instance is IList) {
                        IList list = (IList)context.Instance;
                        if (list.Count > 0 && list[0] is Element) {
                            element = list[0] as Element;
                        }
                    }
                    if (element != null && element.Instrument!=null) {
                        foreach (Style item in element.Instrument.Styles) {
                            // Styles with empty names are not listed.
                            if (item.Name.Length>0) {
                                listBox.Items.Add(item.Name);
                            }
                        }
                        if (value!=null) {
                            // IndexOf returns -1 when the current name is not in the list, which
                            // leaves nothing selected.
                            listBox.SelectedIndex = listBox.Items.IndexOf(value);
                        }
                        listBox.Click += ValueChanged;
                        // DropDownControl blocks until the drop-down is closed, either by
                        // ValueChanged or by the user clicking away.
                        edSvc.DropDownControl(listBox);
                    }
                    // The list box is disposed whether or not it was shown.
                    listBox.Dispose();
                }
            }

            return oldValue;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            if (context != null && context.Instance != null) {
                // The drop-down style is offered only when there is an instance to edit.
                return UITypeEditorEditStyle.DropDown;
            }

            return base.GetEditStyle(context);
        }

        private void ValueChanged(object sender, EventArgs e) {
            if (edSvc != null) {
                ListBox listBox = sender as ListBox;
                // A click with no selection keeps the previous value but still closes the
                // drop-down.
                if (listBox.SelectedIndex!=-1) {
                    oldValue = (string)listBox.SelectedItem;
                }
                edSvc.CloseDropDown();
            }
        }
    }
}
