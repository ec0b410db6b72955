/*
 * Base for slider elements. It holds Value, clamps it to the scale range and to optional local
 * limits, snaps user input to Step, and tracks hot, pressed and dragged UI states. The scale is
 * the element itself when it implements IScale, otherwise its parent. Subclasses supply
 * GetPosition, which maps a radius to a point for the current value. Expressions reach the slider
 * through GetObject (hot, pressed, center, value) and GetFunction (r, a).
 */
using System;

using JalveVex.Framework.Drawing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Expressions;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	public abstract class SliderBase : Composite, ISlider, ILinkedSupported
	{
		protected SliderBase() : base()
		{
		}

		/// <summary>
		/// Returns the point for the current value at the given radius. Radii 0 and 1 give the two
		/// points that define the slider's axis in AFunction and GetRadius.
		/// </summary>
		public abstract Vector GetPosition(double radius);

		#region  Slider Props and Events

		/// <summary>
		/// The key for ValueChanged in the inherited Events list; because it is static, every
		/// slider uses the same key object.
		/// </summary>
		static readonly object EventValueChanged = new object();

		public event PropertyEventHandler ValueChanged
		{
			add { Events.AddHandler(EventValueChanged, value); }
			remove { Events.RemoveHandler(EventValueChanged, value); }
		}

		/// <summary>
		/// Raises ValueChanged with empty PropertyEventArgs. The Value setter calls it only after
		/// the stored value has actually changed.
		/// </summary>
		protected virtual void OnValueChanged(PropertyEventArgs args)
		{
			PropertyEventHandler handler = (PropertyEventHandler)Events[EventValueChanged];

			if (handler != null)
				handler(this, args);
		}


		double value = 0;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValueAttribute(0.0)]
		public double Value
		{
			get { return this.value; }
			set
			{
				// Every assignment is clamped first, so Value stays within the scale range and,
				// when UseLimits is on, within the local limits. An assignment that clamps to the
				// current value raises no event.
				value = LimitedValue(value);
				if (value != this.value)
				{
					this.value = value;
					this.Recalculate();
					this.Invalidate();

					OnValueChanged(new PropertyEventArgs());
				}
			}
		}
		double step = 0;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Data")]
		[System.ComponentModel.DefaultValueAttribute(0.0)]
		public double Step
		{
			get { return step; }
			set
			{
				if (step != value)
				{
					// Stored as its absolute value, so a Step of -5 behaves as 5 in RoundValue.
					step = Math.Abs(value);

					this.Invalidate();
				}
			}
		}


		[System.ComponentModel.BrowsableAttribute(false)]
		public IScale Scale
		{
			get
			{
				// A slider that is itself a scale is its own scale; otherwise the parent is used,
				// and null is returned when neither is an IScale.
				if (this is IScale)
					return this as IScale;
				if (this.Parent is IScale)
					return this.Parent as IScale;
				return null;
			}
		}
		#endregion

		#region  Limits

		bool useLimits = false;

		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Behaviour")]
		[System.ComponentModel.DefaultValueAttribute(false)]
		public bool UseLimits
		{
			get { return useLimits; }
			set
			{
				if (useLimits != value)
				{
					useLimits = value;
					// Clamping again here makes the current Value obey the new setting at once,
					// and this can raise ValueChanged before Recalculate runs. MinLimit and
					// MaxLimit do the same.
					Value = LimitedValue(Value);

					this.Recalculate();
					this.Invalidate();
				}
			}
		}

		double minLimit = 0;
		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Behaviour")]
		[System.ComponentModel.DefaultValueAttribute(0.0)]
		public double MinLimit
		{
			get { return minLimit; }
			set
			{
				if (minLimit != value)
				{
					minLimit = value;
					Value = LimitedValue(Value);

					this.Recalculate();
					this.Invalidate();
				}
			}
		}

		double maxLimit = 100;
		[Calculable()]
		[XSerializable]
		[System.ComponentModel.CategoryAttribute("Behaviour")]
		[System.ComponentModel.DefaultValueAttribute(100.0)]
		public double MaxLimit
		{
			get { return maxLimit; }
			set
			{
				if (maxLimit != value)
				{
					maxLimit = value;
					Value = LimitedValue(Value);

					this.Recalculate();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Clamps to the scale range first and to the local limits second, so the local limits win
		/// when the two conflict. For example, with scale 0..100, UseLimits on and limits 20..80, a
		/// value of 95 becomes 80. With no scale and UseLimits off the value is returned unchanged.
		/// </summary>
		double LimitedValue(double value)
		{
			IScale scale = this.Scale;
			// Limiting by Scale
			if (scale != null)
			{
				// Math.Min is applied before Math.Max, so if the scale's Minimum exceeds its
				// Maximum the result is always Minimum.
				value = Math.Max(Math.Min(value, scale.Maximum), scale.Minimum);
			}
			// Limiting By Local Limits
			if (UseLimits)
			{
				if (value > maxLimit)
					value = maxLimit;
				if (value < minLimit)
					value = minLimit;
			}
			return value;
		}
		#endregion

		#region  UI States

		bool hot = false;

		[System.ComponentModel.BrowsableAttribute(false)]
		public bool Hot { get { return hot; } }

		bool pressed = false;

		[System.ComponentModel.BrowsableAttribute(false)]
		public bool Pressed { get { return pressed; } }

		bool dragged = false;

		[System.ComponentModel.BrowsableAttribute(false)]
		public bool Dragged { get { return dragged; } }

		/// <summary>
		/// The three state setters call Recalculate only when the state actually changes, and none
		/// of them calls Invalidate.
		/// </summary>
		protected void SetDragged(bool value)
		{
			if (value != dragged)
			{
				dragged = value;
				Recalculate();
			}
		}

		protected void SetPressed(bool value)
		{
			if (value != pressed)
			{
				pressed = value;
				Recalculate();
			}
		}

		protected void SetHot(bool value)
		{
			if (value != hot)
			{
				hot = value;
				Recalculate();
			}
		}
		#endregion

		#region  Helping Functions

		protected double RoundValue(double value)
		{
			// Snaps to the nearest multiple of Step; with Step 5, 12.4 becomes 10 and 12.6 becomes
			// 15. Math.Round rounds halves to even by default, so 12.5 gives 2.5 rounded to 2,
			// which is 10. A Step of 0 leaves the value unchanged.
			if (Step != 0)
				return Math.Round(value / Step,0) * Step;
			return value;
		}

		/// <summary>
		/// The expression function r. With one argument it returns the slider's position at that
		/// radius, and with two arguments it returns the scale point for the given value and
		/// radius. Any other argument count throws ArgumentException.
		/// </summary>
		class RFunction : IFunction
		{
			private SliderBase slider;

			public RFunction(SliderBase slider)
			{
				if (slider == null)
					throw new ArgumentException("Slider can not be null");
				this.slider = slider;

			}
			#region IFunction Members

			public object Evaluate(string name, params object[] prms)
			{
				if (prms.Length == 1)
				{
					double t = (double)AtomExp.CastType(prms[0], typeof(double));
					return slider.GetPosition(t);
				}

				if (prms.Length == 2)
				{
					double v = (double)AtomExp.CastType(prms[0], typeof(double));
					double r = (double)AtomExp.CastType(prms[1], typeof(double));
					return slider.Scale.ValueToPoint(v, r);
				}
				throw new System.ArgumentException("");
			}
			#endregion
		}
		/// <summary>
		/// The expression function a. It takes no arguments and returns, in degrees, the rotation
		/// of the vector from the position at radius 1 to the position at radius 0. That is the
		/// direction of the slider's axis. Passing any argument throws ArgumentException.
		/// </summary>
		class AFunction : IFunction
		{
			private SliderBase slider;

			public AFunction(SliderBase slider)
			{
				if (slider == null)
					throw new ArgumentException("Slider can not be null");
				this.slider = slider;

			}
			#region IFunction Members
			public object Evaluate(string name, params object[] prms)
			{
				if (prms.Length != 0)
					throw new System.ArgumentException("");
				return Vector.ToDegrees((slider.GetPosition(0) - slider.GetPosition(1)).Rotation);
			}
			#endregion
		}
		/// <summary>
		/// Function names are compared after lowering, so r and R return the same function. Unknown
		/// names go to the base class.
		/// </summary>
		public override IFunction GetFunction(string name)
		{
			if (name.ToLower() == "r")
				return new RFunction(this);
			if (name.ToLower() == "a")
				return new AFunction(this);
			return base.GetFunction(name);
		}
		public override object GetObject(string name)
		{
			if (name.ToLower() == "hot")
				return Hot;
			if (name.ToLower() == "pressed")
				return Pressed;
			if (name.ToLower() == "center")
				return GetPosition(0);
			if (name.ToLower() == "value")
				return Value;
			return base.GetObject(name);
		}

		/// <summary>
		/// Projects the point onto the line through the positions at radius 0 and radius 1. It
		/// returns the distance from the radius-0 point, signed positive only when the projection
		/// is farther from that point than from the radius-1 point. For example, with p0 = (0,0)
		/// and p1 = (0,10), a projection at (0,8) gives 8 and one at (0,4) gives -4. Without a
		/// scale it returns 0.
		/// </summary>
		public double GetRadius(Vector point)
		{
			if (Scale != null)
			{
				Vector p0 = this.GetPosition(0);
				Vector p1 = this.GetPosition(1);
				Vector pClosest = point.GetProjection(p0, p1);

				double len0 = (p0 - pClosest).Length;
				double len1 = (p1 - pClosest).Length;

				return len0 * Math.Sign(len0 - len1);
			}
			else
				return 0;
		}

		#endregion
	}
}
