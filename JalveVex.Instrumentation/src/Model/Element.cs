using System;
using System.ComponentModel;
using System.Drawing.Design;
using JalveVex.Framework.Drawing;
using JalveVex.Framework.Expressions;
using JalveVex.Framework.Model;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Serialization;
using JalveVex.Instrumentation.Model.Design;
using JalveVex.Instrumentation.Styles;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Base of every instrument element: name, parent, style, expression bindings, painting and
	/// mouse handling.
	/// </summary>
	[Designer(typeof(InstrumentationElementDesigner), typeof(ElementDesigner))]
	[ToolboxItem(false)]
	public abstract class Element : Component, IElement, IExpressionContext
	{
		#region Fields

		private string name = string.Empty;
		private Composite parent;
		private ExpressionBindingCollection expressions = new ExpressionBindingCollection();
		private string style;
		private Stroke stroke;
		private Fill fill;
		private bool smooth = true;
		/// <summary>
		/// Set while the bindings are evaluated, so the setters they call do not start the
		/// evaluation again.
		/// </summary>
		private bool recalculating;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name of the element
		/// </summary>
		[XSerializable]
		[DefaultValue("")]
		[Category("Design")]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Gets the composite that holds the element, or null
		/// </summary>
		[Browsable(false)]
		public Composite Parent
		{
			get
			{
				return parent;
			}
		}

		/// <summary>
		/// Gets the instrument at the root of the element tree, or null
		/// </summary>
		[Browsable(false)]
		public Instrument Instrument
		{
			get
			{
				Element root = this;
				while (root.Parent != null)
				{
					root = root.Parent;
				}
				return root as Instrument;
			}
		}

		/// <summary>
		/// Gets the expressions bound to the properties of the element
		/// </summary>
		[XSerializable]
		[Browsable(false)]
		public ExpressionBindingCollection Expressions
		{
			get
			{
				return expressions;
			}
		}

		/// <summary>
		/// Gets or sets the name of the instrument style the element paints with
		/// </summary>
		[XSerializable]
		[Calculable]
		[DefaultValue(null)]
		[Category("Appearance")]
		[Editor(typeof(StyleEditor), typeof(UITypeEditor))]
		public string Style
		{
			get
			{
				return style;
			}
			set
			{
				if (style != value)
				{
					style = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the stroke; without one of its own the element uses its style's stroke
		/// </summary>
		[XSerializable]
		[Category("Appearance")]
		public Stroke Stroke
		{
			get
			{
				if (stroke != null)
				{
					return stroke;
				}
				Style current = GetStyle(style);
				return current != null ? current.Stroke : null;
			}
			set
			{
				if (stroke != value)
				{
					stroke = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the fill; without one of its own the element uses its style's fill
		/// </summary>
		[XSerializable]
		[Category("Appearance")]
		public Fill Fill
		{
			get
			{
				if (fill != null)
				{
					return fill;
				}
				Style current = GetStyle(style);
				return current != null ? current.Fill : null;
			}
			set
			{
				if (fill != value)
				{
					fill = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the element is painted anti-aliased
		/// </summary>
		[XSerializable]
		[DefaultValue(true)]
		[Category("Appearance")]
		public bool Smooth
		{
			get
			{
				return smooth;
			}
			set
			{
				if (smooth != value)
				{
					smooth = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Only a stroke of the element's own is written, not the one it takes from its style.
		/// </summary>
		private bool ShouldSerializeStroke()
		{
			return stroke != null;
		}

		private bool ShouldSerializeFill()
		{
			return fill != null;
		}

		#endregion

		#region Methods

		internal void SetParent(Composite parent)
		{
			this.parent = parent;
		}

		/// <summary>
		/// Evaluates the expression bindings and assigns their results to the bound properties
		/// </summary>
		public virtual void Recalculate()
		{
			if (recalculating)
			{
				return;
			}
			recalculating = true;
			try
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this);
				foreach (ExpressionBinding binding in expressions)
				{
					PropertyDescriptor property = properties[binding.PropertyName];
					if (property == null || property.IsReadOnly || binding.Expression == null || binding.Expression.Trim().Length == 0)
					{
						continue;
					}
					try
					{
						object value = AtomExp.CastType(new Parser().Parse(binding.Expression).Evaluate(this), property.PropertyType);
						// A null result cannot be a value type, so it leaves such a property as it is.
						if (value != null || !property.PropertyType.IsValueType)
						{
							property.SetValue(this, value);
						}
					}
					catch (Exception)
					{
						// An expression the tree cannot answer yet (no parent, a missing name, a bad
						// value) leaves the property unchanged.
					}
				}
			}
			finally
			{
				recalculating = false;
			}
		}

		/// <summary>
		/// Requests the repaint of the element's bounded box
		/// </summary>
		public virtual void Invalidate()
		{
			if (Parent != null)
			{
				Invalidate(GetBoundedBox());
			}
		}

		/// <summary>
		/// Requests the repaint of the given rectangle; it is passed up to the instrument
		/// </summary>
		public virtual void Invalidate(VectorRectangle rectangle)
		{
			if (Parent != null)
			{
				Parent.Invalidate(rectangle);
			}
		}

		/// <summary>
		/// Paints the element
		/// </summary>
		public virtual void Paint(PaintArguments args)
		{
			args.Stream.SetSmoothMode(Smooth);
			OnPaint(args);
		}

		/// <summary>
		/// Paints the element's own content. Overriden by subclasses
		/// </summary>
		public virtual void OnPaint(PaintArguments args)
		{
		}

		/// <summary>
		/// Returns the smallest rectangle that contains the element
		/// </summary>
		public virtual VectorRectangle GetBoundedBox()
		{
			return VectorRectangle.Empty;
		}

		/// <summary>
		/// Determines whether the point is on the element; by default, inside its bounded box
		/// </summary>
		public virtual bool GetHitTest(Vector point)
		{
			VectorRectangle box = GetBoundedBox();
			return (box.Width > 0 || box.Height > 0) && box.Contains(point);
		}

		/// <summary>
		/// Returns the deepest element at the point, or null
		/// </summary>
		public virtual IElement GetElementAt(Vector point)
		{
			return GetHitTest(point) ? this : null;
		}

		/// <summary>
		/// Searches the style with the given name in the instrument
		/// </summary>
		public virtual Style GetStyle(string name)
		{
			if (Parent != null)
			{
				return Parent.GetStyle(name);
			}
			return null;
		}

		/// <summary>
		/// Returns the element's own font, or without one its style's font (for the elements that show text)
		/// </summary>
		protected FontDescriptor GetFont(FontDescriptor font)
		{
			if (font != null)
			{
				return font;
			}
			Style current = GetStyle(style);
			return current != null ? current.Font : null;
		}

		/// <summary>
		/// Resolves a name used in an expression; by default the parents answer it
		/// </summary>
		public virtual object GetObject(string name)
		{
			if (Parent != null)
			{
				return Parent.GetObject(name);
			}
			return null;
		}

		/// <summary>
		/// Resolves a function used in an expression; by default the parents answer it
		/// </summary>
		public virtual IFunction GetFunction(string name)
		{
			if (Parent != null)
			{
				return Parent.GetFunction(name);
			}
			return null;
		}

		/// <summary>
		/// Returns the smallest rectangle that contains both; a rectangle without size counts as
		/// none.
		/// </summary>
		internal static VectorRectangle Union(VectorRectangle a, VectorRectangle b)
		{
			if (a.Width == 0 && a.Height == 0)
			{
				return b;
			}
			if (b.Width == 0 && b.Height == 0)
			{
				return a;
			}
			double left = Math.Min(a.Left, b.Left);
			double top = Math.Min(a.Top, b.Top);
			return new VectorRectangle(left, top, Math.Max(a.Right, b.Right) - left, Math.Max(a.Bottom, b.Bottom) - top);
		}

		#endregion

		#region Mouse

		/// <summary>
		/// Mouse events go up to the parents, so a slider gets the clicks on its needles.
		/// </summary>
		protected virtual void OnMouseDown(MouseArguments args)
		{
			if (Parent != null)
			{
				Parent.OnMouseDown(args);
			}
		}

		protected virtual void OnMouseMove(MouseArguments args)
		{
			if (Parent != null)
			{
				Parent.OnMouseMove(args);
			}
		}

		protected virtual void OnMouseUp(MouseArguments args)
		{
			if (Parent != null)
			{
				Parent.OnMouseUp(args);
			}
		}

		protected virtual void OnMouseEnter(MouseArguments args)
		{
			if (Parent != null)
			{
				Parent.OnMouseEnter(args);
			}
		}

		protected virtual void OnMouseLeave(MouseArguments args)
		{
			if (Parent != null)
			{
				Parent.OnMouseLeave(args);
			}
		}

		void IElement.MouseDown(MouseArguments args)
		{
			OnMouseDown(args);
		}

		void IElement.MouseMove(MouseArguments args)
		{
			OnMouseMove(args);
		}

		void IElement.MouseUp(MouseArguments args)
		{
			OnMouseUp(args);
		}

		void IElement.MouseEnter(MouseArguments args)
		{
			OnMouseEnter(args);
		}

		void IElement.MouseLeave(MouseArguments args)
		{
			OnMouseLeave(args);
		}

		#endregion
	}
}
