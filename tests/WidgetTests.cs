/*
 * Tests the IndicatorWidget and Widget controls by building them, or internal library forms and
 * controls that contain them, through reflection. The tests then drive them with synthesized
 * mouse, key and click events and check values, hit tests and painted pixels. Most tests start
 * from JpegWidget, which reuses the instrumentation stream of the compression widget inside an
 * internal JPEG export control and binds to its slider "Slider1". Raise, Mouse, Field and Create
 * reach protected handlers, private fields and internal types through the Any flags, while Paint,
 * CountPixels and Magenta check what was drawn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using JalveVex.Framework.Drawing;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Model.Drawing;
using JalveVex.Instrumentation.Windows.Forms;
using Moq;
using Xunit;
using Widget = JalveVex.Instrumentation.Windows.Forms.Widget;
using ModelLabel = JalveVex.Instrumentation.Model.Label;
using ModelSlider = JalveVex.Instrumentation.Model.Slider;

namespace JalveVex.Tests
{
	/// <summary>
	/// Widget and IndicatorWidget showing and driving instruments: the two instruments embedded in the
	/// first commit.
	/// </summary>
	public class WidgetTests
	{
		/// <summary>
		/// Any covers instance members of every visibility, so protected handlers and private
		/// fields are found; static members are not.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// Raises a protected Control handler (OnMouseDown, OnMouseMove, OnMouseUp, OnKeyDown).
		/// </summary>
		static void Raise(Control control, string handler, EventArgs args)
		{
			// GetMethod throws AmbiguousMatchException if the handler name is overloaded on the
			// type, and Invoke fails on null if the name is not found.
			control.GetType().GetMethod(handler, Any).Invoke(control, new object[] { args });
		}

		static void Mouse(Control control, string handler, int x, int y)
		{
			// A single left click with no wheel delta, at x and y in control pixels.
			Raise(control, handler, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		static object Field(object owner, string name)
		{
			// GetField on the runtime type does not return private fields declared on a base
			// class, so each named field must be declared on the object's own class.
			return owner.GetType().GetField(name, Any).GetValue(owner);
		}

		/// <summary>
		/// An instance of an internal class of the library.
		/// </summary>
		static object Create(string type, params object[] args)
		{
			// GetType with throwOnError true fails at once on a misspelt type name, and the
			// constructor is picked among public and non-public ones by matching the argument
			// types.
			return Activator.CreateInstance(typeof(Widget).Assembly.GetType(type, true), Any, null, args, null);
		}

		static object JpegControl()
		{
			return Create("JalveVex.Instrumentation.Windows.Forms.Design.ExportAsImageJPEGControl", new Vector(725, 187.5));
		}

		static IndicatorWidget JpegWidget()
		{
			IndicatorWidget widget = new IndicatorWidget();
			widget.Size = new Size(232, 60);
			// The widget takes the stream from the export control's private compressionWidget, so
			// it loads the same instrument, and CreateControl creates its handle without placing
			// it on a form.
			widget.InstrumentationStream = ((Widget)Field(JpegControl(), "compressionWidget")).InstrumentationStream;
			widget.SliderName = "Slider1";
			widget.CreateControl();
			return widget;
		}

		static Bitmap Paint(Control control)
		{
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			// Renders the whole client area through the control's paint path, so the tests can
			// read real pixels.
			control.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, control.Width, control.Height));
			return bitmap;
		}

		static int CountPixels(Bitmap bitmap, Predicate<Color> match)
		{
			int count = 0;
			for (int x = 0; x < bitmap.Width; x++)
				for (int y = 0; y < bitmap.Height; y++)
					if (match(bitmap.GetPixel(x, y)))
						count++;
			return count;
		}

		static bool Magenta(Color c)
		{
			// Red and blue must both exceed green by more than 60: (255, 0, 255) passes, while
			// gray (128, 128, 128) and pure red (255, 0, 0) fail.
			return c.R - c.G > 60 && c.B - c.G > 60;
		}

		[Fact]
		public void InstrumentationStreamShowsTheInstrumentAtTheControlSizeUnderTheTrialMark()
		{
			IndicatorWidget widget = JpegWidget();
			// Converting the pixel size keeps the comparison in the instrument's own units,
			// whatever the conversion factor is.
			Vector size = new Vector(232, 60).ConvertUnits(Unit.Pixel, Unit.InternalUnit);
			Assert.Equal(size, widget.Instrument.Size);
			// The frame binds its size to Instrument.Size.
			Assert.Equal(size, ((Frame)widget.Instrument.GetByName("Frame1")).Size);
			// A second resize shows that the instrument keeps following the control size, not only
			// its first size.
			widget.Size = new Size(300, 80);
			Assert.Equal(new Vector(300, 80).ConvertUnits(Unit.Pixel, Unit.InternalUnit), widget.Instrument.Size);
			using (Bitmap bitmap = Paint(widget))
			{
				// The exact ARGB match ignores blended edge pixels, and the magenta count stands
				// for the mark the test name refers to.
				Assert.True(CountPixels(bitmap, c => c.ToArgb() == Color.DeepSkyBlue.ToArgb()) > 100);
				Assert.True(CountPixels(bitmap, Magenta) > 50);
			}
			// No key is accepted, at design time either.
			Mock<ISite> site = new Mock<ISite>();
			// With DesignMode true the widget runs as if it were in a designer, yet the key is
			// still rejected.
			site.Setup(s => s.DesignMode).Returns(true);
			widget.Site = site.Object;
			widget.StringRegKey = "ABCD-1234";
			Assert.Equal("", widget.StringRegKey);
			Assert.Null(widget.license);
		}

		[Fact]
		public void SliderNameBindsValueMinimumAndMaximum()
		{
			IndicatorWidget widget = JpegWidget();
			SliderBase slider = widget.MainSlider;
			Assert.Same(widget.Instrument.GetByName("Slider1"), slider);
			int changes = 0;
			widget.ValueChanged += delegate { changes++; };
			Assert.Equal(75, widget.Value);
			widget.Maximum = 200;
			// Value 75 stays inside 50..200, so the range changes raise no ValueChanged; only the
			// two value sets below count.
			widget.Minimum = 50;
			Assert.Equal(200, slider.Scale.Maximum);
			Assert.Equal(50, widget.Minimum);
			widget.Value = 120;
			Assert.Equal(120, slider.Value);
			slider.Value = 130;
			Assert.Equal(130, widget.Value);
			Assert.Equal(2, changes);
			// A name that is not a slider unbinds: the old slider no longer reports, Value reads 0.
			widget.SliderName = "Frame1";
			Assert.Null(widget.MainSlider);
			slider.Value = 140;
			widget.Value = 60;
			Assert.Equal(0, widget.Value);
			Assert.Equal(2, changes);
		}

		[Fact]
		public void MouseDragOnTheSliderMovesTheValue()
		{
			IndicatorWidget widget = JpegWidget();
			int changes = 0;
			widget.ValueChanged += delegate { changes++; };
			// The guide runs from 6 to 220 pixels at y 32; the needle of value 75 stands at x 166.
			Mouse(widget, "OnMouseDown", 166, 28);
			Assert.True(widget.MainSlider.Pressed);
			Mouse(widget, "OnMouseMove", 60, 60);
			Assert.Equal(25, widget.Value);
			// Beyond the guide the value clamps to 100, and the y coordinate does not matter while
			// dragging.
			Mouse(widget, "OnMouseMove", 400, 0);
			Assert.Equal(100, widget.Value);
			// x 113 gives 107 / 214 × 100 = 50, and the release ends the press, so the next move
			// changes nothing.
			Mouse(widget, "OnMouseUp", 113, 32);
			Assert.Equal(50, widget.Value);
			Assert.False(widget.MainSlider.Pressed);
			Mouse(widget, "OnMouseMove", 60, 32);
			Assert.Equal(50, widget.Value);
			Assert.Equal(3, changes);
		}

		[Fact]
		public void ArrowKeysStepTheValueByIncrement()
		{
			IndicatorWidget widget = JpegWidget();
			// The first Up leaves 75, so the default step moves nothing; once Increment is 5, the
			// sequence goes 80, 85, 90, 85, 80.
			Raise(widget, "OnKeyDown", new KeyEventArgs(Keys.Up));
			Assert.Equal(75, widget.Value);
			widget.Increment = 5;
			foreach (Keys key in new Keys[] { Keys.Up, Keys.Right, Keys.Right, Keys.Down, Keys.Left })
				Raise(widget, "OnKeyDown", new KeyEventArgs(key));
			Assert.Equal(80, widget.Value);
			// A disabled widget ignores keys.
			widget.Enabled = false;
			Raise(widget, "OnKeyDown", new KeyEventArgs(Keys.Up));
			Assert.Equal(80, widget.Value);
		}

		[Fact]
		public void GetElementAtFollowsTheZoomAndInvalidationsRepaint()
		{
			IndicatorWidget widget = JpegWidget();
			widget.Size = new Size(464, 120);
			Instrument instrument = widget.Instrument;
			Assert.Same(instrument.GetByName("Needle1"), widget.GetElementAt(166, 28));
			Assert.Same(instrument.GetByName("Level"), widget.GetElementAt(100, 40));
			Assert.Same(instrument.GetByName("Label1"), widget.GetElementAt(150, 50));
			Assert.Same(instrument.GetByName("Frame1"), widget.GetElementAt(116, 0));
			int repaints = 0;
			widget.Invalidated += delegate { repaints++; };
			// Zoom doubles hit-test coordinates: the needle at (166, 28) is then found at (332,
			// 56), and one zoom change causes one repaint.
			widget.ZoomScale = 2;
			Assert.Equal(1, repaints);
			Assert.Same(instrument.GetByName("Needle1"), widget.GetElementAt(332, 56));
			using (Bitmap bitmap = Paint(widget))
				Assert.Equal(Color.DeepSkyBlue.ToArgb(), bitmap.GetPixel(200, 80).ToArgb());
			// Invalidating the instrument reaches the widget's Invalidated event.
			instrument.Invalidate();
			Assert.Equal(2, repaints);
		}

		[Fact]
		public void JpegControlCompressionMovesTheSliderNeedlesAndLabel()
		{
			object control = JpegControl();
			PropertyInfo compression = control.GetType().GetProperty("ImageCompression");
			IndicatorWidget widget = (IndicatorWidget)Field(control, "compressionWidget");
			Instrument instrument = widget.Instrument;
			// ImageCompression is a byte, so the boxed value must be compared as a byte.
			Assert.Equal((byte)75, compression.GetValue(control, null));
			compression.SetValue(control, (byte)30, null);
			SliderBase slider = widget.MainSlider;
			Assert.Equal(30, slider.Value);
			// Both zone needles meet at the slider's point for 30 on the scale, splitting the
			// active and inactive parts.
			Vector at = slider.Scale.ValueToPoint(30, 0);
			Assert.Equal(at, ((Needle)instrument.GetByName("ActiveZone")).EndPoint);
			Assert.Equal(at, ((Needle)instrument.GetByName("InactiveZone")).StartPoint);
			Assert.Equal("30", ((ModelLabel)instrument.GetByName("Label1")).Text);
			using (Bitmap bitmap = Paint(widget))
				Assert.True(CountPixels(bitmap, c => c.ToArgb() == Color.DeepSkyBlue.ToArgb()) > 50);
		}

		[Fact]
		public void ColorizerEditorRebuildsThePreviewAndAddsSeparators()
		{
			Form form = (Form)Create("JalveVex.Instrumentation.Model.Drawing.Design.ColorizerEditorForm");
			Widget widget = (Widget)Field(form, "widget1");
			SectionsColorizer sections = (SectionsColorizer)((Scale)widget.Instrument.GetByName("Scale1")).Colorizer;
			// The two starting sections show as blue-dominant and red-dominant pixel regions.
			Assert.Equal(2, sections.ColorSections.Count);
			using (Bitmap bitmap = Paint(widget))
			{
				Assert.True(CountPixels(bitmap, c => c.B - c.R > 100 && c.B - c.G > 100) > 50);
				Assert.True(CountPixels(bitmap, c => c.R - c.G > 100 && c.R - c.B > 100) > 50);
			}
			PropertyInfo colorizer = form.GetType().GetProperty("Colorizer");
			colorizer.SetValue(form, sections, null);
			Instrument preview = widget.Instrument;
			Scale previewScale = (Scale)Field(form, "scale");
			// Setting Colorizer rebuilds the preview scale inside the widget's instrument.
			Assert.Same(preview, previewScale.Instrument);
			Assert.Equal(2, ((SectionsColorizer)previewScale.Colorizer).ColorSections.Count);
			Raise((Control)Field(form, "singleColorColorizerRadioButton"), "OnClick", EventArgs.Empty);
			Assert.IsType<SingleColorColorizer>(colorizer.GetValue(form, null));
			// Picking a single colour replaces the widget's instrument.
			Assert.NotSame(preview, widget.Instrument);
			Raise((Control)Field(form, "sectionColorizerRadioButton"), "OnClick", EventArgs.Empty);
			Raise((Control)Field(form, "addButton"), "OnClick", EventArgs.Empty);
			// The scale field is read again after the rebuilds, and the new separator is taken as
			// its last element.
			previewScale = (Scale)Field(form, "scale");
			ModelSlider separator = (ModelSlider)previewScale.Elements[previewScale.Elements.Count - 1];
			// The new separator stands at 0, at the start of the guide, its needle below it.
			Assert.Same(separator.Elements[0], widget.GetElementAt(16, 70));
			Assert.Single(((SectionsColorizer)previewScale.Colorizer).ColorSections);
			// After one separator is added there is one colour section, and deletion becomes
			// available.
			Assert.True(((Control)Field(form, "deleteButton")).Enabled);
		}
	}
}
