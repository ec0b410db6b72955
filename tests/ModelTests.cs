/*
 * Builds instruments in code, renders them one pixel per model unit, and checks pixels, geometry,
 * mouse handling, bound expressions, the XML round trip and raster export. NewInstrument adds an
 * "Ink" style and calls Recalculate once all elements are in place, so values read straight after
 * building come from that call. Later changes, such as setting a slider's Value or the
 * instrument's Enabled, are expected to update bound properties without another Recalculate.
 * AssertPixel compares colours exactly where a fill is solid, and AnyPixel searches a square with
 * a loose test where anti-aliasing or font metrics blur exact positions.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Model.Drawing;
using JalveVex.Instrumentation.Styles;
using Xunit;
using ModelRectangle = JalveVex.Instrumentation.Model.Rectangle;
using ModelSlider = JalveVex.Instrumentation.Model.Slider;

namespace JalveVex.Tests
{
	/// <summary>
	/// The instrument model built by code as a program builds it: trajectories, scales and sliders, the shapes,
	/// expressions, the XML format and raster export.
	/// </summary>
	public class ModelTests
	{
		/// <summary>
		/// An instrument of the given size holding the elements, with an "Ink" style: black 6 unit stroke, blue fill, 20 pt Arial.
		/// </summary>
		static Instrument NewInstrument(double width, double height, params Element[] elements)
		{
			Instrument instrument = new Instrument();
			instrument.Size = new Vector(width, height);
			instrument.Styles.Add(new Style("Ink", new SimpleStroke(LineStyle.Solid, Color.Black, 6), new SolidFill(Color.Blue)));
			// Styles[1] is the style just added, so the collection already holds one style at
			// index 0; with Gradient added as well, the round-trip test expects three.
			instrument.Styles[1].Font = new FontDescriptor("Arial", 20);
			foreach (Element element in elements)
				instrument.Elements.Add(element);
			// Called after all elements are added, so bindings such as Instrument.Size are
			// evaluated against the finished tree.
			instrument.Recalculate();
			return instrument;
		}

		/// <summary>
		/// Renders the instrument one pixel per model unit.
		/// </summary>
		static Bitmap Render(Instrument instrument)
		{
			// The bitmap has as many pixels as the instrument has units, so pixel coordinates in
			// the tests equal model coordinates; a fractional size is truncated.
			return (Bitmap)instrument.CreateImage((int)instrument.Size.Width, (int)instrument.Size.Height);
		}

		static void AssertPixel(Bitmap image, int x, int y, Color expected)
		{
			Color actual = image.GetPixel(x, y);
			// Comparing ToArgb values ignores how a Color was made: Color.Equals also compares the
			// name state, so Color.Black would not equal a black pixel read back from the bitmap.
			Assert.True(actual.ToArgb() == expected.ToArgb(), $"pixel ({x}, {y}) is {actual}, expected {expected}");
		}

		/// <summary>
		/// Tells whether some pixel of the square of the given half size around the point passes the test.
		/// </summary>
		static bool AnyPixel(Bitmap image, int x, int y, int half, Func<Color, bool> test)
		{
			// Scans a square of 2·half+1 pixels on each side: half 25 around (300, 100) covers x
			// 275 to 325 and y 75 to 125. GetPixel throws for points outside the bitmap.
			for (int i = x - half; i <= x + half; i++)
				for (int j = y - half; j <= y + half; j++)
					if (test(image.GetPixel(i, j)))
						return true;
			return false;
		}

		static bool IsRed(Color c)
		{
			// The thresholds are loose enough to accept anti-aliased or JPEG-compressed reds.
			return c.R > 150 && c.G < 100 && c.B < 100;
		}

		static MouseArguments At(Vector point)
		{
			return new MouseArguments(System.Windows.Forms.MouseButtons.Left, false, point.X, point.Y);
		}

		static void AssertNear(Vector expected, Vector actual)
		{
			// A tolerance of 0.01 units absorbs the rounding of square roots and trigonometry.
			Assert.True((expected - actual).Length < 0.01, $"{actual} is not {expected}");
		}

		[Fact]
		public void ScaleOnAGuideDrawsTicksAndLabelsAtTheirDistanceInTheColorizerColours()
		{
			// Four divisions over the 400-unit guide place ticks every 100 units from x 100 to
			// 500; SubDivisions 1 adds no intermediate ticks, as the white pixel at x 250 shows.
			Ticks ticks = new Ticks { Style = "Ink", Distance = 20, Length = 40, Divisions = 4, SubDivisions = 1 };
			// A negative distance puts the labels 50 units above the guide, at y 100; dark text is
			// expected around x 300 but not around x 200.
			NumericLabels labels = new NumericLabels { Style = "Ink", Distance = -50, Divisions = 2, TextRotationMode = TextRotationMode.Screen };
			Scale scale = new Scale();
			scale.Elements.Add(ticks);
			scale.Elements.Add(labels);
			Guide guide = new Guide { StartPoint = new Vector(100, 150), EndPoint = new Vector(500, 150) };
			guide.Elements.Add(scale);
			Instrument instrument = NewInstrument(600, 300, guide);
			// A positive distance lies below a left-to-right guide: the ticks run from y 170 to 210.
			using (Bitmap image = Render(instrument))
			{
				AssertPixel(image, 200, 190, Color.Black);
				AssertPixel(image, 250, 190, Color.White);
				AssertPixel(image, 200, 160, Color.White);
				Assert.True(AnyPixel(image, 300, 100, 25, c => c.GetBrightness() < 0.5f));
				Assert.False(AnyPixel(image, 200, 100, 10, c => c.GetBrightness() < 0.5f));
			}
			// Each section covers the scale up to its fraction. Lime at x 300, which is exactly
			// 0.5, and red at x 400 show that a value on the boundary takes the lower section,
			// even though red was added first.
			SectionsColorizer sections = new SectionsColorizer();
			sections.ColorSections.Add(new ColorSection(Color.Red, 1));
			sections.ColorSections.Add(new ColorSection(Color.Lime, 0.5));
			scale.Colorizer = sections;
			using (Bitmap image = Render(instrument))
			{
				AssertPixel(image, 300, 190, Color.Lime);
				AssertPixel(image, 400, 190, Color.Red);
				// The label at the right end takes the red section, and the one in the middle is
				// not red.
				Assert.True(AnyPixel(image, 500, 100, 25, IsRed));
				Assert.False(AnyPixel(image, 300, 100, 25, IsRed));
			}
			// A single-colour colorizer paints every tick, the first one at x 100 included.
			scale.Colorizer = new SingleColorColorizer { Color = Color.Red };
			using (Bitmap image = Render(instrument))
				AssertPixel(image, 100, 190, Color.Red);
		}

		[Fact]
		public void SliderOnAJointFollowsItsValueAndTheMouse()
		{
			Needle needle = new Needle { Style = "Ink", StartWidth = 20, EndWidth = 20 };
			needle.Expressions.Add(new ExpressionBinding("StartPoint", "r(0)"));
			needle.Expressions.Add(new ExpressionBinding("EndPoint", "r(180)"));
			needle.Expressions.Add(new ExpressionBinding("Style", "if(Pressed, \"Pressed\", \"Ink\")"));
			ModelSlider slider = new ModelSlider { Step = 1 };
			slider.Elements.Add(needle);
			Scale scale = new Scale();
			scale.Elements.Add(slider);
			// The upper half circle, from the left end (0) over the top (50) to the right end (100).
			Joint joint = new Joint { Center = new Vector(300, 300), Radius = 200, StartAngle = 180, TotalAngle = 180 };
			joint.Elements.Add(scale);
			Instrument instrument = NewInstrument(600, 400, joint);
			// Value 25 is a quarter of the 0 to 100 range, so 45 of the 180 degrees past the left
			// end; at radius 200 that is 200·√0.5 up and to the left of the centre.
			AssertNear(new Vector(300 - 200 * Math.Sqrt(0.5), 300 - 200 * Math.Sqrt(0.5)), scale.ValueToPoint(25, 200));
			Assert.Equal(100, scale.PointToValue(new Vector(500, 300)), 6);
			// Setting Value alone moves the needle: at value 50, r(180) comes out at (300, 120),
			// 180 units above the centre.
			slider.Value = 50;
			AssertNear(new Vector(300, 120), needle.EndPoint);
			using (Bitmap image = Render(instrument))
			{
				// The needle is 20 units wide and filled blue, so it covers (300, 200) on its
				// vertical run, while (200, 200) lies beside it.
				AssertPixel(image, 300, 200, Color.Blue);
				AssertPixel(image, 200, 200, Color.White);
			}

			int changes = 0;
			// Four events are expected, for the moves to 75, 100 and 0 and for the release back to
			// 50; the value was already 50 before subscribing.
			slider.ValueChanged += delegate { changes++; };
			// The pick tool presses the element under the pointer; a needle passes the press to its slider.
			IElement pressed = instrument.GetElementAt(new Vector(300, 200));
			Assert.Same(needle, pressed);
			// The press lies straight above the centre, where the value is already 50, so it
			// counts no change; it only sets Pressed, which the Style binding turns into
			// "Pressed".
			pressed.MouseDown(At(new Vector(300, 200)));
			Assert.Equal("Pressed", needle.Style);
			// The pointer is 100 units from the centre at 45 degrees right of the top: its angle
			// gives 75, and its distance does not matter.
			pressed.MouseMove(At(new Vector(300 + 100 * Math.Sqrt(0.5), 300 - 100 * Math.Sqrt(0.5))));
			Assert.Equal(75, slider.Value);
			AssertNear(new Vector(300 + 180 * Math.Sqrt(0.5), 300 - 180 * Math.Sqrt(0.5)), needle.EndPoint);
			// Below the arc the nearer end decides: just under the right end is the maximum, under the left the minimum.
			pressed.MouseMove(At(new Vector(420, 310)));
			Assert.Equal(100, slider.Value);
			pressed.MouseMove(At(new Vector(180, 310)));
			Assert.Equal(0, slider.Value);
			// Releasing at (300, 100), straight above the centre, sets the value to 50 and ends
			// the press, so the style returns to Ink.
			pressed.MouseUp(At(new Vector(300, 100)));
			Assert.Equal(50, slider.Value);
			Assert.Equal("Ink", needle.Style);
			// After the release, moving the pointer no longer drives the slider.
			pressed.MouseMove(At(new Vector(420, 310)));
			Assert.Equal(50, slider.Value);
			Assert.Equal(4, changes);
		}

		[Fact]
		public void SlidingScaleOnAGuideMovesItsTicksAndFollowsTheDrag()
		{
			// Ten divisions over the 400-unit guide; the checks below show 4 units per value.
			Ticks ticks = new Ticks { Style = "Ink", Divisions = 10, SubDivisions = 1 };
			SlidingScale sliding = new SlidingScale();
			sliding.Elements.Add(ticks);
			Guide guide = new Guide { StartPoint = new Vector(100, 100), EndPoint = new Vector(500, 100) };
			guide.Elements.Add(sliding);
			Instrument instrument = NewInstrument(600, 200, guide);
			// Before any Value is set, the ticks' box starts at the guide's start point.
			Assert.Equal(100, ticks.GetBoundedBox().Left, 6);
			// The scale slides so that its value sits at the start of the guide.
			sliding.Value = 25;
			// Value 25 shifts the drawing 25·4 = 100 units to the left, so its left edge moves
			// from x 100 to 0.
			Assert.Equal(0, ticks.GetBoundedBox().Left, 6);
			AssertNear(new Vector(100, 100), sliding.ValueToPoint(25, 0));
			// x 200 lies 100 units, so 25 values, beyond the start, where 25 sits: 25 + 25 = 50.
			Assert.Equal(50, sliding.PointToValue(new Vector(200, 100)), 6);

			// The point just below the guide lies on the ticks, and the hit goes to them rather
			// than to the scale.
			IElement pressed = instrument.GetElementAt(new Vector(300, 110));
			Assert.Same(ticks, pressed);
			pressed.MouseDown(At(new Vector(300, 110)));
			Assert.True(sliding.Pressed);
			// Dragging the scale 40 units (a tenth) to the left brings the next tenth under the start.
			pressed.MouseMove(At(new Vector(260, 110)));
			Assert.Equal(35, sliding.Value, 6);
			// The release point is not applied; the value stays where the drag left it, and the
			// dragged state is cleared.
			pressed.MouseUp(At(new Vector(100, 110)));
			Assert.Equal(35, sliding.Value, 6);
			Assert.False(sliding.Dragged);
		}

		[Fact]
		public void ShapesPaintAtTheirPlacesWithTheStrokeFillAndFontOfTheirStyle()
		{
			// The shapes take the Ink style's 6-unit black outline and blue fill; the rectangle
			// overrides only its fill with red, and the two frames have a lime fill and no style.
			Instrument instrument = NewInstrument(600, 400,
				new Circle { Style = "Ink", Center = new Vector(50, 50), Radius = 40 },
				new ModelRectangle { Style = "Ink", Fill = new SolidFill(Color.Red), Center = new Vector(150, 50), Size = new Vector(80, 60) },
				new RoundedRectangle { Style = "Ink", Center = new Vector(250, 50), Size = new Vector(80, 80), Radius = 30 },
				new Polygon { Style = "Ink", Center = new Vector(350, 50), Radius = 40, Sides = 4 },
				new Star { Style = "Ink", Center = new Vector(450, 50), Radius = 45, InternalRadius = 15, Sides = 5 },
				new Arc { Style = "Ink", Center = new Vector(550, 50), Size = new Vector(80, 80), StartAngle = 0, SweepAngle = 90 },
				new RingSector { Style = "Ink", Center = new Vector(50, 150), Size = new Vector(80, 80), StartAngle = 0, SweepAngle = 90 },
				new Spring { Style = "Ink", StartPoint = new Vector(120, 150), EndPoint = new Vector(280, 150), Amplitude = 20, CoilsCount = 4 },
				new CircularNotches { Style = "Ink", Center = new Vector(350, 150), Radius = 40, Count = 4, NotchesStyle = NotchesStyle.Flat },
				new Needle { Style = "Ink", StartPoint = new Vector(420, 150), EndPoint = new Vector(560, 150), StartWidth = 20, EndWidth = 0 },
				new Label { Style = "Ink", Center = new Vector(100, 300), Size = new Vector(190, 120), Text = "WM" },
				new Frame { Fill = new SolidFill(Color.Lime), Center = new Vector(300, 300), Size = new Vector(160, 80), BevelStyle = BevelStyle.Single },
				new Frame { Fill = new SolidFill(Color.Lime), Center = new Vector(500, 300), Size = new Vector(160, 80), BevelStyle = BevelStyle.Single,
					Bevel = new StandardBevel { Style = BevelStyle.None } });
			using (Bitmap image = Render(instrument))
			{
				AssertPixel(image, 50, 50, Color.Blue);
				// (50, 12) is 38 units above the centre, within 3 units of the 40-unit radius, so
				// it falls on the 6-unit outline.
				AssertPixel(image, 50, 12, Color.Black);
				AssertPixel(image, 150, 50, Color.Red);
				AssertPixel(image, 250, 50, Color.Blue);
				// The square's corner is (210, 10); a 30-unit radius rounds it off, so (214, 14)
				// stays white.
				AssertPixel(image, 214, 14, Color.White);
				AssertPixel(image, 350, 50, Color.Blue);
				// (322, 22), offset (−28, −28) from the centre, is expected to lie outside the
				// four-sided polygon of radius 40.
				AssertPixel(image, 322, 22, Color.White);
				AssertPixel(image, 450, 50, Color.Blue);
				// (450, 25) is 25 units above the centre, beyond the inner radius of 15 but still
				// filled, so one point of the star faces straight up; (468, 26) lies between two
				// points.
				AssertPixel(image, 450, 25, Color.Blue);
				AssertPixel(image, 468, 26, Color.White);
				// The arc and the ring sector sweep from 0 (right) to 90 degrees (down).
				AssertPixel(image, 578, 78, Color.Black);
				// (522, 22) lies in the opposite quarter, which the arc does not sweep.
				AssertPixel(image, 522, 22, Color.White);
				// (71, 171) is about 30 units from the ring sector's centre, inside its 40-unit
				// radius and in the swept quarter; (57, 157), about 10 units out, is white, so the
				// ring is hollow; (29, 129) lies in the unswept quarter.
				AssertPixel(image, 71, 171, Color.Blue);
				AssertPixel(image, 57, 157, Color.White);
				AssertPixel(image, 29, 129, Color.White);
				// The first coil of the spring peaks 20 units above its line; a flat notch runs down from the top.
				AssertPixel(image, 140, 131, Color.Black);
				AssertPixel(image, 140, 150, Color.White);
				AssertPixel(image, 350, 120, Color.Black);
				AssertPixel(image, 350, 150, Color.White);
				// The needle tapers from 20 units wide at x 420 to 0 at x 560; at x 440 it is
				// about 17 wide, so it covers y 150 but not y 165, 15 units off its axis.
				AssertPixel(image, 440, 150, Color.Blue);
				AssertPixel(image, 440, 165, Color.White);
				// The rendered text depends on the font, so only some strongly blue pixel is
				// required in the label's area.
				Assert.True(AnyPixel(image, 100, 300, 40, c => c.B > 200 && c.R < 80));
				// A single bevel edges the frame in black, unless its own bevel says otherwise.
				AssertPixel(image, 300, 300, Color.Lime);
				// The frame's left edge is at 300 − 80 = 220; the second frame's own bevel style
				// None leaves the same spot at x 421 lime.
				AssertPixel(image, 221, 300, Color.Black);
				AssertPixel(image, 421, 300, Color.Lime);
			}
		}

		[Fact]
		public void HitTestsAndBoundedBoxesFollowTheRotation()
		{
			ModelRectangle bar = new ModelRectangle { Style = "Ink", Center = new Vector(300, 200), Size = new Vector(200, 20), Angle = 45 };
			Circle circle = new Circle { Style = "Ink", Center = new Vector(300, 200), Radius = 5 };
			Instrument instrument = NewInstrument(600, 400, bar, circle);
			// Half the bar's length times cos 45° plus half its width times sin 45°: 70.71 + 7.07
			// ≈ 77.78, how far the turned corners reach from the centre on each axis.
			double reach = 100 * Math.Sqrt(0.5) + 10 * Math.Sqrt(0.5);
			VectorRectangle box = bar.GetBoundedBox();
			AssertNear(new Vector(300 - reach, 200 - reach), box.Location);
			AssertNear(new Vector(2 * reach, 2 * reach), box.Size);
			// Turned clockwise on screen: the bar runs from upper left to lower right, where it is painted too.
			Vector onBar = new Vector(356, 256), offBar = new Vector(244, 256);
			// (356, 256) lies on the diagonal the bar follows and (244, 256) on the other one;
			// (390, 200) is inside the unturned bar's extent but off the turned bar.
			Assert.True(bar.GetHitTest(onBar));
			Assert.False(bar.GetHitTest(offBar));
			Assert.False(bar.GetHitTest(new Vector(390, 200)));
			Assert.Same(bar, instrument.GetElementAt(onBar));
			// A point on no element gives the instrument itself, not null.
			Assert.Same(instrument, instrument.GetElementAt(offBar));
			// At the shared centre the hit goes to the circle, the element added after the bar.
			Assert.Same(circle, instrument.GetElementAt(new Vector(300, 200)));
			using (Bitmap image = Render(instrument))
			{
				AssertPixel(image, 356, 256, Color.Blue);
				AssertPixel(image, 244, 256, Color.White);
			}
		}

		[Fact]
		public void RecalculateEvaluatesTheBoundExpressions()
		{
			Frame frame = new Frame();
			frame.Expressions.Add(new ExpressionBinding("Size", "Instrument.Size"));
			frame.Expressions.Add(new ExpressionBinding("Center", "Instrument.Size / 2"));
			Needle needle = new Needle();
			needle.Expressions.Add(new ExpressionBinding("StartPoint", "Center"));
			needle.Expressions.Add(new ExpressionBinding("EndPoint", "r(Minimum, 5px)"));
			needle.Expressions.Add(new ExpressionBinding("StartWidth", "(Maximum + 4 * 2) / 8 - 5px"));
			needle.Expressions.Add(new ExpressionBinding("EndWidth", "12.35cm"));
			Label label = new Label();
			label.Expressions.Add(new ExpressionBinding("Text", "format(Value, \"##0\")"));
			label.Expressions.Add(new ExpressionBinding("Center", "r(-20px)"));
			label.Expressions.Add(new ExpressionBinding("Angle", "a()"));
			label.Expressions.Add(new ExpressionBinding("Style", "if(Pressed, \"Pressed\", if(Instrument.Enabled, \"On\", \"Off\"))"));
			ModelSlider slider = new ModelSlider();
			slider.Elements.Add(needle);
			slider.Elements.Add(label);
			Scale scale = new Scale { Minimum = -200, Maximum = 200 };
			scale.Elements.Add(slider);
			Guide guide = new Guide { StartPoint = new Vector(100, 200), EndPoint = new Vector(500, 200) };
			guide.Elements.Add(scale);
			// Value is set before NewInstrument, whose Recalculate then evaluates every binding in
			// one pass.
			slider.Value = 50.4;
			Instrument instrument = NewInstrument(600, 400, frame, guide);

			Assert.Equal(new Vector(600, 400), frame.Size);
			Assert.Equal(new Vector(300, 200), frame.Center);
			// The guide maps −200..200 onto x 100..500, one unit per value, so 50.4 lies at x
			// 350.4.
			AssertNear(new Vector(350.4, 200), needle.StartPoint);
			// r(Minimum, 5px) is the point of value −200, at x 100. One pixel is 300/96 = 3.125
			// units (300 units per inch, 96 px per inch), so 5px places the point 15.625 units
			// below the guide.
			AssertNear(new Vector(100, 215.625), needle.EndPoint);
			// (200 + 8) / 8 − 15.625 = 26 − 15.625 = 10.375: units such as px and cm are converted
			// to model units before the arithmetic.
			Assert.Equal(10.375, needle.StartWidth, 6);
			Assert.Equal(12.35 * 300 / 2.54, needle.EndWidth, 6);
			// The pattern "##0" rounds 50.4 to "50".
			Assert.Equal("50", label.Text);
			// r(-20px) is 62.5 units above the guide, so 200 − 62.5 = 137.5, at the value's x.
			AssertNear(new Vector(350.4, 137.5), label.Center);
			Assert.Equal(-90, label.Angle);
			Assert.Equal("On", label.Style);
			// Changing Enabled re-evaluates the Style binding without a Recalculate call.
			instrument.Enabled = false;
			Assert.Equal("Off", label.Style);
			// Value 150 lies at x 100 + 350 = 450.
			slider.Value = 150;
			Assert.Equal("150", label.Text);
			AssertNear(new Vector(450, 200), needle.StartPoint);
			// Text that does not parse leaves the bound property as it was.
			label.Expressions.Add(new ExpressionBinding("Text", "format(Value,"));
			needle.Expressions.Add(new ExpressionBinding("EndWidth", "2 3"));
			// Text stays "150" rather than becoming "100", so the unparsable binding now governs
			// Text, while StartPoint still follows the value.
			slider.Value = 100;
			AssertNear(new Vector(400, 200), needle.StartPoint);
			Assert.Equal("150", label.Text);
			Assert.Equal(12.35 * 300 / 2.54, needle.EndWidth, 6);
		}

		/// <summary>
		/// A frame, a gradient style, and a guide holding a colorized scale with ticks and a slider whose needle is bound.
		/// </summary>
		static Instrument BuildSample()
		{
			// The frame uses the Gradient style, which is added only after NewInstrument has run
			// Recalculate.
			Frame frame = new Frame { Style = "Gradient", BevelStyle = BevelStyle.Flat, Bevel = new StandardBevel { Style = BevelStyle.Lowered } };
			frame.Expressions.Add(new ExpressionBinding("Size", "Instrument.Size"));
			frame.Expressions.Add(new ExpressionBinding("Center", "Instrument.Size / 2"));
			Needle needle = new Needle { Style = "Ink", StartWidth = 0, EndWidth = 30 };
			((System.Collections.IList)needle.NeedlePoints).Add(new NeedlePoint { Portion = 0.7, Width = 40 });
			needle.Expressions.Add(new ExpressionBinding("StartPoint", "r(0)"));
			needle.Expressions.Add(new ExpressionBinding("EndPoint", "r(-60)"));
			// With UseLimits and MinLimit −40, the value −30 lies within the limits; the round
			// trip checks that it survives whatever order the attributes are read in.
			ModelSlider slider = new ModelSlider { Name = "Slider1", Step = 1, UseLimits = true, MinLimit = -40, Value = -30 };
			slider.Elements.Add(needle);
			SectionsColorizer colorizer = new SectionsColorizer();
			// Blue up to 0.5 and red up to 1; GetColor(0.25) and GetColor(0.75) read them back
			// after the round trip.
			colorizer.ColorSections.Add(new ColorSection(Color.Blue, 0.5));
			colorizer.ColorSections.Add(new ColorSection(Color.Red, 1));
			Scale scale = new Scale { Colorizer = colorizer, Minimum = -50 };
			scale.Elements.Add(new Ticks { Style = "Ink", Distance = 10, SubTicksPosition = SubTicksPosition.Far });
			scale.Elements.Add(slider);
			Guide guide = new Guide { StartPoint = new Vector(50, 150), EndPoint = new Vector(550, 150) };
			guide.Elements.Add(scale);
			// The text contains double quotes, which the writer has to escape.
			Label label = new Label { Text = "a \"b\"", Fill = new SolidFill(Color.Maroon), Font = new FontDescriptor("Arial", 12), Center = new Vector(300, 50), Size = new Vector(300, 60) };
			// A radius of 10 on an 80-unit size is checked again after reading.
			RoundedRectangle knob = new RoundedRectangle { Style = "Ink", Center = new Vector(550, 250), Size = new Vector(80, 80), Radius = 10 };
			Instrument instrument = NewInstrument(600, 300, frame, guide, label, knob);
			instrument.Styles.Add(new Style("Gradient", null, new LinearGradientFill { StartColor = Color.DarkGray, EndColor = Color.Gainsboro, Angle = 90 }));
			instrument.SnapToGrid = false;
			instrument.MeasureUnit = Unit.Centimeter;
			return instrument;
		}

		[Fact]
		public void WriteAndReadRoundTripTheXmlFormat()
		{
			Instrument original = BuildSample();
			string file = Path.GetTempFileName();
			try
			{
				// The same instrument is written to a file and to a stream; the byte comparison
				// below requires both writes to give identical output.
				original.Write(file);
				Instrument fromFile = Instrument.Read(file);
				MemoryStream stream = new MemoryStream();
				original.Write(stream);
				// The stream has to be rewound, or Read would start at its end.
				stream.Position = 0;
				Instrument read = Instrument.Read(stream);

				Assert.Equal(File.ReadAllBytes(file), stream.ToArray());
				Assert.Equal(new Vector(600, 300), fromFile.Size);
				Assert.False(read.SnapToGrid);
				// Assert.Same: the unit read back is expected to be the shared Centimeter
				// instance.
				Assert.Same(Unit.Centimeter, read.MeasureUnit);
				// The style already present in every new instrument, plus Ink and Gradient.
				Assert.Equal(3, read.Styles.Count);
				Assert.Equal(Color.Gainsboro, ((LinearGradientFill)read.GetStyle("Gradient").Fill).EndColor);
				Assert.Equal(20, read.GetStyle("Ink").Font.Size);
				Frame frame = (Frame)read.Elements[0];
				Assert.Equal(BevelStyle.Lowered, ((StandardBevel)frame.Bevel).Style);
				Assert.Equal("Instrument.Size / 2", frame.Expressions["Center"].Expression);
				Scale scale = (Scale)((Guide)read.Elements[1]).Elements[0];
				Assert.Equal(-50, scale.Minimum);
				Assert.Equal(Color.Blue, scale.Colorizer.GetColor(0.25));
				Assert.Equal(Color.Red, scale.Colorizer.GetColor(0.75));
				ModelSlider slider = (ModelSlider)read.GetByName("Slider1");
				// A value checked against its limits, and a radius against the size, come back whatever the attribute order.
				Assert.Equal(-30, slider.Value);
				Needle needle = (Needle)slider.Elements[0];
				// Reading restores parent links as well as children.
				Assert.Same(slider, needle.Parent);
				Assert.Equal(40, needle.NeedlePoints[0].Width);
				Assert.Equal("a \"b\"", ((Label)read.Elements[2]).Text);
				Assert.Equal(10, ((RoundedRectangle)read.Elements[3]).Radius);
				MemoryStream again = new MemoryStream();
				// Writing what was read gives the same bytes, so a second pass loses or reorders
				// nothing.
				read.Write(again);
				Assert.Equal(stream.ToArray(), again.ToArray());
				// Stepping by 2 in both directions compares a quarter of the pixels.
				using (Bitmap expected = Render(original))
				using (Bitmap actual = Render(read))
					for (int x = 0; x < expected.Width; x += 2)
						for (int y = 0; y < expected.Height; y += 2)
							Assert.Equal(expected.GetPixel(x, y), actual.GetPixel(x, y));

				// A stroke, fill or font is written only where the element has its own, not where its style lends it.
				XmlDocument document = new XmlDocument();
				document.Load(file);
				// Elements are written as Item nodes whose type attribute holds the full type
				// name.
				XmlElement needleItem = (XmlElement)document.SelectSingleNode("//Item[@type='JalveVex.Instrumentation.Model.Needle']");
				Assert.Null(needleItem.SelectSingleNode("Stroke | Fill"));
				XmlElement labelItem = (XmlElement)document.SelectSingleNode("//Item[@type='JalveVex.Instrumentation.Model.Label']");
				Assert.NotNull(labelItem.SelectSingleNode("Fill"));
				Assert.NotNull(labelItem.SelectSingleNode("Font"));
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void RasterExportGivesImagesOfTheAskedFormatAndSize()
		{
			// Red on the left half, white on the right; 600 units are 192 pixels at 96 dpi.
			Instrument instrument = NewInstrument(600, 300,
				new ModelRectangle { Fill = new SolidFill(Color.Red), Center = new Vector(150, 150), Size = new Vector(300, 300) });
			// One case a distinct path: the overloads that only forward to another are left out, and a single
			// one writes a file (the file overloads only open it and forward to those taking a stream).
			Assert.Equal(new Size(120, 60), instrument.CreateImage(60, 30, 2).Size);
			// 600 units are 2 inches, so at 150 dpi they make 300 pixels, times the scale 2 gives
			// 600; the call above gives 60 × 2 = 120.
			Assert.Equal(new Size(600, 300), instrument.CreateImage(150f, 2).Size);

			string file = Path.GetTempFileName();
			// Expected widths: an explicit width times the scale (60·2 = 120), or the instrument's
			// 2 inches at the dpi times the scale (48 dpi gives 96, scale 2 gives 192); with
			// neither a size nor a dpi the width is 192, the 96 dpi size.
			var cases = new (Action<Stream> save, ImageFormat format, int width)[]
			{
				(s => instrument.SaveAsImage(s, 60, 30, 2f, 90), ImageFormat.Jpeg, 120),
				(s => instrument.SaveAsImage(s, 48f, 2f, 90), ImageFormat.Jpeg, 192),
				(s => instrument.SaveAsImage(s, 60, 30, PictureFormat.Png), ImageFormat.Png, 60),
				(s => { instrument.SaveAsImage(file, 60, 30, 2f, PictureFormat.Gif); using (Stream saved = File.OpenRead(file)) saved.CopyTo(s); }, ImageFormat.Gif, 120),
				(s => instrument.SaveAsImage(s, PictureFormat.Bmp), ImageFormat.Bmp, 192),
				(s => instrument.SaveAsImage(s, 48f, PictureFormat.Jpeg), ImageFormat.Jpeg, 96),
				(s => instrument.SaveAsImage(s, 48f, 2f, PictureFormat.Png), ImageFormat.Png, 192),
			};
			try
			{
				foreach (var c in cases)
				{
					MemoryStream stream = new MemoryStream();
					c.save(stream);
					// The bytes are copied into a stream that the Bitmap owns, because GDI+ needs
					// its source stream open for the Bitmap's whole lifetime.
					using (Bitmap image = new Bitmap(new MemoryStream(stream.ToArray())))
					{
						Assert.Equal(c.format.Guid, image.RawFormat.Guid);
						// Every case keeps the 2:1 aspect ratio of the 600 × 300 instrument.
						Assert.Equal(new Size(c.width, c.width / 2), image.Size);
						// (w/4, w/4) lies in the red left half and (3w/4, w/4) in the white right
						// half.
						Assert.True(IsRed(image.GetPixel(c.width / 4, c.width / 4)), $"{c.format} {c.width}");
						Assert.True(image.GetPixel(c.width * 3 / 4, c.width / 4).GetBrightness() > 0.9f);
					}
				}
			}
			finally
			{
				File.Delete(file);
			}
			MemoryStream low = new MemoryStream(), high = new MemoryStream();
			// Only the last argument differs, 5 against 100, and the output for 5 is expected to
			// be smaller.
			instrument.SaveAsImage(low, 600, 300, 5);
			instrument.SaveAsImage(high, 600, 300, 100);
			Assert.True(low.Length < high.Length);
			// A PictureFormat value outside the defined ones is expected to throw
			// NotImplementedException.
			Assert.Throws<NotImplementedException>(() => instrument.SaveAsImage(new MemoryStream(), 60, 30, (PictureFormat)99));
		}
	}
}
