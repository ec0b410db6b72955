using System;
using System.Windows.Forms;
using System.Drawing;
using JalveVex.Instrumentation.Mathematics;
namespace JalveVex.Instrumentation {
	/// <summary>
	/// <para>Base class for value presenters such as Needle, Slider and Ruller.</para>
	/// </summary>
	public abstract class ValuePresenter : Widget {
		private decimal maximum=100;
		private string format="0.##";
		private bool dragging;
		private decimal value=0;
		private decimal step=0;
		private decimal minimum=0;
		private bool isIndicatorOnly;
		/// <summary>
		/// <para>Occurs when Value property changes.</para>
		/// </summary>
		public event EventHandler ValueChanged;
		/// <summary>
		/// <para>Invokes all event's subscribers.</para>
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnValueChanged(EventArgs e) {
			if (ValueChanged!=null) ValueChanged(this,e);
		}
		/// <summary>
		/// <para>Machine supposed to convert location of cursor (controlled by mouse) to 
		/// controllable value in the range of <see cref="Minimum"/> to <see cref="Maximum"/>.</para>
		/// </summary>
		protected abstract decimal ToValue(Vector v);
		protected abstract Vector ToPoint(decimal value);
		/// <summary>
		/// <para>Formats value according to <see cref="Format"/> property.</para>
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected string FormatValue(decimal value) {
			return value.ToString(format);
		}
		/// <summary>
		/// <para>Converts value to a percent in the range of <see cref="Minimum"/> 
		/// to <see cref="Maximum"/>properties.</para>
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected decimal ValueToPercent(decimal value) {
			// The result is a fraction, not a percentage: with Minimum 0 and Maximum 200, a value
			// of 50 gives 0.25. Equal bounds divide by zero.
			return (value-Minimum)/(Maximum-Minimum);
		}
		/// <summary>
		/// <para>Converts percent value to valid percent in the range of <see cref="Minimum"/> 
		/// to <see cref="Maximum"/>properties.</para>
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected decimal PercentToValue(decimal value) {
			// This is the inverse of ValueToPercent.
			return Minimum + value*(Maximum-Minimum);
		}		
		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown (e);
			// Capture keeps mouse-move and mouse-up events arriving after the cursor leaves the
			// control.
			if (!isIndicatorOnly && Enabled && e.Button==MouseButtons.Left) {
				Capture=true;
				dragging=true;
				Value=ToValue(new Point(e.X,e.Y));
			}
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove (e);
			// dragging is set only by a left-button press, so a move alone never changes Value.
			if (!isIndicatorOnly && dragging)
				Value=ToValue(new Point(e.X,e.Y));
		}
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp (e);
			if (!isIndicatorOnly && dragging && e.Button==MouseButtons.Left) {
				Capture=false;
				dragging=false;
			}
		}
		/// <summary>
		/// <para>Gets or sets value of the presenter.</para>
		/// </summary>
		public decimal Value {
			get {
				return value;
			}
			set {
				// The value is snapped, then clamped, before the comparison. For example,
				// with a step of 5, an input of 12.5 becomes 10, because 2.5 rounds to 2.
				if (step!=0)
					value=Round(value/step)*step;
				if (value>maximum) value=maximum;
				if (value<minimum) value=minimum;
				if (value!=this.value) {
					this.value=value;
					OnValueChanged(EventArgs.Empty);
					Invalidate();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets step of point value is changed on.
		/// if 0, value is changed smoothly.
		/// </para>
		/// </summary>
		public decimal Step {
			get { return step;}
			set {
				// Negative steps are ignored.
				if (step!=value && value>=0) {
					step=value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets maximum value of presenter. value and labels are
		/// truncated at this value.</para>
		/// </summary>
		public decimal Maximum {
			get { return maximum;}
			set {
				if (maximum!=value) {
					maximum=value;
					// Only the static layer is rebuilt; the current Value is not re-clamped to the
					// new range.
					InvalidateStatic();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets format of showing values as Label</para>
		/// </summary>
		public string Format {
			get { return format;}
			set {
				if (format!=value) {
					format=value;
					InvalidateStatic();
				}
			}
		}
		/// <summary>
		/// <para>Gets or sets minimum value of presenter. Value and labels are
		/// truncated at this value.</para>
		/// </summary>
		public decimal Minimum {
			get { return minimum;}
			set {
				if (minimum!=value) {
					minimum=value;
					InvalidateStatic();
				}
			}
		}
		/// <summary>
		/// <para>If true, value can be changed only programmatically not by dragging
		/// with mouse</para>
		/// </summary>
		public bool IsIndicatorOnly {
			get {
				return isIndicatorOnly;
			}
			set {
				// This changes no drawing, so there is no repaint.
				isIndicatorOnly=value;
			}
		}
	}
}
