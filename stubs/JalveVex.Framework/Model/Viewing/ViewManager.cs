// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections;
using System.Windows.Forms;

namespace JalveVex.Framework.Model.Viewing
{
	/// <summary>
	/// Owns the view and the tool of a frame, repaints the frame and answers services for the tools.
	/// </summary>
	public class ViewManager : IServiceProvider
	{
		Control frame;
		View view;
		Tool tool;
		Hashtable services = new Hashtable();
		int invalidateInterval;
		Timer timer;
		bool pending;

		/// <param name="frame">The control that shows the view.</param>
		public ViewManager(Control frame)
		{
			this.frame = frame;
			view = new EmptyView(this);
			tool = new DisabledTool();
		}

		/// <summary>The control that shows the view.</summary>
		public Control Frame
		{
			get { return frame; }
		}

		/// <summary>Gets or sets the view; the new view keeps the zoom of the old one. Setting it repaints the frame.</summary>
		public View View
		{
			get { return view; }
			set
			{
				if(view != null)
				{
					view.Detach();
					value.Zoom = view.Zoom;
				}
				view = value;
				frame.Invalidate();
			}
		}

		/// <summary>Gets or sets the tool that gets the mouse input of the frame.</summary>
		public Tool Tool
		{
			get { return tool; }
			set
			{
				tool = value;
				if(tool.Manager == null)
					tool.Manager = this;
				frame.Cursor = tool.GetCursor();
				frame.Invalidate();
			}
		}

		/// <summary>
		/// Minimum time in ms between two repaints asked by Invalidate; 0 repaints at every request.
		/// </summary>
		public int InvalidateInterval
		{
			get { return invalidateInterval; }
			set
			{
				invalidateInterval = Math.Max(0, value);
				if(timer != null)
				{
					timer.Stop();
					if(invalidateInterval > 0)
						timer.Interval = invalidateInterval;
				}
				if(pending)
					Repaint();
			}
		}

		/// <summary>
		/// Repaints the frame. With an interval, the first request repaints at once and the next
		/// ones are gathered into one repaint at the end of each interval.
		/// </summary>
		public void Invalidate()
		{
			if(invalidateInterval <= 0)
			{
				frame.Invalidate();
				return;
			}
			if(timer == null)
			{
				timer = new Timer();
				timer.Tick += new EventHandler(TimerTick);
			}
			if(timer.Enabled)
				pending = true;
			else
			{
				Repaint();
				timer.Interval = invalidateInterval;
				timer.Start();
			}
		}

		void TimerTick(object sender, EventArgs e)
		{
			if(pending)
				Repaint();
			else
				timer.Stop();
		}

		void Repaint()
		{
			pending = false;
			frame.Invalidate();
		}

		/// <summary>Makes a service available to the tools and views.</summary>
		public void AddService(Type service, object instance)
		{
			services[service] = instance;
		}

		/// <summary>A service added with AddService, else one of the frame's site, else null.</summary>
		public object GetService(Type service)
		{
			object result = services[service];
			if(result == null && frame.Site != null)
				result = frame.Site.GetService(service);
			return result;
		}
	}
}
