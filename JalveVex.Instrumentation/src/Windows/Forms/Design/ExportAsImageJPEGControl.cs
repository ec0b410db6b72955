/*
 * Collects JPEG export settings: either a fixed pixel size, derived from the drawing size in
 * internal units, or a resolution in dpi with a scale factor, plus a quality value from a slider
 * widget. The constructor fills the text boxes, and callers read the public properties once the
 * user is done. IsResolution tells which group of values applies, and the radio handler enables
 * only that group's inputs. Resolution mode starts checked, so width and height start disabled.
 */
namespace JalveVex.Instrumentation.Windows.Forms.Design
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Globalization;
	using JalveVex.Framework;
	using JalveVex.Framework.Drawing;

	[ExcludeDocumentation]
	[ToolboxItem(false)]
	internal class ExportAsImageJPEGControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Slider widget whose Value is the JPEG quality. Its Minimum and Maximum keep it within
		/// 0..100, and it starts at 75.
		/// </summary>
		private IndicatorWidget compressionWidget;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox heightTextBox;
		private System.Windows.Forms.TextBox resolutionTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton sizeRadioButton;
		private System.Windows.Forms.RadioButton resolutionRadioButton;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox widthTextBox;
		private System.Windows.Forms.NumericUpDown scaleNumericUpDown;
		private System.Windows.Forms.Label label1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>		
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// size is in the internal unit and is converted to whole pixels for display.
		/// </summary>
		public ExportAsImageJPEGControl(Vector size)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The cast truncates fractional pixels, so 100.7 becomes 100.
			widthTextBox.Text = ((int) Unit.Convert(size.Width, Unit.InternalUnit, Unit.Pixel)).ToString();
			heightTextBox.Text = ((int) Unit.Convert(size.Height, Unit.InternalUnit, Unit.Pixel)).ToString();
			// Pixels per inch, taken as the ratio of the inch and pixel unit factors, is shown as
			// the default dpi.
			resolutionTextBox.Text = (Unit.Inch.K / Unit.Pixel.K).ToString(CultureInfo.InvariantCulture);
		}

		public int ImageHeight
		{
			get
			{
				// Throws FormatException if the text is empty or not a whole number.
				return int.Parse(heightTextBox.Text);
			}
		}

		public int ImageWidth
		{
			get
			{
				// Like ImageHeight, this throws if the text is empty or not a whole number.
				return int.Parse(widthTextBox.Text);
			}
		}

		public bool IsResolution
		{
			get
			{
				return resolutionRadioButton.Checked;
			}
		}

		public float ImageResolution
		{
			get
			{
				// Parsed with the invariant culture, so the decimal separator must be a dot.
				return float.Parse(resolutionTextBox.Text, CultureInfo.InvariantCulture);
			}
		}

		public float ImageScale
		{
			get
			{
				// The scale is at least 0.1, steps by 0.1 and starts at 1.0.
				return (float)scaleNumericUpDown.Value;
			}
		}

		public byte ImageCompression
		{
			get
			{
				// The widget is limited to 0..100, so the byte cast keeps the value.
				return (byte)compressionWidget.Value;
			}
			set
			{
				// The byte goes straight to the widget, whose range is set to 0..100.
				compressionWidget.Value = value;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal, not when the finalizer
			// calls this.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.compressionWidget = new IndicatorWidget();
			this.label5 = new System.Windows.Forms.Label();
			this.heightTextBox = new System.Windows.Forms.TextBox();
			this.resolutionTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.sizeRadioButton = new System.Windows.Forms.RadioButton();
			this.resolutionRadioButton = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.widthTextBox = new System.Windows.Forms.TextBox();
			this.scaleNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.scaleNumericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// compressionWidget
			// 
			this.compressionWidget.Cursor = System.Windows.Forms.Cursors.Default;
			this.compressionWidget.InstrumentationStream = "<?xml version=\"1.0\" encoding=\"utf-16\" standalone=\"yes\"?><root type=\"JalveVex.Instrument" +
				"ation.Model.Instrument\" id=\"1\" SnapToGrid=\"false\" GridStep=\"50\" MeasureUnit=\"Pixe" +
				"l\" Size=\"725;187.5\" Name=\"Instrument\"><Elements type=\"JalveVex.Instrumentation.Mo" +
				"del.ElementCollection\" id=\"2\"><Item type=\"JalveVex.Instrumentation.Model.Frame\" Ce" +
				"nter=\"362.5;93.75\" BevelStyle=\"Flat\" Size=\"725;187.5\" Name=\"Frame1\"><Expressions t" +
				"ype=\"JalveVex.Instrumentation.Model.ExpressionBindingCollection\" id=\"3\"><Item type=" +
				"\"JalveVex.Instrumentation.Model.ExpressionBinding\" Expression=\"Instrument.Size\" Pro" +
				"pertyName=\"Size\" /><Item type=\"JalveVex.Instrumentation.Model.ExpressionBinding\" Expr" +
				"ession=\"Instrument.Size / 2\" PropertyName=\"Center\" /></Expressions></Item><Item type" +
				"=\"JalveVex.Instrumentation.Model.Guide\" StartPoint=\"18.75;100\" Style=\"Default\" EndPo" +
				"int=\"687.5;100\" Name=\"Guide1\"><Elements type=\"JalveVex.Instrumentation.Model.Element" +
				"Collection\" id=\"4\"><Item type=\"JalveVex.Instrumentation.Model.Scale\" Style=\"Default" +
				"\" Name=\"Scale1\"><Elements type=\"JalveVex.Instrumentation.Model.ElementCollection\" id=" +
				"\"5\"><Item type=\"JalveVex.Instrumentation.Model.NumericLabels\" Style=\"LabelsStyle\" Di" +
				"visions=\"4\" Distance=\"-65.625\" Name=\"NumericLabels1\" TextRotationMode=\"Screen\"><Fo" +
				"nt type=\"JalveVex.Framework.Drawing.FontDescriptor\" id=\"6\" Size=\"8\" FamilyName=\"Mic" +
				"rosoft Sans Serif\" /><Expressions type=\"JalveVex.Instrumentation.Model.ExpressionBindi" +
				"ngCollection\" id=\"7\"><Item type=\"JalveVex.Instrumentation.Model.ExpressionBinding\" Ex" +
				"pression=\"if(Instrument.Enabled, &quot;LabelsStyle&quot;, &quot;InactiveStyle&quot;)\" P" +
				"ropertyName=\"Style\" /></Expressions></Item><Item type=\"JalveVex.Instrumentation.Model" +
				".Ticks\" Length=\"15.625\" Style=\"Default\" Divisions=\"8\" Distance=\"-46.875\" SubLength=" +
				"\"9.375\" Name=\"Ticks1\" SubTicksPosition=\"Far\" SubDivisions=\"5\"><Expressions type=\"" +
				"JalveVex.Instrumentation.Model.ExpressionBindingCollection\" id=\"8\"><Item type=\"" +
				"JalveVex.Instrumentation.Model.ExpressionBinding\" Expression=\"if(Instrument.Enabled, &quot;" +
				"Default&quot;, &quot;InactiveStyle&quot;)\" PropertyName=\"Style\" /></Expressions></Item" +
				"><Item type=\"JalveVex.Instrumentation.Model.Slider\" Step=\"1\" Value=\"75\" Style=\"Defau" +
				"lt\" Name=\"Slider1\"><Elements type=\"JalveVex.Instrumentation.Model.ElementCollection\" i" +
				"d=\"9\"><Item type=\"JalveVex.Instrumentation.Model.Needle\" StartPoint=\"520.3125;100\" St" +
				"artWidth=\"18.75\" Style=\"InactiveStyle\" EndPoint=\"687.5;100\" EndWidth=\"18.75\" Name=\"I" +
				"nactiveZone\"><Expressions type=\"JalveVex.Instrumentation.Model.ExpressionBindingCollect" +
				"ion\" id=\"10\"><Item type=\"JalveVex.Instrumentation.Model.ExpressionBinding\" Expression" +
				"=\"Center\" PropertyName=\"StartPoint\" /><Item type=\"JalveVex.Instrumentation.Model.Expre" +
				"ssionBinding\" Expression=\"r(Maximum, 0)\" PropertyName=\"EndPoint\" /></Expressions><Need" +
				"lePoints type=\"JalveVex.Instrumentation.Model.NeedlePointCollection\" id=\"11\" /></Item>" +
				"<Item type=\"JalveVex.Instrumentation.Model.Needle\" StartPoint=\"18.75;100\" StartWidth=" +
				"\"18.75\" Style=\"ActiveStyle\" EndPoint=\"520.3125;100\" EndWidth=\"18.75\" Name=\"ActiveZo" +
				"ne\"><Expressions type=\"JalveVex.Instrumentation.Model.ExpressionBindingCollection\" id=" +
				"\"12\"><Item type=\"JalveVex.Instrumentation.Model.ExpressionBinding\" Expression=\"r(Mini" +
				"mum, 0)\" PropertyName=\"StartPoint\" /><Item type=\"JalveVex.Instrumentation.Model.Express" +
				"ionBinding\" Expression=\"r(0)\" PropertyName=\"EndPoint\" /><Item type=\"JalveVex.Instrumen" +
				"tation.Model.ExpressionBinding\" Expression=\"if(Instrument.Enabled, &quot;ActiveStyle&qu" +
				"ot;, &quot;InactiveStyle&quot;)\" PropertyName=\"Style\" /></Expressions><NeedlePoints type" +
				"=\"JalveVex.Instrumentation.Model.NeedlePointCollection\" id=\"13\" /></Item><Item type=\"" +
				"JalveVex.Instrumentation.Model.Needle\" StartPoint=\"18.75;115.625\" StartWidth=\"0\" Sty" +
				"le=\"LevelStyle\" EndPoint=\"520.3125;115.625\" ShowMode=\"ShowLeft\" EndWidth=\"50\" Name=" +
				"\"Level\"><Expressions type=\"JalveVex.Instrumentation.Model.ExpressionBindingCollection\" " +
				"id=\"14\"><Item type=\"JalveVex.Instrumentation.Model.ExpressionBinding\" Expression=\"r(M" +
				"inimum, 5px)\" PropertyName=\"StartPoint\" /><Item type=\"JalveVex.Instrumentation.Model.Ex" +
				"pressionBinding\" Expression=\"r(Value, 5px)\" PropertyName=\"EndPoint\" /><Item type=\"" +
				"JalveVex.Instrumentation.Model.ExpressionBinding\" Expression=\"if(Instrument.Enabled, &quot" +
				";LevelStyle&quot;, &quot;InactiveStyle&quot;)\" PropertyName=\"Style\" /></Expressions><Nee" +
				"dlePoints type=\"JalveVex.Instrumentation.Model.NeedlePointCollection\" id=\"15\" /></Item" +
				"><Item type=\"JalveVex.Instrumentation.Model.Needle\" StartPoint=\"520.3125;140.625\" Star" +
				"tWidth=\"6.25\" Style=\"NeedleStyle\" EndPoint=\"520.3125;66.0625\" EndWidth=\"0\" Name=\"Need" +
				"le1\"><Expressions type=\"JalveVex.Instrumentation.Model.ExpressionBindingCollection\" id=" +
				"\"16\"><Item type=\"JalveVex.Instrumentation.Model.ExpressionBinding\" Expression=\"r(13px" +
				")\" PropertyName=\"StartPoint\" /><Item type=\"JalveVex.Instrumentation.Model.ExpressionBin" +
				"ding\" Expression=\"r(-10.86px)\" PropertyName=\"EndPoint\" /><Item type=\"JalveVex.Instrum" +
				"entation.Model.ExpressionBinding\" Expression=\"if(Pressed, &quot;NeedleStylePressed&quot;" +
				", if(Instrument.Enabled, &quot;NeedleStyle&quot;, &quot;InactiveStyle&quot;))\" PropertyNam" +
				"e=\"Style\" /></Expressions><NeedlePoints type=\"JalveVex.Instrumentation.Model.NeedlePoin" +
				"tCollection\" id=\"17\"><Item type=\"JalveVex.Instrumentation.Model.NeedlePoint\" Width=\"6" +
				".25\" Portion=\"0.7\" /><Item type=\"JalveVex.Instrumentation.Model.NeedlePoint\" Width=\"31" +
				".25\" Portion=\"0.7\" /></NeedlePoints></Item><Item type=\"JalveVex.Instrumentation.Model" +
				".Label\" Size=\"300;62.500000000000114\" Text=\"75\" Center=\"520.3125;159.375\" Style=\"Cu" +
				"rrentValueStyle\" Name=\"Label1\"><Font type=\"JalveVex.Framework.Drawing.FontDescriptor\"" +
				" id=\"18\" Size=\"8\" FamilyName=\"Microsoft Sans Serif\" /><Expressions type=\"JalveVex.In" +
				"strumentation.Model.ExpressionBindingCollection\" id=\"19\"><Item type=\"JalveVex.Instrumen" +
				"tation.Model.ExpressionBinding\" Expression=\"r(19px)\" PropertyName=\"Center\" /><Item typ" +
				"e=\"JalveVex.Instrumentation.Model.ExpressionBinding\" Expression=\"format(Value, &quot;#" +
				"#0&quot;)\" PropertyName=\"Text\" /></Expressions></Item></Elements><Expressions type=\"" +
				"JalveVex.Instrumentation.Model.ExpressionBindingCollection\" id=\"20\" /></Item></Elements><Ex" +
				"pressions type=\"JalveVex.Instrumentation.Model.ExpressionBindingCollection\" id=\"21\" /></" +
				"Item></Elements><Expressions type=\"JalveVex.Instrumentation.Model.ExpressionBindingColle" +
				"ction\" id=\"22\" /></Item></Elements><Expressions type=\"JalveVex.Instrumentation.Model.Exp" +
				"ressionBindingCollection\" id=\"23\" /><Styles type=\"JalveVex.Instrumentation.Styles.Style" +
				"Collection\" id=\"24\"><Item type=\"JalveVex.Instrumentation.Styles.Style\" Name=\"Default\"><" +
				"Stroke type=\"JalveVex.Framework.Drawing.SimpleStroke\" id=\"25\" Width=\"1\" /><Font type=" +
				"\"JalveVex.Framework.Drawing.FontDescriptor\" id=\"26\" FamilyName=\"Microsoft Sans Serif\"" +
				" /><Fill type=\"JalveVex.Framework.Drawing.SolidFill\" id=\"27\" /></Item><Item type=\"" +
				"JalveVex.Instrumentation.Styles.Style\" Name=\"NeedleStyle\"><Font type=\"JalveVex.Framework" +
				".Drawing.FontDescriptor\" id=\"28\" FamilyName=\"Microsoft Sans Serif\" /><Fill type=\"" +
				"JalveVex.Framework.Drawing.SolidFill\" id=\"29\" Color=\"Black\" /></Item><Item type=\"" +
				"JalveVex.Instrumentation.Styles.Style\" Name=\"SliderStyle\"><Font type=\"JalveVex.Framework.Draw" +
				"ing.FontDescriptor\" id=\"30\" FamilyName=\"Microsoft Sans Serif\" /><Fill type=\"JalveVex." +
				"Framework.Drawing.LinearGradientFill\" id=\"31\" EndColor=\"Gainsboro\" Angle=\"30\" StartCo" +
				"lor=\"DarkGray\" /></Item><Item type=\"JalveVex.Instrumentation.Styles.Style\" Name=\"Slide" +
				"rStyle1\"><Font type=\"JalveVex.Framework.Drawing.FontDescriptor\" id=\"32\" FamilyName=\"M" +
				"icrosoft Sans Serif\" /><Fill type=\"JalveVex.Framework.Drawing.LinearGradientFill\" id=\"3" +
				"3\" EndColor=\"Gainsboro\" Angle=\"210\" StartColor=\"DarkGray\" /></Item><Item type=\"" +
				"JalveVex.Instrumentation.Styles.Style\" Name=\"LabelsStyle\"><Font type=\"JalveVex.Framework.Dr" +
				"awing.FontDescriptor\" id=\"34\" Size=\"7\" FamilyName=\"Microsoft Sans Serif\" /></Item><Ite" +
				"m type=\"JalveVex.Instrumentation.Styles.Style\" Name=\"ActiveStyle\"><Font type=\"JalveVex" +
				".Framework.Drawing.FontDescriptor\" id=\"35\" FamilyName=\"Microsoft Sans Serif\" /><Fill t" +
				"ype=\"JalveVex.Framework.Drawing.LinearGradientFill\" id=\"36\" EndColor=\"Maroon\" Angle=\"" +
				"90\" StartColor=\"Red\" /></Item><Item type=\"JalveVex.Instrumentation.Styles.Style\" Name=" +
				"\"InactiveStyle\"><Font type=\"JalveVex.Framework.Drawing.FontDescriptor\" id=\"37\" Family" +
				"Name=\"Microsoft Sans Serif\" /><Fill type=\"JalveVex.Framework.Drawing.LinearGradientFill" +
				"\" id=\"38\" EndColor=\"DarkGray\" Angle=\"270\" StartColor=\"Gainsboro\" /></Item><Item typ" +
				"e=\"JalveVex.Instrumentation.Styles.Style\" Name=\"LevelStyle\"><Font type=\"JalveVex.Fram" +
				"ework.Drawing.FontDescriptor\" id=\"39\" FamilyName=\"Microsoft Sans Serif\" /><Fill type=" +
				"\"JalveVex.Framework.Drawing.SolidFill\" id=\"40\" Color=\"DeepSkyBlue\" /></Item><Item typ" +
				"e=\"JalveVex.Instrumentation.Styles.Style\" Name=\"CurrentValueStyle\"><Font type=\"" +
				"JalveVex.Framework.Drawing.FontDescriptor\" id=\"41\" FamilyName=\"Microsoft Sans Serif\" /><Fill " +
				"type=\"JalveVex.Framework.Drawing.SolidFill\" id=\"42\" Color=\"RoyalBlue\" /></Item><Item " +
				"type=\"JalveVex.Instrumentation.Styles.Style\" Name=\"SliderStyle1Hot\"><Stroke type=\"" +
				"JalveVex.Framework.Drawing.SimpleStroke\" id=\"43\" Width=\"1\" Color=\"CornflowerBlue\" /><Font t" +
				"ype=\"JalveVex.Framework.Drawing.FontDescriptor\" id=\"44\" FamilyName=\"Microsoft Sans Ser" +
				"if\" /><Fill type=\"JalveVex.Framework.Drawing.LinearGradientFill\" id=\"45\" EndColor=\"Gai" +
				"nsboro\" Angle=\"210\" StartColor=\"DarkGray\" /></Item><Item type=\"JalveVex.Instrumentation" +
				".Styles.Style\" Name=\"NeedleStylePressed\"><Font type=\"JalveVex.Framework.Drawing.FontDe" +
				"scriptor\" id=\"46\" FamilyName=\"Microsoft Sans Serif\" /><Fill type=\"JalveVex.Framework.D" +
				"rawing.SolidFill\" id=\"47\" Color=\"Red\" /></Item></Styles></root>";
			this.compressionWidget.Location = new System.Drawing.Point(88, 120);
			this.compressionWidget.Maximum = 100;
			this.compressionWidget.Minimum = 0;
			this.compressionWidget.Name = "compressionWidget";
			this.compressionWidget.Size = new System.Drawing.Size(232, 60);
			this.compressionWidget.SliderName = "Slider1";
			this.compressionWidget.TabIndex = 11;
			this.compressionWidget.Value = 75;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label5.Location = new System.Drawing.Point(160, 76);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(19, 16);
			this.label5.TabIndex = 7;
			this.label5.Text = "dpi";
			// 
			// heightTextBox
			// 
			this.heightTextBox.Enabled = false;
			this.heightTextBox.Location = new System.Drawing.Point(248, 16);
			this.heightTextBox.Name = "heightTextBox";
			this.heightTextBox.Size = new System.Drawing.Size(60, 20);
			this.heightTextBox.TabIndex = 4;
			this.heightTextBox.Text = "0";
			this.heightTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// resolutionTextBox
			// 
			this.resolutionTextBox.Location = new System.Drawing.Point(90, 72);
			this.resolutionTextBox.Name = "resolutionTextBox";
			this.resolutionTextBox.Size = new System.Drawing.Size(60, 20);
			this.resolutionTextBox.TabIndex = 6;
			this.resolutionTextBox.Text = "0";
			this.resolutionTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(72, 21);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(39, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Width :";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sizeRadioButton
			// 
			this.sizeRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.sizeRadioButton.Location = new System.Drawing.Point(8, 16);
			this.sizeRadioButton.Name = "sizeRadioButton";
			this.sizeRadioButton.Size = new System.Drawing.Size(44, 22);
			this.sizeRadioButton.TabIndex = 0;
			this.sizeRadioButton.Text = "Size";
			this.sizeRadioButton.CheckedChanged += new System.EventHandler(this.sizeRadioButton_CheckedChanged);
			// 
			// resolutionRadioButton
			// 
			this.resolutionRadioButton.Checked = true;
			this.resolutionRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.resolutionRadioButton.Location = new System.Drawing.Point(8, 72);
			this.resolutionRadioButton.Name = "resolutionRadioButton";
			this.resolutionRadioButton.Size = new System.Drawing.Size(76, 24);
			this.resolutionRadioButton.TabIndex = 5;
			this.resolutionRadioButton.TabStop = true;
			this.resolutionRadioButton.Text = "Resolution";
			this.resolutionRadioButton.CheckedChanged += new System.EventHandler(this.sizeRadioButton_CheckedChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.Location = new System.Drawing.Point(213, 76);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(33, 16);
			this.label4.TabIndex = 8;
			this.label4.Text = "Scale";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Location = new System.Drawing.Point(204, 21);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(43, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "Height :";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// widthTextBox
			// 
			this.widthTextBox.Enabled = false;
			this.widthTextBox.Location = new System.Drawing.Point(112, 16);
			this.widthTextBox.Name = "widthTextBox";
			this.widthTextBox.Size = new System.Drawing.Size(60, 20);
			this.widthTextBox.TabIndex = 2;
			this.widthTextBox.Text = "0";
			this.widthTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// scaleNumericUpDown
			// 
			this.scaleNumericUpDown.DecimalPlaces = 1;
			this.scaleNumericUpDown.Increment = new System.Decimal(new int[] {
																				 1,
																				 0,
																				 0,
																				 65536});
			this.scaleNumericUpDown.Location = new System.Drawing.Point(258, 72);
			this.scaleNumericUpDown.Minimum = new System.Decimal(new int[] {
																			   1,
																			   0,
																			   0,
																			   65536});
			this.scaleNumericUpDown.Name = "scaleNumericUpDown";
			this.scaleNumericUpDown.Size = new System.Drawing.Size(50, 20);
			this.scaleNumericUpDown.TabIndex = 9;
			this.scaleNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.scaleNumericUpDown.Value = new System.Decimal(new int[] {
																			 10,
																			 0,
																			 0,
																			 65536});
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 120);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(75, 16);
			this.label1.TabIndex = 10;
			this.label1.Text = "JPEG  Quality";
			// 
			// ExportAsImageJPEGControl
			// 
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.heightTextBox);
			this.Controls.Add(this.resolutionTextBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.sizeRadioButton);
			this.Controls.Add(this.resolutionRadioButton);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.widthTextBox);
			this.Controls.Add(this.scaleNumericUpDown);
			this.Controls.Add(this.compressionWidget);
			this.Name = "ExportAsImageJPEGControl";
			this.Size = new System.Drawing.Size(328, 192);
			((System.ComponentModel.ISupportInitialize)(this.scaleNumericUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both radio buttons use this handler. Size mode enables only width and height, and
		/// resolution mode enables only resolution and scale.
		/// </summary>
		private void sizeRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// Both radio buttons raise this handler, but it reads only sizeRadioButton. The
			// buttons are exclusive, so that one state is enough to decide both groups.
			this.widthTextBox.Enabled = sizeRadioButton.Checked;
			this.heightTextBox.Enabled = sizeRadioButton.Checked;
			this.resolutionTextBox.Enabled = !sizeRadioButton.Checked;
			this.scaleNumericUpDown.Enabled = !sizeRadioButton.Checked;
		}
	}
}
