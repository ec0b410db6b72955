using System;
using System.Collections;
using System.Drawing;
using System.Linq;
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
			((Selection)selection).SelectionChanged += delegate
			{
				grid.SelectedObjects = new ArrayList(selection.SelectedObjects).ToArray();
				Changed();
			};
			selectTool = new InstrumentationSelectTool(frame.Manager);
			frame.Manager.Tool = selectTool;
			frame.BackColor = Color.White;
			frame.Dock = DockStyle.Fill;
			frame.MouseUp += delegate { Changed(); };
			frame.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Delete) Delete(sender, e); };
			tree.ServiceProvider = service;
			tree.Dock = DockStyle.Left;
			grid.Dock = DockStyle.Right;
			grid.Width = 280;
			grid.PropertyTabs.AddTabType(typeof(ExpressionPropertyTab));
			grid.PropertyValueChanged += delegate { instrument.Recalculate(); Changed(); };
			Controls.Add(frame);
			Controls.Add(tree);
			Controls.Add(grid);
			Controls.Add(DialogButtons.Create(this));

			MenuItem insert = new MenuItem("&Insert");
			foreach (Type type in typeof(Element).Assembly.GetTypes().Where(t => t.IsPublic && !t.IsAbstract && t.IsSubclassOf(typeof(Element)) && t != typeof(Instrument)).OrderBy(t => t.Name))
			{
				InsertMenuItem item = new InsertMenuItem(type);
				item.Text = type.Name;
				item.Click += Insert;
				insert.MenuItems.Add(item);
			}
			Menu = new MainMenu(new MenuItem[]
			{
				new MenuItem("&File", new MenuItem[] { new MenuItem("&Export as Image...", ExportAsImage) }),
				new MenuItem("&Edit", new MenuItem[] { new MenuItem("&Undo", Undo, Shortcut.CtrlZ), new MenuItem("&Delete", Delete), testMode = new MenuItem("&Test Mode", TestMode) }),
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
			((UndoStack)((IServiceProvider)service).GetService(typeof(IUndoStack))).Undo();
			instrument.Recalculate();
			Changed();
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
			frame.Manager.Tool = testMode.Checked ? (Tool)new InstrumentationPickTool(frame.Manager) : selectTool;
		}

		/// <summary>
		/// Asks the file, the size or resolution and scale, and the JPEG quality, and saves the image.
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
					if (options.IsResolution)
					{
						instrument.SaveAsImage(file.Text, options.ImageResolution, options.ImageScale, options.ImageCompression);
					}
					else
					{
						instrument.SaveAsImage(file.Text, options.ImageWidth, options.ImageHeight, options.ImageCompression);
					}
				}
			}
		}
	}
}
