/*
 * Lets a property grid pick a slider name from a drop-down list. EditValue finds the
 * IndicatorWidget being edited, either directly or as the first item of a multi-selection. It
 * collects the names of the elements under that widget's instrument whose type derives from
 * SliderBase and shows them in a list box. A click records the chosen name and closes the
 * drop-down, and EditValue returns that name, or the incoming value if nothing was picked.
 */
namespace JalveVex.Instrumentation.Windows.Forms.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Collections;
	using JalveVex.Instrumentation.Model;
	
	internal class SliderNameEditor : UITypeEditor
	{	
		private IWindowsFormsEditorService edSvc = null;  
		/// <summary>
		/// Holds the result of the edit: it starts as the incoming value and is replaced by
		/// ValueChanged when the user clicks a selected entry.
		/// </summary>
		private string oldValue;
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			this.oldValue = value as string;
			if(context != null && context.Instance != null && provider != null) 
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
								
				if(edSvc != null) 
				{
					IndicatorWidget widget = null;
					
					if(context.Instance is IndicatorWidget) 
					{
						widget = context.Instance as IndicatorWidget;
					}
					else if(context.Instance is IList) 
					{
						IList list = (IList)context.Instance;
						// With several objects selected, only the first is used, and only if it is
						// an IndicatorWidget. An empty list leaves the widget null, so no
						// drop-down is shown.
						if(list.Count > 0 &&list[0] is IndicatorWidget) 
						{
							widget = list[0] as IndicatorWidget;
						}
					}
					
					if(widget != null && widget.Instrument != null) 
					{
						ListBox listBox = new ListBox();
						
						ArrayList names = this.GetObjectNames(widget.Instrument, typeof(SliderBase));
						
						foreach(string name in names) 
						{
							listBox.Items.Add(name);
						}
						
						// IndexOf returns -1 when the current name is not in the list, which
						// leaves no entry selected.
						if(value != null) listBox.SelectedIndex = listBox.Items.IndexOf(value);
						listBox.Click += new EventHandler(ValueChanged);
						
						// DropDownControl returns only once the drop-down closes, so the list box
						// can be disposed right after, and oldValue already holds any pick.
						edSvc.DropDownControl(listBox);
						listBox.Dispose();
					}
				}
			}
			
			return this.oldValue;
		}
		
		private void GetObjectNames(Composite composite, Type type, ArrayList list) 
		{
			foreach(Element element in composite.Elements) 
			{
				// IsSubclassOf is false for the type itself, so only strict descendants of the
				// given type are listed.
				if(element.GetType().IsSubclassOf(type)) 
				{
					list.Add(element.Name);
				}

				// Recursing into nested composites collects names at every depth, with each parent
				// listed before its children.
				if(element is Composite) 
				{
					this.GetObjectNames(element as Composite, type, list);
				}
			}
		}
		
		public ArrayList GetObjectNames(Instrument instrument, Type type) 
		{
			ArrayList result = new ArrayList();
			this.GetObjectNames(instrument, type, result);
			return result;
		}
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			if(context != null && context.Instance != null) 
			{
				return UITypeEditorEditStyle.DropDown;				
			}
			
			return base.GetEditStyle (context);
		}
		
		private void ValueChanged(object sender, EventArgs  e) 
		{
			if(edSvc != null) 
			{
				ListBox listBox = sender as ListBox;

				// When no entry is selected, the previous value is kept, but the drop-down still
				// closes.
				if(listBox.SelectedIndex != -1) 
				{
					this.oldValue = (string)listBox.SelectedItem;
				}
				
				edSvc.CloseDropDown();
			}
		}
	}
}
