/*
 * Exercises the instrument designer end to end. DesignerForm is opened on the sample instrument
 * from CreateInstrument, and its view frame, menu, tree and property grid are driven through
 * protected handlers called by reflection; the tests then check the model, the selection and the
 * undo history. Drag turns model points into view pixels with frame.View.ToView, so the tests can
 * work in model units. WhenShown hooks Application.Idle to act on a modal dialog once it is
 * visible, and Edit runs a property's UITypeEditor against Moq fakes of the editor service and the
 * descriptor context. SetInGrid goes through the real PropertyGrid items, so converters, units and
 * undo take part as they do for a user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Model.Windows.Forms;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Model.Design;
using JalveVex.Instrumentation.Model.Drawing;
using JalveVex.Instrumentation.Windows.Forms;
using JalveVex.Instrumentation.Windows.Forms.Design;
using Moq;
using Xunit;
using Label = JalveVex.Instrumentation.Model.Label;
using Slider = JalveVex.Instrumentation.Model.Slider;

// The dialogs are found in Application.OpenForms, which all the tests share.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalveVex.Tests
{
	/// <summary>
	/// The instrument designer as WidgetDesigner opens it, driven by the mouse, its menus and the
	/// property-grid editors.
	/// </summary>
	public class DesignTests
	{
		/// <summary>
		/// A 1200x400 instrument: a guide with a 0..100 scale whose slider (value 40) holds a needle and
		/// the circle "Knob" 100 units off its line, and the circle "Dot" at (600, 300).
		/// </summary>
		static Instrument CreateInstrument()
		{
			Instrument instrument = new Instrument();
			instrument.Size = new Vector(1200, 400);
			Guide guide = new Guide();
			guide.Name = "Guide1";
			guide.StartPoint = new Vector(100, 150);
			guide.EndPoint = new Vector(1100, 150);
			Scale scale = new Scale();
			scale.Name = "Scale1";
			Slider slider = new Slider();
			slider.Name = "Slider1";
			// On the guide from x 100 to x 1100, value 40 of the 0..100 scale sits at 100 + 0.4 *
			// 1000 = 500, the x of the knob and of the needle that test mode grabs.
			slider.Value = 40;
			Needle needle = new Needle();
			needle.EndWidth = 40;
			needle.Style = "Default";
			needle.Expressions.Add(new ExpressionBinding("StartPoint", "r(0)"));
			needle.Expressions.Add(new ExpressionBinding("EndPoint", "r(60)"));
			slider.Elements.Add(needle);
			// The knob at y 50 is 100 units above the guide line at y 150, the offset that the
			// Ctrl+click test expects in its expression.
			slider.Elements.Add(CreateCircle("Knob", new Vector(500, 50), 25));
			scale.Elements.Add(slider);
			guide.Elements.Add(scale);
			instrument.Elements.Add(guide);
			instrument.Elements.Add(CreateCircle("Dot", new Vector(600, 300), 50));
			instrument.Recalculate();
			return instrument;
		}

		static Circle CreateCircle(string name, Vector center, double radius)
		{
			Circle circle = new Circle();
			circle.Name = name;
			circle.Style = "Default";
			circle.Center = center;
			circle.Radius = radius;
			return circle;
		}

		static DesignerForm Open(Instrument instrument)
		{
			DesignerForm form = new DesignerForm();
			form.Instrument = instrument;
			// Show, not ShowDialog, so the test keeps running while the form is up; callers
			// dispose of the form with using.
			form.Show();
			return form;
		}

		static T Find<T>(Control parent) where T : Control
		{
			// Depth first in Controls order: a control is checked before its children, and null
			// means there is no match anywhere below parent.
			foreach (Control control in parent.Controls)
			{
				T found = control as T ?? Find<T>(control);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Clicks the menu item with the given text (without its '&amp;').
		/// </summary>
		static void Click(Menu menu, string text)
		{
			// A match at this level is clicked and ends this call; otherwise each item's submenu
			// is searched in turn. Removing '&' lets "Test Mode" match an item shown with an
			// access key.
			foreach (MenuItem item in menu.MenuItems)
			{
				if (item.Text.Replace("&", "") == text)
				{
					item.PerformClick();
					return;
				}
				Click(item, text);
			}
		}

		/// <summary>
		/// Calls a protected event handler of a control (OnClick, OnMouseDown, ...).
		/// </summary>
		static void Raise(Control control, string handler, EventArgs args)
		{
			// The handler is looked up by the exact runtime type of args, so MouseEventArgs finds
			// the mouse handlers and plain EventArgs finds OnClick; protected members of base
			// classes are found through the derived type.
			control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { args.GetType() }, null)
				.Invoke(control, new object[] { args });
		}

		/// <summary>
		/// Raises OnMouseDown, OnMouseMove or OnMouseUp with the left button.
		/// </summary>
		static void Mouse(Control control, string handler, Point point)
		{
			Raise(control, handler, new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
		}

		/// <summary>
		/// Presses at the first model point, moves to each next one and releases at the last.
		/// </summary>
		static void Drag(SimpleViewFrame frame, params Vector[] points)
		{
			for (int i = 0; i < points.Length; i++)
			{
				// Rounded, not truncated, so a model point maps to the nearest pixel.
				Vector p = frame.View.ToView(null, points[i]);
				Point point = new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
				// A single point gives a press and a release at the same place, which the tests
				// use as a click that selects.
				Mouse(frame, i == 0 ? "OnMouseDown" : "OnMouseMove", point);
				if (i == points.Length - 1)
				{
					Mouse(frame, "OnMouseUp", point);
				}
			}
		}

		/// <summary>
		/// Runs the action on the modal dialog of the type once it shows.
		/// </summary>
		static void WhenShown<T>(Action<T> action) where T : Form
		{
			// Declared before it is assigned so that the delegate can unhook itself: it runs the
			// action once, on the first idle in which a visible modal form of the type exists.
			EventHandler idle = null;
			idle = delegate
			{
				T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
				if (form != null)
				{
					Application.Idle -= idle;
					action(form);
				}
			};
			Application.Idle += idle;
		}

		/// <summary>
		/// Edits the property with its editor through a fake editor service: the drop-down list gets the
		/// item clicked, and the dialog is changed by the action and closed with OK.
		/// </summary>
		static object Edit(object component, PropertyDescriptor property, object item, Action<Form> dialog)
		{
			Mock<IWindowsFormsEditorService> service = new Mock<IWindowsFormsEditorService>();
			// The drop-down control is cast to a ListBox; the item is selected and a click is
			// raised, as when a user picks from the list.
			service.Setup(s => s.DropDownControl(It.IsAny<Control>())).Callback((Control control) =>
			{
				((ListBox)control).SelectedItem = item;
				Raise(control, "OnClick", EventArgs.Empty);
			});
			// Any dialog the editor shows is handed to the action and reported as OK, without a
			// real modal loop.
			service.Setup(s => s.ShowDialog(It.IsAny<Form>())).Returns((Form form) =>
			{
				dialog(form);
				return DialogResult.OK;
			});
			Mock<ITypeDescriptorContext> context = new Mock<ITypeDescriptorContext>();
			context.Setup(c => c.Instance).Returns(component);
			context.Setup(c => c.GetService(typeof(IWindowsFormsEditorService))).Returns(service.Object);
			UITypeEditor editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
			// The context also serves as the service provider, since ITypeDescriptorContext
			// extends IServiceProvider; the property's current value is what the editor starts
			// from.
			return editor.EditValue(context.Object, context.Object, property.GetValue(component));
		}

		static IEnumerable<Button> Buttons(Control parent)
		{
			// A Button is returned without searching inside it; every other control is searched
			// through.
			return parent.Controls.Cast<Control>().SelectMany(c => c is Button ? new[] { (Button)c } : Buttons(c));
		}

		static PropertyDescriptor Property(object component, string name)
		{
			return TypeDescriptor.GetProperties(component)[name];
		}

		/// <summary>
		/// The grid item of the label under the item, searched in depth.
		/// </summary>
		static GridItem Item(GridItem parent, string label)
		{
			foreach (GridItem item in parent.GridItems)
			{
				GridItem found = item.Label == label ? item : Item(item, label);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Selects the item of the grid's selected objects and types or picks the value, as a user does;
		/// gives the text the item showed before.
		/// </summary>
		static string SetInGrid(PropertyGrid grid, string label, object value)
		{
			// The selected item may sit anywhere in the tree, so the walk climbs to the root
			// before searching by label.
			GridItem root = grid.SelectedGridItem;
			while (root.Parent != null)
			{
				root = root.Parent;
			}
			GridItem item = Item(root, label);
			item.Select();
			// The text shown is read before the change, through the property's converter with the
			// item as context, so it includes any unit the converter adds.
			string text = item.PropertyDescriptor.Converter.ConvertToString((ITypeDescriptorContext)item, item.Value);
			object[] args = new object[] { value, null };
			// SetValue is found on the item's runtime type by reflection; args[1] is read after
			// the call, so a message from a by-reference second argument is shown if the set is
			// refused.
			Assert.True((bool)item.GetType().GetMethod("SetValue").Invoke(item, args), label + ": " + args[1]);
			return text;
		}

		[Fact]
		public void RunDesignerVerbEditsACopyAndOkWritesItBack()
		{
			DesignSurface surface = new DesignSurface(typeof(UserControl));
			IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
			IndicatorWidget widget = (IndicatorWidget)host.CreateComponent(typeof(IndicatorWidget));
			widget.Instrument = CreateInstrument();
			Instrument original = widget.Instrument;
			string stream = widget.InstrumentationStream;
			IDesigner designer = host.GetDesigner(widget);
			Instrument edited = null;
			// First a cancelled run, then an accepted one; each run removes the element at index
			// 1, Dot, from the instrument shown in the dialog.
			foreach (DialogResult result in new DialogResult[] { DialogResult.Cancel, DialogResult.OK })
			{
				WhenShown<DesignerForm>(delegate(DesignerForm form)
				{
					edited = form.Instrument;
					form.Instrument.Elements.RemoveAt(1);
					form.DialogResult = result;
				});
				designer.Verbs[0].Invoke();
				// The dialog never holds the widget's own instrument, so a cancelled edit leaves
				// two elements and only OK brings in the edited copy, which has one.
				Assert.NotSame(original, edited);
				Assert.Equal(result == DialogResult.OK ? 1 : 2, widget.Instrument.Elements.Count);
			}
			Assert.Same(edited, widget.Instrument);
			// The widget's serialised text changes along with the instrument.
			Assert.NotEqual(stream, widget.InstrumentationStream);
			surface.Dispose();
		}

		[Fact]
		public void InsertMenuDragsOutANewElementWithItsDesignerDefaults()
		{
			Instrument instrument = CreateInstrument();
			using (DesignerForm form = Open(instrument))
			{
				SimpleViewFrame frame = Find<SimpleViewFrame>(form);
				Click(form.Menu, "Label");
				// The corners snap to the grid of 50 units.
				Drag(frame, new Vector(190, 310), new Vector(300, 325), new Vector(405, 380));
				// Worked: (190, 310) snaps to (200, 300) and (405, 380) to (400, 400), which gives
				// centre (300, 350) and size 200 by 100. Guide1 and Dot take indexes 0 and 1, so
				// the new label is at 2.
				Label label = instrument.Elements[2] as Label;
				Assert.Equal("Label1", label.Name);
				Assert.Equal("Label", label.Text);
				Assert.Equal(Color.Black, ((SolidFill)label.Fill).Color);
				Assert.Equal("Microsoft Sans Serif", label.Font.FamilyName);
				Assert.Equal(1, label.Stroke.Width);
				Assert.Equal(new Vector(300, 350), label.Center);
				Assert.Equal(new Vector(200, 100), label.Size);
				// After the drag the designer is back on the select tool, with the new label
				// selected in both the view and the grid.
				Assert.IsType<InstrumentationSelectTool>(frame.Manager.Tool);
				ISelection selection = (ISelection)frame.Manager.GetService(typeof(ISelection));
				Assert.Same(label, selection.Primary);
				Assert.Same(label, Find<PropertyGrid>(form).SelectedObject);
				// Undoing the insertion leaves nothing of it selected.
				Click(form.Menu, "Undo");
				Assert.Null(label.Parent);
				Assert.Empty(selection.SelectedObjects);
				Assert.Empty(Find<PropertyGrid>(form).SelectedObjects);
			}
		}

		[Fact]
		public void DraggingAControlPointOrTheSelectionSnapsToTheGridAndUndoRestoresIt()
		{
			Instrument instrument = CreateInstrument();
			Circle dot = (Circle)instrument.GetByName("Dot");
			using (DesignerForm form = Open(instrument))
			{
				SimpleViewFrame frame = Find<SimpleViewFrame>(form);
				// A single point is a click, which selects Dot.
				Drag(frame, new Vector(600, 300));
				// The radius point of the selected circle, dropped next to a grid point.
				Drag(frame, new Vector(650, 300), new Vector(690, 310));
				Assert.Equal(100, dot.Radius);
				Assert.Equal(new Vector(600, 300), dot.Center);
				// A point of the circle away from its control points, moved by about two steps.
				Drag(frame, new Vector(625, 325), new Vector(735, 340));
				// Worked: the move is (110, 15); 710 snaps to 700 and 315 to 300, so the centre
				// moves by 100 on x only.
				Assert.Equal(new Vector(700, 300), dot.Center);
				Click(form.Menu, "Undo");
				Assert.Equal(new Vector(600, 300), dot.Center);
				// The undos go back newest first: the move, then the radius.
				Click(form.Menu, "Undo");
				Assert.Equal(50, dot.Radius);
				instrument.SnapToGrid = false;
				Drag(frame, new Vector(625, 325), new Vector(637.5, 337.5));
				// With snapping off, the move of 12.5 units is kept as it is.
				Assert.Equal(new Vector(612.5, 312.5), dot.Center);

				// The amplitude handle of a spring of four coils, on a peak below its line, dragged further down.
				Spring spring = new Spring();
				spring.Style = "Default";
				spring.StartPoint = new Vector(200, 300);
				spring.EndPoint = new Vector(400, 300);
				spring.CoilsCount = 4;
				spring.Amplitude = 20;
				instrument.Elements.Add(spring);
				Drag(frame, new Vector(200, 300));
				// The first drag is a click on the spring's start point that selects it; snapping
				// is still off, so the 20 units down are not rounded and the amplitude should end
				// near 20 + 20 = 40.
				Drag(frame, new Vector(275, 320), new Vector(275, 340));
				Assert.InRange(spring.Amplitude, 35, 45);

				// The grid lines every 50 units: the one at x 1150 is pixel 368, beside the elements.
				foreach (bool grid in new bool[] { true, false })
				{
					instrument.ShowGrid = grid;
					using (Bitmap bitmap = new Bitmap(frame.Width, frame.Height))
					{
						frame.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, frame.Width, frame.Height));
						// Scale: 368 / 1150 = 0.32 pixels per unit, which is 96 dpi for units of
						// 1/300 inch. Pixel y 20 is 62.5 units down, above every element.
						Color pixel = bitmap.GetPixel(368, 20);
						Assert.Equal(grid, pixel.ToArgb() != Color.White.ToArgb());
					}
				}
			}
		}

		[Fact]
		public void GridEditsShowLengthsInTheMeasureUnitExpandColoursAndUndoFirst()
		{
			Instrument instrument = CreateInstrument();
			Needle needle = (Needle)((Slider)instrument.GetByName("Slider1")).Elements[0];
			Circle dot = (Circle)instrument.GetByName("Dot");
			Label label = new Label();
			label.Font = new JalveVex.Framework.Drawing.FontDescriptor("Arial", 8);
			instrument.Elements.Add(label);
			using (DesignerForm form = Open(instrument))
			{
				PropertyGrid grid = Find<PropertyGrid>(form);
				ISelection selection = (ISelection)Find<SimpleViewFrame>(form).Manager.GetService(typeof(ISelection));
				selection.Select(needle, JalveVex.Framework.Model.Design.SelectionMode.Down);
				// 40 units of 1/300 inch are 12.8 pixels at 96 dpi.
				Assert.Equal("12.8 px", SetInGrid(grid, "EndWidth", "2mm"));
				// "2mm" is read as 2 / 25.4 inch times 300 units per inch, about 23.62 units.
				Assert.Equal(2 / 25.4 * 300, needle.EndWidth, 6);
				selection.Clear();
				selection.Select(instrument, JalveVex.Framework.Model.Design.SelectionMode.Down);
				SetInGrid(grid, "MeasureUnit", JalveVex.Framework.Drawing.Unit.Millimeter);
				selection.Clear();
				selection.Select(needle, JalveVex.Framework.Model.Design.SelectionMode.Down);
				// With millimetres as the measure unit, the grid shows the width as "2 mm" and
				// reads a plain "5" as 5 mm.
				Assert.Equal("2 mm", SetInGrid(grid, "EndWidth", "5"));
				Assert.Equal(5 / 25.4 * 300, needle.EndWidth, 6);
				selection.Clear();
				selection.Select(dot, JalveVex.Framework.Model.Design.SelectionMode.Down);
				// Color is not a top-level property of the circle; Item finds it further down,
				// under the fill that the grid expands.
				SetInGrid(grid, "Color", Color.Red);
				Assert.Equal(Color.Red, ((SolidFill)dot.Fill).Color);
				selection.Clear();
				selection.Select(label, JalveVex.Framework.Model.Design.SelectionMode.Down);
				SetInGrid(grid, "Size", "33");
				// Size here is the font's own item, nested under Font.
				Assert.Equal(33, label.Font.Size);
				// Each grid edit is one undo step, and the steps are taken back newest first.
				Click(form.Menu, "Undo");
				Assert.Equal(8, label.Font.Size);
				Click(form.Menu, "Undo");
				Assert.Equal(Color.White, ((SolidFill)dot.Fill).Color);
				Click(form.Menu, "Undo");
				Assert.Equal(2 / 25.4 * 300, needle.EndWidth, 6);
				// The last two undos take back the unit change and then the first width, which
				// restores 40.
				Click(form.Menu, "Undo");
				Click(form.Menu, "Undo");
				Assert.Equal(40, needle.EndWidth);
			}
		}

		[Fact]
		public void CtrlClickOnAControlPointUnderASliderLinksItAndAgainUnlinksIt()
		{
			Instrument instrument = CreateInstrument();
			Circle knob = (Circle)instrument.GetByName("Knob");
			using (DesignerForm form = Open(instrument))
			{
				SimpleViewFrame frame = Find<SimpleViewFrame>(form);
				Drag(frame, knob.Center);
				for (int i = 0; i < 2; i++)
				{
					// Called on the tool directly, with the knob's model coordinates rather than
					// view pixels; the first press links the point and the second unlinks it.
					frame.Manager.Tool.MouseDown(new MouseArguments(MouseButtons.Left, true, knob.Center.X, knob.Center.Y));
					if (i == 0)
					{
						// 100 units from the guide is 32 pixels; the knob stays where it was.
						Assert.Equal("r(-32px)", knob.Expressions["Center"].Expression);
						Assert.Equal(500, knob.Center.X, 6);
						Assert.Equal(50, knob.Center.Y, 6);
					}
				}
				// After the second press, Center has no expression.
				Assert.Null(knob.Expressions["Center"]);
			}
		}

		[Fact]
		public void DeleteAndTreeDragAndDropChangeTheTreeAndUndoAsOneStep()
		{
			Instrument instrument = CreateInstrument();
			Element dot = instrument.GetByName("Dot");
			Element knob = instrument.GetByName("Knob");
			Composite slider = knob.Parent;
			Guide guide = (Guide)instrument.GetByName("Guide1");
			using (DesignerForm form = Open(instrument))
			{
				ISelection selection = (ISelection)Find<SimpleViewFrame>(form).Manager.GetService(typeof(ISelection));
				selection.Select(dot, JalveVex.Framework.Model.Design.SelectionMode.Down);
				// Both elements are selected, under different parents, so a single Delete removes
				// both and one Undo puts each back in its place.
				selection.Select(knob, JalveVex.Framework.Model.Design.SelectionMode.Down);
				Click(form.Menu, "Delete");
				Assert.Null(dot.Parent);
				Assert.Null(knob.Parent);
				Click(form.Menu, "Undo");
				Assert.Equal(new Element[] { guide, dot }, instrument.Elements.Cast<Element>());
				Assert.Same(knob, slider.Elements[1]);

				TreeView tree = Find<TreeViewControl>(form).TreeView;
				// Nodes[0] is the instrument, with Guide1 as its child 0 and Dot as child 1; it is
				// expanded so that these children have bounds to aim at.
				tree.Nodes[0].Expand();
				System.Drawing.Rectangle from = tree.Nodes[0].Nodes[1].Bounds;
				System.Drawing.Rectangle to = tree.Nodes[0].Nodes[0].Bounds;
				Point into = new Point(to.Left + to.Width / 2, to.Top + to.Height / 2);
				Mouse(tree, "OnMouseDown", new Point(from.Left + from.Width / 2, from.Top + from.Height / 2));
				Mouse(tree, "OnMouseMove", into);
				// Dropping Dot's node on Guide1's node moves Dot into the guide after its scale,
				// and the tree node moves with it.
				Mouse(tree, "OnMouseUp", into);
				Assert.Same(guide, dot.Parent);
				Assert.Same(dot, guide.Elements[1]);
				Assert.Same(dot, tree.Nodes[0].Nodes[0].Nodes[1].Tag);
				Click(form.Menu, "Undo");
				Assert.Equal(new Element[] { guide, dot }, instrument.Elements.Cast<Element>());
				// One undo reverses the move in both the model and the tree.
				Assert.Single(guide.Elements);
				Assert.Same(dot, tree.Nodes[0].Nodes[1].Tag);
			}
		}

		[Fact]
		public void DropDownEditorsGiveBackTheNameClicked()
		{
			IndicatorWidget widget = new IndicatorWidget();
			widget.Instrument = CreateInstrument();
			// The style is added only to the widget's instrument, so the loose circle below has no
			// list that offers it.
			widget.Instrument.Styles.Add(new JalveVex.Instrumentation.Styles.Style("Bold", null, null));
			Element dot = widget.Instrument.GetByName("Dot");
			Assert.Equal("Slider1", Edit(widget, Property(widget, "SliderName"), "Slider1", null));
			Assert.Equal("Bold", Edit(dot, Property(dot, "Style"), "Bold", null));
			// Without an instrument no list is shown, and the value stays.
			IndicatorWidget alone = new IndicatorWidget();
			Assert.Equal(alone.SliderName, Edit(alone, Property(alone, "SliderName"), "Slider1", null));
			Circle loose = CreateCircle("Loose", new Vector(0, 0), 1);
			// The editor is handed "Bold", but the circle belongs to no instrument, so no list
			// shows and "Default" stays.
			Assert.Equal("Default", Edit(loose, Property(loose, "Style"), "Bold", null));
		}

		[Fact]
		public void DialogEditorsGiveBackTheValueOfTheirDialog()
		{
			Label label = new Label();
			Assert.Equal("Hello", Edit(label, Property(label, "Text"), null, form => Find<TextBox>(form).Text = "Hello"));

			// The "Text" property from ExpressionPropertyTab edits the expression, not the text;
			// its dialog gives the expression back as typed.
			PropertyDescriptor expression = new ExpressionPropertyTab().GetProperties(label, null)["Text"];
			Assert.Equal("\"a\" + \"b\"", Edit(label, expression, null, form => Find<TextBox>(form).Text = "\"a\" + \"b\""));
			int changes = 0;
			// Setting the value through the descriptor raises its value-changed handler exactly
			// once.
			expression.AddValueChanged(label, delegate { changes++; });
			expression.SetValue(label, "\"c\"");
			Assert.Equal(1, changes);
			UITypeEditor editor = (UITypeEditor)expression.GetEditor(typeof(UITypeEditor));
			using (Bitmap marks = new Bitmap(2, 1))
			using (Graphics graphics = Graphics.FromImage(marks))
			{
				// Each paint fills a 1x1 mark side by side: mostly green for the valid "1 + 2",
				// mostly red for the incomplete "1 + ".
				editor.PaintValue(new PaintValueEventArgs(null, "1 + 2", graphics, new System.Drawing.Rectangle(0, 0, 1, 1)));
				editor.PaintValue(new PaintValueEventArgs(null, "1 + ", graphics, new System.Drawing.Rectangle(1, 0, 1, 1)));
				Assert.True(marks.GetPixel(0, 0).G > marks.GetPixel(0, 0).R);
				Assert.True(marks.GetPixel(1, 0).R > marks.GetPixel(1, 0).G);
				// Several elements whose expressions differ show no text, and nothing is painted.
				editor.PaintValue(new PaintValueEventArgs(null, null, graphics, new System.Drawing.Rectangle(0, 0, 1, 1)));
			}

			Scale scale = new Scale();
			SingleColorColorizer colorizer = new SingleColorColorizer();
			colorizer.Color = Color.Red;
			scale.Colorizer = colorizer;
			// The dialog is closed with OK and left untouched; the editor still gives back a new
			// colorizer that copies the colour.
			SingleColorColorizer edited = (SingleColorColorizer)Edit(scale, Property(scale, "Colorizer"), null, form => { });
			Assert.NotSame(colorizer, edited);
			Assert.Equal(Color.Red, edited.Color);

			JalveVex.Instrumentation.Dial dial = new JalveVex.Instrumentation.Dial();
			int sections = dial.SectionsColors.Length;
			JalveVex.Instrumentation.ColorSection[] added = (JalveVex.Instrumentation.ColorSection[])Edit(dial, Property(dial, "SectionsColors"), null, form =>
			{
				foreach (string text in new string[] { "Add", "OK" })
				{
					// Buttons are matched by their text without '&'; First throws if a button is
					// missing.
					Raise(Buttons(form).First(b => b.Text.Replace("&", "") == text), "OnClick", EventArgs.Empty);
				}
			});
			Assert.Equal(sections + 1, added.Length);

			bool about = false;
			WhenShown<JalveVex.Instrumentation.Design.AboutForm>(form =>
			{
				about = true;
				form.Close();
			});
			IndicatorWidget widget = new IndicatorWidget();
			// The About editor only shows the AboutForm, which the idle hook closes, and gives
			// back null.
			Assert.Null(Edit(widget, Property(widget, "About"), null, null));
			Assert.True(about);
		}

		[Fact]
		public void TestModeLetsTheMouseDriveTheSliders()
		{
			Instrument instrument = CreateInstrument();
			Slider slider = (Slider)instrument.GetByName("Slider1");
			using (DesignerForm form = Open(instrument))
			{
				SimpleViewFrame frame = Find<SimpleViewFrame>(form);
				Click(form.Menu, "Test Mode");
				// The needle of value 40 is at x 500; dragged along the scale to x 850 (value 75).
				Drag(frame, new Vector(500, 125), new Vector(700, 125), new Vector(850, 125));
				Assert.Equal(75, slider.Value, 6);
				// In test mode the drag moves the slider and leaves nothing selected.
				Assert.Empty(((ISelection)frame.Manager.GetService(typeof(ISelection))).SelectedObjects);
			}
		}

		[Fact]
		public void ExportDialogWritesAJpegOfTheChosenSizeAndTellsAWrongNumber()
		{
			// A unique temporary name, so a file left by an earlier run cannot satisfy the
			// File.Exists check.
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
			using (DesignerForm form = Open(CreateInstrument()))
			{
				// A width that is not a number is told in a message, and the designer stays.
				foreach (string width in new string[] { "abc", "120" })
				{
					bool told = false;
					// The first visible modal form is taken as the export dialog; its controls are
					// found by name at any depth.
					WhenShown<Form>(dialog =>
					{
						dialog.Controls.Find("fileName", true)[0].Text = file;
						((RadioButton)dialog.Controls.Find("sizeRadioButton", true)[0]).Checked = true;
						dialog.Controls.Find("widthTextBox", true)[0].Text = width;
						dialog.Controls.Find("heightTextBox", true)[0].Text = "80";
						dialog.DialogResult = DialogResult.OK;
						if (width == "abc")
						{
							// For "abc" a second hook is added from inside the first, to close the
							// message that the bad width is expected to raise.
							WhenShown<Form>(message =>
							{
								told = true;
								message.Close();
							});
						}
					});
					Click(form.Menu, "Export as Image...");
					Assert.Equal(width == "abc", told);
					// Nothing is written for the bad width; the file appears only after "120".
					Assert.Equal(width == "120", File.Exists(file));
					Assert.True(form.Visible);
				}
			}
			// Read after the designer is disposed; Image.FromFile keeps the file open until the
			// image is disposed, so the delete comes after this using.
			using (Image image = Image.FromFile(file))
			{
				Assert.Equal(new Size(120, 80), image.Size);
				Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
			}
			File.Delete(file);
		}
	}
}
