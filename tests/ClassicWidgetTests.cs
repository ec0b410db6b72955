/*
 * Drives the classic widgets (Dial, Slider, Toggle, DigitalLED) the way a running program does:
 * their protected mouse handlers are called through reflection, or they are rendered off screen,
 * and the tests then check Value, Checked, the change events and pixel counts. Mouse and Protected
 * are the reflection helpers the drag tests share, and LitPixels turns a DigitalLED drawing into a
 * count of pixels in its active colour. The last test writes a private static field of Widget and
 * hooks Application.Idle, so it changes state that every widget in the process shares.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JalveVex.Instrumentation;
using JalveVex.Instrumentation.Design;
using Xunit;
using MathVector = JalveVex.Instrumentation.Mathematics.Vector;

namespace JalveVex.Tests
{
	/// <summary>
	/// The classic widgets driven as a program drives them: mouse events and painting.
	/// </summary>
	public class ClassicWidgetTests
	{
		/// <summary>
		/// Raises a protected Control mouse handler (OnMouseDown, OnMouseMove, OnMouseUp) with the left button.
		/// </summary>
		static void Mouse(Control control, string handler, int x, int y)
		{
			// Looked up on Control, not on the widget's type; MethodInfo.Invoke still dispatches
			// virtually, so the widget's override runs. The arguments mean one click with no wheel
			// delta.
			typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		static MathVector Protected(object widget, string property)
		{
			// Reads a non-public instance property such as StartPoint or EndPoint, so the drag
			// test can aim at the widget's own geometry; an unknown name gives a
			// NullReferenceException.
			return (MathVector)widget.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(widget, null);
		}

		[Fact]
		public void CircularWidgetDragSetsSnappedAndClampedValue()
		{
			CircularControl widget = new Dial();
			widget.CreateControl();
			widget.Step = 20;
			int changes = 0;
			widget.ValueChanged += delegate { changes++; };
			// Straight above the centre is the middle of the 270 degree arc: 50, snapped (halves to even) to 40.
			Mouse(widget, "OnMouseDown", 100, 20);
			// Worked: 50 is 2.5 steps of 20, rounding half to even gives 2 steps, that is 40, and
			// the press alone counts as one change.
			Assert.Equal(40m, widget.Value);
			Assert.Equal(1, changes);
			// A move that snaps to the same value changes nothing.
			Mouse(widget, "OnMouseMove", 99, 20);
			Assert.Equal(1, changes);
			// Dragging into the gap below the arc, next to the lower right end, clamps to that end.
			Mouse(widget, "OnMouseMove", 170, 175);
			// Which end is reached depends on ReverseScale, so the expected value is read from the
			// widget instead of being fixed.
			decimal end = widget.ReverseScale ? widget.Maximum : widget.Minimum;
			Assert.Equal(end, widget.Value);
			Mouse(widget, "OnMouseUp", 170, 175);
			// After OnMouseUp the drag is over, so moving back to the top of the arc leaves the
			// value at the end.
			Mouse(widget, "OnMouseMove", 100, 20);
			Assert.Equal(end, widget.Value);
			// A step that does not divide the range still keeps the end within it.
			widget.Step = 60;
			// Moving the value off the end first means only the press can bring it back there.
			widget.Value = 60;
			Mouse(widget, "OnMouseDown", 170, 175);
			Assert.Equal(end, widget.Value);
		}

		[Fact]
		public void LinearWidgetDragFollowsTheBar()
		{
			foreach (bool reverse in new bool[] { false, true })
			{
				LinearControl widget = new JalveVex.Instrumentation.Slider();
				widget.CreateControl();
				widget.ReverseScale = reverse;
				widget.Step = 25;
				int changes = 0;
				widget.ValueChanged += delegate { changes++; };
				MathVector start = Protected(widget, reverse ? "EndPoint" : "StartPoint");
				MathVector end = Protected(widget, reverse ? "StartPoint" : "EndPoint");
				// 26% of the way rather than 25%, so truncating the coordinates to whole pixels
				// cannot pull the point back below the quarter; the value snaps to the 25 step, or
				// to 75 on a reversed scale.
				MathVector quarter = start + (end - start) * 0.26m;
				Mouse(widget, "OnMouseDown", (int)quarter.X, (int)quarter.Y);
				Assert.Equal(reverse ? 75m : 25m, widget.Value);
				// The point lies a whole bar length beyond the end, so the value clamps to that
				// end's limit, 100, or 0 when reversed.
				Mouse(widget, "OnMouseMove", (int)(end.X + (end.X - start.X)), (int)(end.Y + (end.Y - start.Y)));
				Assert.Equal(reverse ? 0m : 100m, widget.Value);
				// Each pass uses a new widget and counter: one change comes from the press, one
				// from the clamping move.
				Assert.Equal(2, changes);
			}
		}

		/// <summary>
		/// Colours are compared by ToArgb because Color equality also compares names, so a named
		/// colour and the same ARGB value built another way would not match.
		/// </summary>
		static int CountPixels(Bitmap bitmap, Color color)
		{
			int count = 0;
			for (int x = 0; x < bitmap.Width; x++)
				for (int y = 0; y < bitmap.Height; y++)
					if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
						count++;
			return count;
		}

		static int LitPixels(string text)
		{
			// The LED is never shown; DrawToBitmap renders it at its default size, and only pixels
			// exactly in Digits.ActiveColor are counted.
			DigitalLED led = new DigitalLED();
			led.Text = text;
			using (Bitmap bitmap = new Bitmap(led.Width, led.Height))
			{
				led.DrawToBitmap(bitmap, new Rectangle(0, 0, led.Width, led.Height));
				return CountPixels(bitmap, led.Digits.ActiveColor);
			}
		}

		[Fact]
		public void DigitalLedLightsTheSegmentsOfItsText()
		{
			int eight = LitPixels("8");
			int one = LitPixels("1");
			Assert.Equal(0, LitPixels(" "));
			// Without this check, the ratio check below would pass if "1" drew nothing.
			Assert.True(one > 0);
			// 8 lights all seven segments, 1 only the two on the right.
			Assert.True(eight > 3 * one);
		}

		[Fact]
		public void PressOnAHalfSetsChecked()
		{
			SwitchBase widget = new Toggle();
			int changes = 0;
			widget.CheckedChanged += delegate { changes++; };
			// Points in the middle column, a fifth from the top and a fifth from the bottom, well
			// inside each half.
			int x = widget.Width / 2, top = widget.Height / 5, bottom = widget.Height * 4 / 5;
			Mouse(widget, "OnMouseDown", x, top);
			Assert.True(widget.Checked);
			Mouse(widget, "OnMouseDown", x, bottom);
			Assert.False(widget.Checked);
			Assert.Equal(2, changes);
			widget.Reverse = true;
			// Checked is already false, so this press changes nothing and raises no event; only
			// the next press does, which makes three changes in all.
			Mouse(widget, "OnMouseDown", x, top);
			Assert.False(widget.Checked);
			Mouse(widget, "OnMouseDown", x, bottom);
			Assert.True(widget.Checked);
			Assert.Equal(3, changes);
		}

		[Fact]
		public void AnglesWrapIntoOneTurn()
		{
			Dial dial = new Dial();
			dial.StartAngle = -45;
			Assert.Equal(315, dial.StartAngle);
			dial.TotalAngle = -90;
			Assert.Equal(270, dial.TotalAngle);
			dial.TotalAngle = 720;
			// 720 gives a full turn of 360 rather than 0, and 0 gives 1, so in these cases the
			// sweep is not empty.
			Assert.Equal(360, dial.TotalAngle);
			dial.TotalAngle = 0;
			Assert.Equal(1, dial.TotalAngle);
			dial.TotalAngle = 270;
			// With StartAngle 315, an EndAngle of 45 makes the sweep 45 - 315 + 360 = 90 degrees.
			dial.EndAngle = 45;
			Assert.Equal(90, dial.TotalAngle);
		}

		[Fact]
		public void DesignTimeTrialNoticeShowsOnceEvenWhenPaintedWhileOpen()
		{
			// Sets the private static flag back to false so that the notice shows in this test
			// whatever ran before.
			typeof(Widget).GetField("validated", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
			DesignSurface surface = new DesignSurface(typeof(UserControl));
			// A component created by the designer host is sited, so the dial runs as it does at
			// design time.
			Dial dial = (Dial)((IDesignerHost)surface.GetService(typeof(IDesignerHost))).CreateComponent(typeof(Dial));
			MethodInfo paint = typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic);
			List<Form> notices = new List<Form>();
			using (Bitmap bitmap = new Bitmap(dial.Width, dial.Height))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				PaintEventArgs args = new PaintEventArgs(graphics, dial.ClientRectangle);
				EventHandler idle = delegate
				{
					// ToArray copies the forms first, because closing a form changes
					// Application.OpenForms while it is being walked.
					foreach (Form form in Application.OpenForms.OfType<AboutForm>().ToArray())
						if (form.Visible && !notices.Contains(form))
						{
							notices.Add(form);
							// A paint while the first notice is open, as the designer repaints behind it.
							if (notices.Count == 1)
								paint.Invoke(dial, new object[] { args });
							form.Close();
						}
				};
				// Notices are collected and closed only from this idle handler, so the test
				// depends on Application.Idle being raised while a notice is shown.
				Application.Idle += idle;
				paint.Invoke(dial, new object[] { args });
				paint.Invoke(dial, new object[] { args });
				// Unhooked before the assertion so the handler does not run during later tests.
				Application.Idle -= idle;
			}
			Assert.Single(notices);
			surface.Dispose();
		}
	}
}
