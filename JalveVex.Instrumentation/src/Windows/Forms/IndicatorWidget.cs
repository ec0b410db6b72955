/*
 * Binds the control to one slider of the loaded instrument, found by name, and exposes that
 * slider's value and scale limits as plain properties. The slider is looked up again when the name
 * changes and when an instrument loads. Each lookup moves the ValueChanged subscription to the new
 * slider, and the slider's events are raised again as this control's ValueChanged. When no slider
 * is found, reads return 0 and writes are ignored. While the control is enabled, the arrow keys
 * step the value by Increment.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using JalveVex.Framework;
using JalveVex.Framework.Model;
using JalveVex.Instrumentation.Windows.Forms.Design;
using JalveVex.Instrumentation.Model;
using System;
namespace JalveVex.Instrumentation.Windows.Forms
{
	/// <summary>
	/// This class is the standard class for instrumentation views.
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(JalveVex.Instrumentation.Windows.Forms.IndicatorWidget))]
	public class IndicatorWidget:Widget
	{
		/// <summary>
		/// Gets or sets the main slider.
		/// </summary>
		[
		Category("Behavior")
		,DefaultValue("")
		,Editor(typeof(SliderNameEditor),typeof(UITypeEditor))
		,RefreshProperties(RefreshProperties.All)
		]
		public string SliderName
		{
			get{return sliderName;}
			set
			{
				// A new name is stored only while an instrument is attached, so a name set before
				// an instrument is assigned is dropped. Assigning the current name again does
				// nothing.
				if(sliderName!=value && Instrument!=null)
				{
					sliderName=value;
					UpdateMainSlider();
				}
			}
		}
		private string sliderName=string.Empty;

		/// <summary>
		/// The handler is detached from the old slider first, so a replaced slider no longer raises
		/// this control's ValueChanged.
		/// </summary>
		private void UpdateMainSlider()
		{
			if(mainSlider!=null)
				mainSlider.ValueChanged-=new PropertyEventHandler(MainSliderValueChanged);

			if(Instrument!=null)
			{
				// The cast gives null when the name matches nothing or matches an element that is
				// not a SliderBase.
				mainSlider=Instrument.GetByName(sliderName) as SliderBase;

				if(mainSlider!=null)
					mainSlider.ValueChanged+=new PropertyEventHandler(MainSliderValueChanged);
			}
			else mainSlider=null;
		}
		SliderBase mainSlider=null;
		/// <summary>
		/// Raises the InstrumentLoad event.
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the event data.</param>
		protected override void OnInstrumentLoad(System.EventArgs e)
		{
			// The slider is resolved before the base method raises InstrumentLoad, so the event's
			// handlers already see the new MainSlider.
			UpdateMainSlider();
			base.OnInstrumentLoad(e);
		}


		/// <summary>
		/// Gets the main slider.
		/// </summary>
		[
		Browsable(false)
		]
		public SliderBase MainSlider
		{
			get{return mainSlider;}
		}

		/// <summary>
		/// Gets or sets the value of the view.
		/// </summary>
		[
		Category("Behavior")
		,DefaultValue(0d)
		]
		public double Value
		{
			get 
			{
				SliderBase slider=MainSlider;
				// With no resolved slider this returns 0, and the setter below does nothing.
				return (slider!=null?slider.Value:0);
			}
			set
			{
				SliderBase slider=MainSlider;
				if(slider!=null)
					slider.Value=value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum value of the slider.
		/// </summary>
		[
		Category("Behavior")
		]
		public double Maximum
		{
			get
			{
				// Reads and writes go through the slider's scale, so Maximum is 0 and cannot be
				// set while no slider is bound.
				JalveVex.Instrumentation.Model.IScale scale=GetMainScale();
				return (scale!=null?scale.Maximum:0);
			}
			set
			{	
				JalveVex.Instrumentation.Model.IScale scale=GetMainScale();
				if(scale!=null)
					scale.Maximum=value;
			}
		}

		private JalveVex.Instrumentation.Model.IScale GetMainScale()
		{
			JalveVex.Instrumentation.Model.SliderBase slider=MainSlider;
			return (slider!=null?slider.Scale:null);
		}

		/// <summary>
		/// Gets or sets the minimum value of the slider.
		/// </summary>
		[
		Category("Behavior")
		]
		public double Minimum
		{
			get
			{
				JalveVex.Instrumentation.Model.IScale scale=GetMainScale();
				return (scale!=null?scale.Minimum:0);
			}
			set
			{	
				JalveVex.Instrumentation.Model.IScale scale=GetMainScale();
				if(scale!=null)
					scale.Minimum=value;
			}
		}

		/// <summary>
		/// At the default of 0, the arrow keys leave the value unchanged.
		/// </summary>
		private double increment=0;
		/// <summary>
		/// Gets or sets the minimum increment between two different values.
		/// </summary>
		[
		DefaultValue(0d)
		,Category("Behavior")
		]
		public double Increment
		{
			get{return increment;}
			set{increment=value;}
		}

		#region Input handling **********************************************************************
		/// <summary>
		/// Occurs when a property has change.
		/// </summary>
		[Category("Property Changed")]
		public event PropertyEventHandler ValueChanged;
		/// <summary/>
		protected virtual void OnValueChanged(PropertyEventArgs args)
		{
			if(ValueChanged!=null)
				ValueChanged(this,args);
		}

		/// <summary>
		/// The slider's own event arguments are passed through unchanged, with this control as the
		/// sender.
		/// </summary>
		private void MainSliderValueChanged(object sender,PropertyEventArgs args)
		{
			OnValueChanged(args);
		}
		private Exception GetSliderNonSettingsException()
		{
			return new System.ApplicationException("Slider is not defined.");
		}
		#endregion
		#region User handling ***********************************************************************
        /// <summary>
        /// Reporting the arrow keys as input keys keeps them from being used for focus navigation,
        /// so they reach OnKeyDown.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if (!Enabled)
				return false;
			else
				switch(keyData)
				{
					case Keys.Up:
                    case Keys.Down:
                    case Keys.Left:
                    case Keys.Right:
					   return true;
				   default:
                    return false;
				}
        }

        /// <summary>
        /// Up and Right raise the value, Down and Left lower it, and each marks the key as handled.
        /// Other keys, and every key while disabled, go to the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
			if(Enabled)
			{
				switch(e.KeyCode)
				{
					case Keys.Up:
						IncrementValue();
						e.Handled=true;
						break;
					case Keys.Down:
						DecrementValue();
						e.Handled=true;
						break;
					case Keys.Right:
						IncrementValue();
						e.Handled=true;
						break;
					case Keys.Left:
						DecrementValue();
						e.Handled=true;
						break;
					default:
						base.OnKeyDown(e);
						break;
				}
			}
			else
        		base.OnKeyDown(e);
        }

		/// <summary>
		/// This reads the slider value and writes back the sum. For example, a value of 10 with
		/// Increment 2 writes 12 to the slider.
		/// </summary>
		private void IncrementValue()
		{
			if(MainSlider!=null)
				Value+=Increment;
		}

		private void DecrementValue()
		{
			if(MainSlider!=null)
				Value-=Increment;
		}
		#endregion
	}
}
