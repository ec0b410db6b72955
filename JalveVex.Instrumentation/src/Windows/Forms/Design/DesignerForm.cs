using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Model.CommandsModel;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Model.Viewing;
using JalveVex.Framework.Model.Windows.Forms;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation.Windows.Forms.Design
{
	/// <summary>
	/// The instrument designer that WidgetDesigner opens on a copy of the widget's instrument: the design
	/// view between the element tree and the property grid, an Insert menu, Undo, Delete, a test mode,
	/// export as image, OK and Cancel.
	/// </summary>
	public class DesignerForm : Form
	{
		Instrument instrument;
		Vector widgetSize;
		InstrumentationDesignerService service = new InstrumentationDesignerService();
		SimpleViewFrame frame = new SimpleViewFrame();
		InstrumentView view;
		TreeViewControl tree = new TreeViewControl();
		PropertyGrid grid = new PropertyGrid();
		ISelection selection;
		UndoStack undoStack;
		/// <summary>
		/// The value of the grid's selected item before it is changed (Mono's grid gives the new
		/// value as the old one).
		/// </summary>
		object oldValue;
		InstrumentationSelectTool selectTool;
		MenuItem testMode;

		public DesignerForm()
		{
			Text = "Instrument Designer";
			ClientSize = new Size(900, 600);
			IServiceProvider provider = service;
			foreach (Type type in new Type[] { typeof(IElementDesignerHost), typeof(ISelection), typeof(IUndoStack), typeof(ISelectionDesignerService), typeof(IMeasureUnitService) })
			{
				frame.Manager.AddService(type, provider.GetService(type));
			}
			selection = (ISelection)provider.GetService(typeof(ISelection));
			((Selection)selection).SelectionChanged += new EventHandler(this.SelectionChanged);
			undoStack = (UndoStack)provider.GetService(typeof(IUndoStack));
			undoStack.Changed += new EventHandler(this.UndoStackChanged);
			selectTool = new InstrumentationSelectTool(frame.Manager);
			frame.Manager.Tool = selectTool;
			frame.BackColor = Color.White;
			frame.Dock = DockStyle.Fill;
			frame.MouseUp += new MouseEventHandler(this.FrameMouseUp);
			frame.KeyDown += new KeyEventHandler(this.FrameKeyDown);
			tree.ServiceProvider = service;
			tree.Dock = DockStyle.Left;
			grid.Dock = DockStyle.Right;
			grid.Width = 280;
			grid.PropertyTabs.AddTabType(typeof(ExpressionPropertyTab));
			grid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.PropertyValueChanged);
			grid.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(this.SelectedGridItemChanged);
			Controls.Add(frame);
			Controls.Add(tree);
			Controls.Add(grid);
			Controls.Add(DialogButtons.Create(this));

			// Every element type that can be inserted, by name.
			SortedList types = new SortedList();
			foreach (Type type in typeof(Element).Assembly.GetTypes())
			{
				if (type.IsPublic && !type.IsAbstract && type.IsSubclassOf(typeof(Element)) && type != typeof(Instrument))
				{
					types.Add(type.Name, type);
				}
			}
			MenuItem insert = new MenuItem("&Insert");
			foreach (Type type in types.Values)
			{
				InsertMenuItem item = new InsertMenuItem(type);
				item.Text = type.Name;
				item.Click += new EventHandler(this.Insert);
				insert.MenuItems.Add(item);
			}
			Menu = new MainMenu(new MenuItem[]
			{
				new MenuItem("&File", new MenuItem[] { new MenuItem("&Export as Image...", new EventHandler(this.ExportAsImage)) }),
				new MenuItem("&Edit", new MenuItem[] { new MenuItem("&Undo", new EventHandler(this.Undo), Shortcut.CtrlZ), new MenuItem("&Delete", new EventHandler(this.Delete)), testMode = new MenuItem("&Test Mode", new EventHandler(this.TestMode)) }),
				insert
			});
		}

		/// <summary>
		/// The instrument edited; the form changes it in place.
		/// </summary>
		public Instrument Instrument
		{
			get { return instrument; }
			set
			{
				instrument = value;
				view = new InstrumentView(value, frame.Manager);
				view.ControlSize = widgetSize;
				frame.Manager.View = view;
				service.MeasureUnit = value.MeasureUnit;
				tree.Instrument = value;
			}
		}

		/// <summary>
		/// The size of the widget in pixels, outlined in the design view.
		/// </summary>
		public Vector WidgetSize
		{
			set
			{
				widgetSize = value;
				if (view != null)
				{
					view.ControlSize = value;
				}
			}
		}

		/// <summary>
		/// Shows the changes in the grid and the tree, and repaints the view.
		/// </summary>
		void Changed()
		{
			grid.Refresh();
			tree.UpdateTreeView();
			frame.Invalidate();
			if (grid.SelectedGridItem != null)
			{
				oldValue = grid.SelectedGridItem.Value;
			}
		}

		/// <summary>
		/// The grid shows the selection. Its elements are sited while shown, so the grid's converters
		/// reach the design services (the measure unit of the lengths).
		/// </summary>
		void SelectionChanged(object sender, EventArgs e)
		{
			if (grid.SelectedObjects != null)
			{
				foreach (Element element in grid.SelectedObjects)
				{
					element.Site = null;
				}
			}
			object[] selected = new object[selection.SelectedObjects.Count];
			selection.SelectedObjects.CopyTo(selected, 0);
			foreach (Element element in selected)
			{
				element.Site = new ElementSite(element, service);
			}
			grid.SelectedObjects = selected;
			Changed();
		}

		/// <summary>
		/// After each step recorded or undone: the selection keeps only the elements still in the
		/// instrument, the measure unit follows the instrument, and the instrument is recalculated.
		/// </summary>
		void UndoStackChanged(object sender, EventArgs e)
		{
			ArrayList kept = new ArrayList();
			foreach (Element element in selection.SelectedObjects)
			{
				if (element.Instrument == instrument)
				{
					kept.Add(element);
				}
			}
			if (kept.Count < selection.SelectedObjects.Count)
			{
				selection.Clear();
				foreach (Element element in kept)
				{
					selection.Select(element, JalveVex.Framework.Model.Design.SelectionMode.Down);
				}
			}
			service.MeasureUnit = instrument.MeasureUnit;
			instrument.Recalculate();
			Changed();
		}

		/// <summary>
		/// A value changed in the grid goes on the undo stack; a part of a value (the colour of a fill)
		/// belongs to the value above it.
		/// </summary>
		void PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			GridItem parent = e.ChangedItem.Parent;
			object component = parent != null && parent.GridItemType == GridItemType.Property ? parent.Value : grid.SelectedObject;
			undoStack.AddCommand(new ChangePropertyCommand(component, e.ChangedItem.PropertyDescriptor, e.ChangedItem.Value, oldValue));
		}

		void SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			oldValue = e.NewSelection != null ? e.NewSelection.Value : null;
		}

		void FrameMouseUp(object sender, MouseEventArgs e)
		{
			Changed();
		}

		void FrameKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				Delete(sender, e);
			}
		}

		void Insert(object sender, EventArgs e)
		{
			testMode.Checked = false;
			InstrumentationNewTool tool = new InstrumentationNewTool(frame.Manager, ((InsertMenuItem)sender).Tag);
			tool.NextTool = selectTool;
			frame.Manager.Tool = tool;
		}

		void Undo(object sender, EventArgs e)
		{
			undoStack.Undo();
		}

		void Delete(object sender, EventArgs e)
		{
			SelectionDesigner designer = ((ISelectionDesignerService)((IServiceProvider)service).GetService(typeof(ISelectionDesignerService))).GetSelectionDesigner();
			if (designer.CanDelete)
			{
				designer.Delete();
				selection.Clear();
			}
		}

		/// <summary>
		/// In test mode the mouse works the instrument as at run time.
		/// </summary>
		void TestMode(object sender, EventArgs e)
		{
			testMode.Checked = !testMode.Checked;
			frame.Manager.Tool = testMode.Checked ? new InstrumentationPickTool(frame.Manager) : selectTool;
		}

		/// <summary>
		/// Asks the file, the size or resolution and scale, and the JPEG quality, and saves the image.
		/// A size, resolution or scale that is not a number is told, and nothing is saved.
		/// </summary>
		void ExportAsImage(object sender, EventArgs e)
		{
			using (Form dialog = new Form())
			{
				ExportAsImageJPEGControl options = new ExportAsImageJPEGControl(instrument.Size);
				TextBox file = new TextBox();
				file.Name = "fileName";
				file.Text = instrument.Name + ".jpg";
				file.Dock = DockStyle.Top;
				options.Dock = DockStyle.Fill;
				dialog.Text = "Export as Image";
				dialog.ClientSize = new Size(options.Width, options.Height + 60);
				dialog.Controls.Add(options);
				dialog.Controls.Add(file);
				dialog.Controls.Add(DialogButtons.Create(dialog));
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					try
					{
						if (options.IsResolution)
						{
							instrument.SaveAsImage(file.Text, options.ImageResolution, options.ImageScale, options.ImageCompression);
						}
						else
						{
							instrument.SaveAsImage(file.Text, options.ImageWidth, options.ImageHeight, options.ImageCompression);
						}
					}
					catch (FormatException exception)
					{
						MessageBox.Show(this, exception.Message, dialog.Text);
					}
				}
			}
		}

		/// <summary>
		/// The site of an element shown in the grid: its services are those of the designer.
		/// </summary>
		class ElementSite : ISite
		{
			IComponent component;
			IServiceProvider provider;

			public ElementSite(IComponent component, IServiceProvider provider)
			{
				this.component = component;
				this.provider = provider;
			}

			public IComponent Component
			{
				get { return component; }
			}

			public IContainer Container
			{
				get { return null; }
			}

			public bool DesignMode
			{
				get { return true; }
			}

			public string Name
			{
				get { return null; }
				set { }
			}

			public object GetService(Type service)
			{
				return provider.GetService(service);
			}
		}
	}
}
