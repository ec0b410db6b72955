using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using JalveVex.Framework;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Licensing;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Windows.Forms;
using JalveVex.Framework.Model.Runtime;
using JalveVex.Framework.Model.Viewing;
using JalveVex.Framework.Serialization;
using IO= System.IO;
using JalveVex.Instrumentation.Model;
using JalveVex.Instrumentation.Windows.Forms.Design;
using JalveVex.Instrumentation.Design;
using Rectangle = System.Drawing.Rectangle;
namespace JalveVex.Instrumentation.Windows.Forms{
/// <summary>
/// Defines the Widget class.
/// </summary>
[ToolboxItem(true)]
[Designer(typeof(JalveVex.Instrumentation.Windows.Forms.Design.WidgetDesigner),typeof(IDesigner))]
[System.Drawing.ToolboxBitmap(typeof(JalveVex.Instrumentation.Windows.Forms.Widget))]
[System.ComponentModel.LicenseProvider(typeof(JalveVex.Framework.Licensing.JalveVexLicenseProvider))]
public class Widget:SimpleViewFrame
{
	private Timer timer;
	/// <summary/>
	public JalveVexLicense license;
	/// <summary/>
	public Widget()
	{
		// Repaint the whole control on resize so the centered watermark and the focus outline
		// follow the new DisplayRectangle.
		SetStyle(ControlStyles.ResizeRedraw,true);
		timer=new Timer();
		timer.Enabled=false;
		try{
			// LicenseManager.Validate throws LicenseException when no valid license is found. The
			// exception is swallowed so the control still constructs; license then stays null, and
			// OnPaint treats null as trial and draws the watermark.
			license=(JalveVexLicense)LicenseManager.Validate(typeof(JalveVex.Instrumentation.Windows.Forms.Widget),this);
		}
		catch(LicenseException){}
	}
	/// <summary>
	/// Disposes the widget when this.Dispose is called.
	/// </summary>
	/// <param name="disposing">True when called from Dispose(), false when called from the finalizer.</param>
	protected override void Dispose(bool disposing)
	{
		// Timer is disposed only on explicit Dispose; the finalizer path leaves managed objects
		// alone.
		if(disposing && timer!=null)
			timer.Dispose();
		base.Dispose(disposing);
	}
	/// <summary>
	/// Returns the copyright notice with an editor ;-)
	/// </summary>
	[
		Category("Design")
		,Editor(typeof(AboutEditor),typeof(UITypeEditor))
		,EditorBrowsable(EditorBrowsableState.Never)
	]
	public string About
	{
		get{return AboutForm.Copyright;}
	}
	/// <summary>
	/// Gets or sets the zoom scale.
	/// </summary>
	[
		Category("Appearance")
		,DefaultValue(1d)
	]
	public double ZoomScale
	{
		get{return Manager.View.Zoom.Scale;}
		set{Manager.View.Zoom=new JalveVex.Framework.Model.Viewing.Zoom(value);}
	}
	/// <summary>
	/// Gets or sets the instrument to display/edit.
	/// </summary>
	[
		Browsable(false)
		,DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	]
	public Instrument Instrument
	{
		get{return instrument;}
		set
		{
			// Assigning the instrument already shown does nothing: no InstrumentLoad event and no
			// view rebuild.
			if(instrument!=value)
			{
				// Remove the previous presentation.
				Manager.View=new JalveVex.Framework.Model.Viewing.EmptyView(Manager);
				Manager.Tool=new JalveVex.Framework.Model.Viewing.DisabledTool();

				// Set the instrument
				instrument=value;
				// Runs before the event, so handlers see an instrument already sized to this
				// control and carrying its Enabled and Focused state.
				UpdateProperties();

				// Fire the InstrumentLoad event.
				RaiseInstrumentLoad();

				// Show the instrument if this is not null 
				ShowInstrument();
			}
		}
	}
	/// <summary>
	/// Gets or sets the minimum time between two redrawing operations.
	/// This can smooth out the display, since some of the effects require
	/// relatively time consuming processes.
	/// </summary>
	[
		DefaultValue(0)
		,Category("Behavior")
	]
	public int InvalidateInterval
	{
		get{return Manager.InvalidateInterval;}
		set{Manager.InvalidateInterval=value;}
	}
	private Instrument instrument=null;
	private bool hideFocusRectangle=false;
	/// <summary>
	/// Gets or sets whether the focus indicator should be hidden.
	/// </summary>
	[
		DefaultValue(false)
		,Category("Behaviour")
	]
	public bool HideFocusRectangle
	{
		get{return hideFocusRectangle;}
		set
		{
			if(hideFocusRectangle!=value)
			{
				hideFocusRectangle=value;
				Invalidate();
			}
		}
	}
	/// <summary>
	/// Gets the model element that correspond to the point(x,y) passed.
	/// </summary>
	/// <param name="point">The point.</param>
	/// <returns>The element if found, null otherwise.</returns>
	public Element GetElementAt(Point point)
	{
		return GetElementAt(point.X,point.Y);
	}
	/// <summary>
	/// Gets the model element that correspond to the point(x,y) passed.
	/// </summary>
	/// <param name="x">X coordinate of the point.</param>
	/// <param name="y">Y coordinate of the point.</param>
	/// <returns>The element if found, null otherwise.</returns>
	public Element GetElementAt(int x,int y)
	{
		Element result=null;
		double left = ViewRectangle.Left;
		double top = ViewRectangle.Top;
		if(Instrument!=null)
		{
			// Client pixels are made relative to the view rectangle's corner, then converted to
			// the model's internal unit and divided by the zoom. For example, x=50 with Left=10
			// converts 40 pixels.
			Vector p=new Vector(
					Unit.Convert(x-left,Unit.Pixel,Unit.InternalUnit)/ZoomScale
					,Unit.Convert(y-top,Unit.Pixel,Unit.InternalUnit)/ZoomScale);
			result=View.GetElementAt(p) as Element;
		}
		return result;
	}
	/// <summary>
	/// Raises the InstrumentLoad event with empty event data.
	/// </summary>
	private void RaiseInstrumentLoad()
	{
		OnInstrumentLoad(EventArgs.Empty);
	}
	/// <summary>
	/// Raises the InstrumentLoad event.
	/// </summary>
	/// <param name="e">A System.EventArgs that contains the event data.</param>
	protected virtual void OnInstrumentLoad(EventArgs e)
	{
		if(InstrumentLoad!=null)
			InstrumentLoad(this,e);
	}
	/// <summary>
	/// Occurs when the instrument is loaded.
	/// </summary>
	[
		Category("Behavior")
	]
	public event EventHandler InstrumentLoad;
	/// <summary>
	/// Gets or sets the instrument as a serialized string.
	/// </summary>
	[
		Browsable(false)
	]
	public string InstrumentationStream
	{
		get
		{
			if(Instrument!=null)
			{
				string result;
				using(IO.StringWriter writer=new IO.StringWriter())
				{
					XSerializationManager.Write(Instrument,writer);
					result=writer.GetStringBuilder().ToString();
				}
				return result;
			}
			else
				return string.Empty;
		}
		
		set
		{
			// Null or empty clears the instrument, matching the empty string the getter returns
			// when none is loaded. Any other text must deserialize to an Instrument, or the cast
			// throws.
			if(value==null || value.Length==0)
				Instrument=null;
			else
				Instrument=(Instrument)XSerializationManager.Read(new IO.StringReader(value));
		}
	}
	#region Presentation ************************************************************************
	/// <summary>
	/// Displays the Instrument.
	/// </summary>
	private void ShowInstrument()
	{
		if(Instrument==null)
		{
			Manager.View=new JalveVex.Framework.Model.Viewing.EmptyView(Manager);
			Manager.Tool=new JalveVex.Framework.Model.Viewing.DisabledTool();
		}
		else
		{
			Manager.View=new JalveVex.Framework.Model.Viewing.ElementView(Instrument,Manager);
			Manager.Tool=new PickTool(Manager);
		}
	}
	#endregion
	#region Pendering ***************************************************************************
	/// <summary>
	/// Notifies the view has lost focus.
	/// </summary>
	protected override void OnLostFocus(EventArgs e)
	{
		base.OnLostFocus(e);
		UpdateProperties();
	}
	/// <summary>
	/// Notifies the view got the focus.
	/// </summary>
	protected override void OnGotFocus(EventArgs e)
	{
		base.OnGotFocus(e);
		UpdateProperties();
	}
	/// <summary>
	/// When the view is enabled or disabled.
	/// </summary>
	protected override void OnEnabledChanged(EventArgs e)
	{
		base.OnEnabledChanged(e);
		UpdateProperties();
	}
	/// <summary>
	/// Notifies when the view size has changed.
	/// </summary>
	protected override void OnSizeChanged(EventArgs e)
	{
		base.OnSizeChanged(e);
		UpdateProperties();
	}

	private void UpdateProperties()
	{
		if(Instrument!=null)
		{
			Instrument.Enabled=Enabled;
			Instrument.Focused=Focused;
			// The pixel size is converted to internal units for the instrument. This runs on every
			// size, focus and enabled change.
			Instrument.Size=new Vector(this.Size).ConvertUnits(Unit.Pixel,Unit.InternalUnit);
		}
	}
	
	/// <summary>
	/// Handles the Paint event.
	/// </summary>
	/// <param name="e"></param>
	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint (e);

		if(!HideFocusRectangle && Focused)
		{
			Pen pen=new Pen(Color.Black,1);
			pen.DashStyle=DashStyle.Dash;
			Rectangle rectangle=DisplayRectangle;
			// Width-1 and Height-1 keep the right and bottom sides of the outline inside the
			// control.
			e.Graphics.DrawRectangle(pen,rectangle.X,rectangle.Y,rectangle.Width-1,rectangle.Height-1);
			pen.Dispose();
		}
		// A missing license counts as trial.
		if(license==null || license.IsTrial)
		{
			StringFormat sf=new StringFormat();
			sf.Alignment=StringAlignment.Center;
			sf.LineAlignment=StringAlignment.Center;
			// Alpha 128 keeps the instrument visible through the watermark.
			SolidBrush brush=new SolidBrush(Color.FromArgb(128,Color.Magenta));
			e.Graphics.DrawString("Trial",new Font("Arial",25),brush,DisplayRectangle,sf);
		}
	}
	#endregion
	#region License ******************************************************************************
	/// <summary>
	/// Gets or sets the registration key; returns an empty string for a trial license.
	/// </summary>
	[
		Browsable(false)
		,DefaultValue("")
		,JalveVex.Framework.ExcludeDocumentation()
	]
	public string StringRegKey
	{
		// A trial reports an empty key, matching DefaultValue(""), so the designer does not
		// persist it.
		get{return ((license!=null && !license.IsTrial)?license.RegKey:string.Empty);}
		set
		{
			string newRegKey=string.Empty;
			if(value!=null && value.Length!=0)
				newRegKey=LicensingUtilities.DecodeLicenseKey(value);
				
			SetRegKey(newRegKey);
			string s=StringRegKey;
		}
	}

	private void SetRegKey(string newRegKey)
	{
		// The key is checked only at design time; at run time, setting StringRegKey leaves the
		// license unchanged.
		if(DesignMode)
			license=LicensingUtilities.CheckRegKey(license,newRegKey);
	}
	#endregion
}

}
