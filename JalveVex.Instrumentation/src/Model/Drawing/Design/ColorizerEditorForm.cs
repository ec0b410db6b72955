/*
 * Lets the user pick how a scale is coloured (no colouring, one colour, or colour sections) and
 * shows the choice on a preview instrument. Assigning Colorizer builds a fresh preview scale and
 * copies the given colorizer onto it, and reading Colorizer returns that copy. In sections mode,
 * each section is a Separator that ties a draggable slider and its needle to the section's
 * ColorSection. Buttons, context-menu items, clicks and double-clicks on the needles add, delete,
 * select or recolour sections. UpdateActions then sets the radio buttons and enables or disables
 * commands from the current colorizer and separator count.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Windows.Forms;
using JalveVex.Instrumentation.Model.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Drawing;

namespace JalveVex.Instrumentation.Model.Drawing.Design
{
	internal class ColorizerEditorForm : System.Windows.Forms.Form
	{
		System.Windows.Forms.Panel panel1;
		System.Windows.Forms.Button okButton;
		System.Windows.Forms.Button cancelButton;
		System.Windows.Forms.GroupBox groupBox1;
		System.Windows.Forms.Button deleteButton;
		System.Windows.Forms.Button colorEditButton;
		System.Windows.Forms.Button addButton;
		/// <summary>
		/// Shows the instrument from its designer stream only until Colorizer is first assigned,
		/// which swaps in the instrument built by CreateScale.
		/// </summary>
		JalveVex.Instrumentation.Windows.Forms.Widget widget1;
		System.Windows.Forms.ColorDialog colorDialog1;
		System.Windows.Forms.ContextMenu contextMenu;
		System.Windows.Forms.MenuItem deleteMenuItem;
		System.Windows.Forms.MenuItem editMenuItem;
		System.Windows.Forms.GroupBox groupBox2;
		System.Windows.Forms.RadioButton noneColorizerRadioButton;
		System.Windows.Forms.RadioButton singleColorColorizerRadioButton;
		System.Windows.Forms.RadioButton sectionColorizerRadioButton;
		System.Windows.Forms.MenuItem addMenuItem;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Assigned through CurrentSeparator so that the IsSelected flags stay consistent; null
		/// when nothing is selected.
		/// </summary>
		private Separator currentSeparator = null;
		private Scale scale = null;
		/// <summary>
		/// Separator objects in the order they were added, kept in step with the sliders in
		/// scale.Elements and the sections in the sections colorizer.
		/// </summary>
		private ArrayList separators = new ArrayList();
		/// <summary>
		/// x and y hold the last mouse position in widget client coordinates. MouseMove writes
		/// them, and Click and DoubleClick read them for hit testing.
		/// </summary>
		private int x = 0;
		private int y = 0;

		#region Constructors

		/// <summary>
		/// Colorizer editor form
		/// </summary>
		public ColorizerEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.deleteButton = new System.Windows.Forms.Button();
			this.colorEditButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.widget1 = new JalveVex.Instrumentation.Windows.Forms.Widget();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.addMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.editMenuItem = new System.Windows.Forms.MenuItem();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.sectionColorizerRadioButton = new System.Windows.Forms.RadioButton();
			this.singleColorColorizerRadioButton = new System.Windows.Forms.RadioButton();
			this.noneColorizerRadioButton = new System.Windows.Forms.RadioButton();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.cancelButton);
			this.panel1.Controls.Add(this.okButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 168);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(578, 40);
			this.panel1.TabIndex = 3;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(104, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Cancel";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(16, 8);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 0;
			this.okButton.Text = "Ok";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.deleteButton);
			this.groupBox1.Controls.Add(this.colorEditButton);
			this.groupBox1.Controls.Add(this.addButton);
			this.groupBox1.Location = new System.Drawing.Point(480, 56);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(96, 112);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Edit sections";
			// 
			// deleteButton
			// 
			this.deleteButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.deleteButton.Location = new System.Drawing.Point(12, 48);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(68, 23);
			this.deleteButton.TabIndex = 10;
			this.deleteButton.Text = "Delete";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// colorEditButton
			// 
			this.colorEditButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.colorEditButton.Location = new System.Drawing.Point(12, 80);
			this.colorEditButton.Name = "colorEditButton";
			this.colorEditButton.Size = new System.Drawing.Size(68, 23);
			this.colorEditButton.TabIndex = 9;
			this.colorEditButton.Text = "Edit color";
			this.colorEditButton.Click += new System.EventHandler(this.colorEditButton_Click);
			// 
			// addButton
			// 
			this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.addButton.Location = new System.Drawing.Point(12, 16);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(68, 23);
			this.addButton.TabIndex = 8;
			this.addButton.Text = "Add";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// widget1
			// 
			this.widget1.ContextMenu = this.contextMenu;
			this.widget1.Cursor = System.Windows.Forms.Cursors.Default;
			this.widget1.InstrumentationStream = @"<?xml version=""1.0"" encoding=""utf-16"" standalone=""yes""?><root type=""JalveVex.Instrumentation.Model.Instrument"" id=""1"" GridStep=""50"" MeasureUnit=""Centimeter"" Size=""1425;346.875"" Name=""Instrument""><Elements type=""JalveVex.Instrumentation.Model.ElementCollection"" id=""2""><Item type=""JalveVex.Instrumentation.Model.Guide"" StartPoint=""50;150"" EndPoint=""1350;150"" Name=""Guide1""><Elements type=""JalveVex.Instrumentation.Model.ElementCollection"" id=""3""><Item type=""JalveVex.Instrumentation.Model.Scale"" Name=""Scale1""><Colorizer type=""JalveVex.Instrumentation.Model.Drawing.SectionsColorizer"" id=""4""><ColorSections type=""JalveVex.Instrumentation.Model.Drawing.ColorSectionCollection"" id=""5""><Item type=""JalveVex.Instrumentation.Model.Drawing.ColorSection"" Portion=""0.49519230769230771"" Color=""Blue"" /><Item type=""JalveVex.Instrumentation.Model.Drawing.ColorSection"" Portion=""1"" Color=""Red"" /></ColorSections></Colorizer><Elements type=""JalveVex.Instrumentation.Model.ElementCollection"" id=""6""><Item type=""JalveVex.Instrumentation.Model.Ticks"" Length=""50"" Distance=""-15.625"" SubLength=""25"" Name=""Ticks1"" SubTicksPosition=""Far""><Expressions type=""JalveVex.Instrumentation.Model.ExpressionBindingCollection"" id=""7"" /><Stroke type=""JalveVex.Framework.Drawing.SimpleStroke"" id=""8"" Width=""1"" /></Item><Item type=""JalveVex.Instrumentation.Model.NumericLabels"" Distance=""-46.875"" Name=""NumericLabels1"" TextRotationMode=""Screen""><Font type=""JalveVex.Framework.Drawing.FontDescriptor"" id=""9"" Size=""8"" FamilyName=""Microsoft Sans Serif"" /><Expressions type=""JalveVex.Instrumentation.Model.ExpressionBindingCollection"" id=""10"" /><Stroke type=""JalveVex.Framework.Drawing.SimpleStroke"" id=""11"" Width=""1"" /></Item></Elements><Stroke type=""JalveVex.Framework.Drawing.SimpleStroke"" id=""12"" Width=""1"" /><Expressions type=""JalveVex.Instrumentation.Model.ExpressionBindingCollection"" id=""13"" /></Item></Elements><Expressions type=""JalveVex.Instrumentation.Model.ExpressionBindingCollection"" id=""14"" /></Item><Item type=""JalveVex.Instrumentation.Model.Label"" Size=""950;300"" Text=""Error"" Center=""675;150"" Name=""Label1""><Font type=""JalveVex.Framework.Drawing.FontDescriptor"" id=""15"" Size=""33"" FamilyName=""Microsoft Sans Serif"" /><Expressions type=""JalveVex.Instrumentation.Model.ExpressionBindingCollection"" id=""16"" /><Stroke type=""JalveVex.Framework.Drawing.SimpleStroke"" id=""17"" Width=""1"" /><Fill type=""JalveVex.Framework.Drawing.SolidFill"" id=""18"" Color=""Black"" /></Item><Item type=""JalveVex.Instrumentation.Model.Frame"" Size=""1400;300"" Center=""700;150"" Style=""Default"" Name=""Frame1""><Expressions type=""JalveVex.Instrumentation.Model.ExpressionBindingCollection"" id=""19"" /><Bevel type=""JalveVex.Instrumentation.Model.Drawing.StandardBevel"" id=""20"" Style=""Raised"" /></Item></Elements><Expressions type=""JalveVex.Instrumentation.Model.ExpressionBindingCollection"" id=""21"" /><Styles type=""JalveVex.Instrumentation.Styles.StyleCollection"" id=""22"" /></root>";
			this.widget1.Location = new System.Drawing.Point(16, 56);
			this.widget1.Name = "widget1";
			this.widget1.Size = new System.Drawing.Size(456, 111);
			this.widget1.TabIndex = 7;
			this.widget1.Click += new System.EventHandler(this.widget1_Click);
			this.widget1.DoubleClick += new System.EventHandler(this.widget1_DoubleClick);
			this.widget1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.widget1_MouseMove);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.addMenuItem,
																						this.deleteMenuItem,
																						this.editMenuItem});
			// 
			// addMenuItem
			// 
			this.addMenuItem.Index = 0;
			this.addMenuItem.Text = "Add section";
			this.addMenuItem.Click += new System.EventHandler(this.addButton_Click);
			// 
			// deleteMenuItem
			// 
			this.deleteMenuItem.Index = 1;
			this.deleteMenuItem.Text = "Delete section";
			this.deleteMenuItem.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// editMenuItem
			// 
			this.editMenuItem.Index = 2;
			this.editMenuItem.Text = "Edit color";
			this.editMenuItem.Click += new System.EventHandler(this.colorEditButton_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.sectionColorizerRadioButton);
			this.groupBox2.Controls.Add(this.singleColorColorizerRadioButton);
			this.groupBox2.Controls.Add(this.noneColorizerRadioButton);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(578, 48);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Colorizer type";
			// 
			// sectionColorizerRadioButton
			// 
			this.sectionColorizerRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sectionColorizerRadioButton.Location = new System.Drawing.Point(320, 16);
			this.sectionColorizerRadioButton.Name = "sectionColorizerRadioButton";
			this.sectionColorizerRadioButton.Size = new System.Drawing.Size(112, 24);
			this.sectionColorizerRadioButton.TabIndex = 2;
			this.sectionColorizerRadioButton.Text = "Section colorizer";
			this.sectionColorizerRadioButton.Click += new System.EventHandler(this.ColorizerRadioButton_Click);
			// 
			// singleColorColorizerRadioButton
			// 
			this.singleColorColorizerRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.singleColorColorizerRadioButton.Location = new System.Drawing.Point(152, 16);
			this.singleColorColorizerRadioButton.Name = "singleColorColorizerRadioButton";
			this.singleColorColorizerRadioButton.Size = new System.Drawing.Size(136, 24);
			this.singleColorColorizerRadioButton.TabIndex = 1;
			this.singleColorColorizerRadioButton.Text = "Single color colorizer";
			this.singleColorColorizerRadioButton.Click += new System.EventHandler(this.ColorizerRadioButton_Click);
			// 
			// noneColorizerRadioButton
			// 
			this.noneColorizerRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.noneColorizerRadioButton.Location = new System.Drawing.Point(16, 16);
			this.noneColorizerRadioButton.Name = "noneColorizerRadioButton";
			this.noneColorizerRadioButton.TabIndex = 0;
			this.noneColorizerRadioButton.Text = "None colorizer";
			this.noneColorizerRadioButton.Click += new System.EventHandler(this.ColorizerRadioButton_Click);
			// 
			// ColorizerEditorForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(578, 208);
			this.Controls.Add(this.widget1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ColorizerEditorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Colorizer editor";
			this.panel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns the live colorizer of the preview scale, which is the edited copy, or null when
		/// no colouring is chosen.
		/// </summary>
		public Colorizer Colorizer
		{
			get
			{
				// scale is null before the first assignment, so reading Colorizer then yields
				// null.
				if (scale != null)
				{
					return scale.Colorizer;
				}
				return null;
			}
			set
			{
				currentSeparator = null;
				separators.Clear();
				// Every assignment builds a fresh preview scale, so sliders and sections from the
				// previous colorizer never carry over; separators is cleared first to stay in step
				// with it.
				scale = CreateScale();
				if (value is SectionsColorizer)
				{
					// clone given colorizer
					SectionsColorizer colorizer = new SectionsColorizer();
					// This must be set before the loop, because AddSeparator casts scale.Colorizer
					// to SectionsColorizer and adds each section to it.
					scale.Colorizer = colorizer;
					foreach (ColorSection colorSection in (value as SectionsColorizer).ColorSections)
					{
						// Sections are rebuilt as new ColorSection objects, so edits change only
						// the preview copy; the caller's colorizer stays untouched until it reads
						// Colorizer back.
						AddSeparator(colorSection.Color, colorSection.Portion);
					}
				}

				else if (value is SingleColorColorizer)
				{
					// clone given colorizer
					SingleColorColorizer source = value as SingleColorColorizer;
					SingleColorColorizer colorizer = new SingleColorColorizer();
					colorizer.Color = source.Color;
					scale.Colorizer = colorizer;				
				}
				else
				{
					// Null, and any colorizer that is neither sections nor single colour, leave
					// the preview uncoloured.
					scale.Colorizer = null;
				}
				// Clearing the instrument first makes the widget drop the old one before the new
				// scale's instrument is attached.
				widget1.Instrument = null;
				widget1.Instrument = scale.Instrument;
				UpdateActions();
				// Must follow the assignment above, because Recalculate runs on the newly attached
				// instrument.
				widget1.Instrument.Recalculate();
				widget1.Refresh();
			}
		}

		private Separator CurrentSeparator
		{
			get
			{
				return currentSeparator;
			}
			set
			{
				// At most one separator is marked selected, since the old one is cleared before
				// the new one is set.
				if (currentSeparator != null)
				{
					currentSeparator.IsSelected = false;
				}
				currentSeparator = value;
				if (currentSeparator != null)
				{
					currentSeparator.IsSelected = true;
				}
			}
		}

		/// <summary>
		/// Builds the whole preview tree (instrument, frame, guide, scale with ticks and labels)
		/// but returns only the scale; the instrument is reached again through scale.Instrument.
		/// The guide runs horizontally from x 50 to 1350 at y 125.
		/// </summary>
		private Scale CreateScale()
		{
			// Create Guide
			Guide guide = new Guide();
			guide.StartPoint = new Vector(50, 125);
			guide.EndPoint = new Vector(1350, 125);
			guide.Name = "Guide1";
			// Create Scale
			Scale scale = new Scale();
			scale.Name = "Scale1";
			scale.Colorizer = null;
			// Create Ticks
			Ticks ticks = new Ticks();
			ticks.Distance = -15;
			ticks.Length = 50;
			ticks.SubLength = 25;
			ticks.SubTicksPosition = SubTicksPosition.Far;
			ticks.SubDivisions = 10;
			// Create NumericLabels
			NumericLabels labels = new NumericLabels();
			labels.Distance = -50;
			labels.TextRotationMode = TextRotationMode.Screen;
			labels.Font = new FontDescriptor("Arial",8);
			// Create Instrument			
			Instrument instrument = new Instrument();
			instrument.Name = "Instrument";
			// add Frame
			Frame frame = new Frame();
			frame.BevelStyle = BevelStyle.Raised;
			// These bindings keep the frame filling the instrument, e.g. an instrument of 1400 by
			// 300 gives a frame of that size centred at 700;150.
			frame.Expressions.Add(new ExpressionBinding("Size", "Instrument.Size"));
			frame.Expressions.Add(new ExpressionBinding("Center", "Instrument.Size / 2"));
			instrument.Elements.Add(frame);
			// add elements
			guide.Elements.Add(scale);
			scale.Elements.Add(ticks);
			scale.Elements.Add(labels);
			instrument.Elements.Add(guide);

			return scale;
		}

		/// <summary>
		/// Creates a black section at portion 0 and makes it current. UpdateActions is needed
		/// because the Delete and Edit commands depend on the separator count.
		/// </summary>
		private void AddSeparator()
		{
			//create default separator
			AddSeparator(Color.Black, 0);
			UpdateActions();
		}
		
		/// <summary>
		/// Setting CurrentSeparator first deselects the previous separator and selects the new one.
		/// The slider joins the scale so its needle is drawn, and the section is appended to the
		/// colorizer, so scale.Colorizer must already be a SectionsColorizer.
		/// </summary>
		private void AddSeparator(Color color, double portion)
		{
			CurrentSeparator = new Separator(color, portion);
			separators.Add(CurrentSeparator);
			scale.Elements.Add(CurrentSeparator.Slider);
			(scale.Colorizer as SectionsColorizer).ColorSections.Add(CurrentSeparator.ColorSection);
			widget1.Instrument.Recalculate();
			widget1.Invalidate();
		}

		/// <summary>
		/// Removes the current separator from the list, the scale and the colorizer. With nothing
		/// selected, it only refreshes the command states.
		/// </summary>
		private void DeleteSeparator()
		{
			if (CurrentSeparator != null)
			{
				separators.Remove(CurrentSeparator);
            	scale.Elements.Remove(CurrentSeparator.Slider);
				(scale.Colorizer as SectionsColorizer).ColorSections.Remove(CurrentSeparator.ColorSection);
				if (separators.Count > 0)
				{
					// After deleting, the most recently added remaining separator becomes current,
					// so a current separator exists whenever the list is not empty.
					CurrentSeparator = separators[separators.Count - 1] as Separator;
				}
				else
				{
					CurrentSeparator = null;
				}
				widget1.Invalidate();
			}
			UpdateActions();
		}

		/// <summary>
		/// Recolours according to the active colorizer type; with no colorizer it does nothing.
		/// </summary>
		private void EditSeparator()
		{
			if (this.Colorizer is SectionsColorizer)
			{
				// currentSeparator is not null here because editing is enabled only when at least
				// one separator exists.
				EditSeparator(currentSeparator);
			}
			else if (this.Colorizer is SingleColorColorizer)
			{
				SingleColorColorizer colorizer = this.Colorizer as SingleColorColorizer;
				colorDialog1.Color = colorizer.Color;
				if (colorDialog1.ShowDialog() == DialogResult.OK)
				{
					colorizer.Color = colorDialog1.Color;
					// Repaints the preview with the new colour.
					widget1.Instrument.Invalidate();
				}
			}
		}

		/// <summary>
		/// Cancelling the colour dialog leaves the separator unchanged.
		/// </summary>
		private void EditSeparator(Separator separator)
		{
			colorDialog1.Color = separator.Color;
			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				separator.Color = colorDialog1.Color;
				widget1.Instrument.Invalidate();
			}
		}

		/// <summary>
		/// x and y are widget client coordinates. The result is null when no needle is under the
		/// point or when the needle belongs to no listed separator.
		/// </summary>
		private Separator GetSeparator(int x, int y)
		{
			// Hit testing returns the needle, which is mapped back to its separator by reference.
			Needle pointer = widget1.GetElementAt(x, y) as Needle;
			if (pointer != null)
			{
				foreach (Separator separator in separators)
				{
					if (separator.Needle == pointer)
					{
						return separator;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Derives every radio check and enabled state from the current colorizer and the separator
		/// count. For example, a sections colorizer with no separators enables only Add, while a
		/// single colour colorizer enables only Edit color.
		/// </summary>
		private void UpdateActions()
		{
			bool hasSeparators = (separators.Count > 0);
			bool sectionColorizer = this.Colorizer is SectionsColorizer;
			bool isNone = this.Colorizer == null;
			bool isSingleColor = this.Colorizer is SingleColorColorizer;
			noneColorizerRadioButton.Checked = isNone;
			sectionColorizerRadioButton.Checked = sectionColorizer;
			singleColorColorizerRadioButton.Checked = isSingleColor;
			addButton.Enabled = sectionColorizer;
			addMenuItem.Enabled = sectionColorizer;
			deleteButton.Enabled = hasSeparators && sectionColorizer;
			deleteMenuItem.Enabled = hasSeparators && sectionColorizer;
			colorEditButton.Enabled = (hasSeparators && sectionColorizer) || isSingleColor;
			editMenuItem.Enabled = (hasSeparators && sectionColorizer) || isSingleColor;
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			AddSeparator();
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			DeleteSeparator();
		}

		private void colorEditButton_Click(object sender, System.EventArgs e)
		{
			EditSeparator();
		}

		/// <summary>
		/// Relies on MouseMove having stored the pointer position before the click arrives. Clicks
		/// that miss every needle keep the current selection.
		/// </summary>
		private void widget1_Click(object sender, System.EventArgs e)
		{
			// select separator if clicked
			Separator separator = GetSeparator(x, y);
			if (separator != null)
			{
				CurrentSeparator = separator;
			}
		}

		/// <summary>
		/// Double-clicking recolours the needle under the pointer, which need not be the current
		/// separator.
		/// </summary>
		private void widget1_DoubleClick(object sender, System.EventArgs e)
		{
			// edit separator color if double clicked
			Separator separator = GetSeparator(x, y);
			if (separator != null)
			{
				EditSeparator(separator);
			}
		}

		private void widget1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// save last mouse coordinates
			x = e.X;
			y = e.Y;
		}		

		/// <summary>
		/// Every click installs a brand-new colorizer, so switching away from sections and back
		/// discards all edited sections and colours.
		/// </summary>
		private void ColorizerRadioButton_Click(object sender, System.EventArgs e)
		{
			// create colorizer of proper type
			if (sender == noneColorizerRadioButton)
			{
				this.Colorizer = null;
			}
			else if (sender == singleColorColorizerRadioButton)
			{
				this.Colorizer = new SingleColorColorizer();
			}
			else
			{
				this.Colorizer = new SectionsColorizer();
			}
			UpdateActions();
		}

		/// <summary>
		/// Represents one section boundary. The Slider gives its position, the Needle is the
		/// slider's visible marker, and the ColorSection is the data stored in the colorizer. The
		/// Color and Portion properties keep the three in agreement.
		/// </summary>
		private class Separator
		{
			public readonly Needle Needle;
			public readonly Slider Slider;
			public readonly ColorSection ColorSection;
			private bool isSelecetd;
			/// <summary>
			/// Static, so names keep counting across all separators and dialogs in the process and
			/// are never reused.
			/// </summary>
			private static int nameNumber = 0;


			/// <summary>
			/// nameNumber is incremented once per separator, so the slider and needle share a
			/// number, e.g. the first separator in the process gets Separator1 and Pointer1.
			/// </summary>
			public Separator(Color color, double portion)
			{
				// create slider
				Slider = new Slider();
				// Portion runs 0 to 1 and the slider works in percent, e.g. portion 0.495 gives
				// slider value 49.5.
				Slider.Value = portion * 100;
				Slider.Name = "Separator" + (++nameNumber);
				// create needle
				Needle = new Needle();
				Needle.Name = "Pointer" + nameNumber;
				// needle tail is always at frame top
				Needle.StartWidth = 0;
				// setup direction and width
				IsSelected = false;
				// bind to frame size
				Needle.Expressions.Add(new ExpressionBinding("StartPoint", "r(50)"));
				// force needle start to be updated
				Needle.Recalculate();
				// apply colors
				Needle.Fill = new SolidFill(color);
				// Every needle gets a black three-wide outline, whatever its fill colour.
				Needle.Stroke = new SimpleStroke(LineStyle.Solid, Color.Black, 3);
				// join Slider and Needle
				Slider.Elements.Add(Needle);
				// Keeps ColorSection.Portion following the slider while the user drags it.
				Slider.ValueChanged += new PropertyEventHandler(Slider_ValueChanged);

				// Created last, with the same colour and portion given to the slider and needle.
				ColorSection = new ColorSection(color, portion);
			}

			public Color Color 
			{
				get
				{
					return ColorSection.Color;
				}
				set
				{
					// The needle fill and the section colour are set together so the marker always
					// shows its section's colour.
					Needle.Fill = new SolidFill(value);
					ColorSection.Color = value;
				}
			}
			
			public double Portion 
			{
				get
				{
					return ColorSection.Portion;
				}
				set
				{
					// update colorSection portion first, then slider value
					ColorSection.Portion = value;
					Slider.Value = value * 100;
				}
			}

			public bool IsSelected 
			{
				get
				{
					return isSelecetd;
				}
				set
				{
					// A selected needle is drawn longer and wider, EndPoint r(180) and width 50
					// against r(150) and width 30.
					isSelecetd = value;
                    // Update needle length expression
					if (value)
					{
						Needle.Expressions.Add(new ExpressionBinding("EndPoint", "r(180)"));
						Needle.EndWidth = 50;
					}
					else
					{
						Needle.Expressions.Add(new ExpressionBinding("EndPoint", "r(150)"));
						Needle.EndWidth = 30;
					}					
				}
			}

			private void Slider_ValueChanged(object sender, PropertyEventArgs args)
			{
				// Dragging the slider is the inverse mapping, e.g. a value of 75 gives portion
				// 0.75.
				ColorSection.Portion = Slider.Value / 100;
			}
		}
	}
}
