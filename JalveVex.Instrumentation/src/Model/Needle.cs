using System.ComponentModel;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Drawing.Design;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Pointer shape from StartPoint to EndPoint whose width runs from StartWidth through the
	/// needle points to EndWidth. It keeps the element designer, not the line's.
	/// </summary>
	[Designer(typeof(InstrumentationElementDesigner), typeof(ElementDesigner))]
	public class Needle : LineElement
	{
		#region Fields

		private double startWidth = 10;
		private double endWidth = 10;
		private ShowMode showMode = ShowMode.ShowBoth;
		private NeedlePointCollection needlePoints = new NeedlePointCollection();

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the full width at the start point
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(10.0)]
		[Category("Geometry")]
		[TypeConverter(typeof(MeasuredDoubleConverter))]
		public double StartWidth
		{
			get
			{
				return startWidth;
			}
			set
			{
				if (startWidth != value)
				{
					startWidth = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the full width at the end point
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(10.0)]
		[Category("Geometry")]
		[TypeConverter(typeof(MeasuredDoubleConverter))]
		public double EndWidth
		{
			get
			{
				return endWidth;
			}
			set
			{
				if (endWidth != value)
				{
					endWidth = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets which halves of the needle are shown. Left is the side of positive radius
		/// of a guide: below a needle pointing right on screen.
		/// </summary>
		[XSerializable]
		[DefaultValue(ShowMode.ShowBoth)]
		[Category("Appearance")]
		public ShowMode ShowMode
		{
			get
			{
				return showMode;
			}
			set
			{
				if (showMode != value)
				{
					showMode = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the intermediate widths
		/// </summary>
		[XSerializable]
		[Category("Geometry")]
		public NeedlePointCollection NeedlePoints
		{
			get
			{
				return needlePoints;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the outline: the left edge from start to end, then the right edge back. A hidden
		/// half is replaced by the axis.
		/// </summary>
		private Vector[] GetOutline()
		{
			int count = needlePoints.Count + 2;
			Vector axis = EndPoint - StartPoint;
			double length = axis.Length;
			Vector left = length == 0 ? new Vector(0, 0) : new Vector(-axis.Y, axis.X) / length;
			Vector[] outline = new Vector[2 * count];
			for (int i = 0; i < count; i++)
			{
				double portion = i == 0 ? 0 : i == count - 1 ? 1 : needlePoints[i - 1].Portion;
				double width = i == 0 ? StartWidth : i == count - 1 ? EndWidth : needlePoints[i - 1].Width;
				Vector center = StartPoint + axis * portion;
				outline[i] = center + left * (ShowMode == ShowMode.ShowRigth ? 0 : width / 2);
				outline[2 * count - 1 - i] = center - left * (ShowMode == ShowMode.ShowLeft ? 0 : width / 2);
			}
			return outline;
		}

		public override void OnPaint(PaintArguments args)
		{
			Vector[] outline = GetOutline();
			args.Stream.FillPolygon(Fill, outline);
			args.Stream.DrawPolygon(Stroke, outline);
		}

		public override VectorRectangle GetBoundedBox()
		{
			return GeometryLogic.GetPolygonBox(GetOutline());
		}

		public override bool GetHitTest(Vector point)
		{
			return GeometryLogic.IsIncludePoint(GetOutline(), point);
		}

		#endregion
	}
}
