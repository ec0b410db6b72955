/*
 * Stands in for an element property in the property grid and shows, under the same name, the
 * expression bound to it. Values are read from and written to the element's Expressions
 * collection, matched by property name. Reading with no binding gives an empty string. Writing
 * blank text removes the binding. Any other text creates the binding if needed and stores the
 * expression. ExpressionBindingEditor is used as the editor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace JalveVex.Instrumentation.Model.Design
{
    internal class ExpressionPropertyDescriptor : PropertyDescriptor
    {
        private PropertyDescriptor underlaingProperty;

        /// <summary>
        /// Gets no attributes of its own; name, display name and category are passed through from
        /// the wrapped descriptor.
        /// </summary>
        public ExpressionPropertyDescriptor(PropertyDescriptor underlaingProperty)
            : base(underlaingProperty.Name, new Attribute[]{})
        {
            this.underlaingProperty = underlaingProperty;
        }

        public override string Name
        {
            get { return underlaingProperty.Name; }
        }

        public override bool IsBrowsable
        {
            get { return true; }
        }

        public override string DisplayName
        {
            get { return underlaingProperty.DisplayName; }
        }

        public override string Category
        {
            get { return underlaingProperty.Category; }
        }
        /// <summary>
        /// The component is always cast to Element, so this descriptor only fits Element instances.
        /// </summary>
        public override Type ComponentType
        {
            get { return typeof(Element); }
        }

        public override Type PropertyType
        {
            get { return typeof(string); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Linear search of the element's bindings; the first binding whose PropertyName matches
        /// wins, and null means unbound.
        /// </summary>
        private ExpressionBinding FindBinding(object component)
        {
            ExpressionBindingCollection expressions = ((Element) component).Expressions;
            foreach (ExpressionBinding eb in expressions)
            {
                if (eb.PropertyName == Name)
                {
                    return eb;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the existing binding, or adds a new one to the collection and names it after
        /// this property.
        /// </summary>
        private ExpressionBinding GetBinding(object component)
        {
            ExpressionBinding eb = FindBinding(component);
            if (eb != null)
            {
                return eb;
            }
            ExpressionBindingCollection expressions = ((Element) component).Expressions;
            eb = expressions.Add(new ExpressionBinding());
            eb.PropertyName = Name;
            return eb;
        }

        private void ClearDataBinding(object component)
        {
            ExpressionBinding eb = FindBinding(component);
            if (eb != null)
            {
                ExpressionBindingCollection expressions = ((Element) component).Expressions;
                expressions.Remove(eb);
            }
        }

        /// <summary>
        /// Resetting means unbinding; CanResetValue still reports false.
        /// </summary>
        public override void ResetValue(object component)
        {
            ClearDataBinding(component);
        }

        public override object GetValue(object component)
        {
            ExpressionBinding eb = FindBinding(component);
            if (eb == null)
            {
                return string.Empty;
            }
            return eb.Expression;
        }

        public override void SetValue(object component, object value)
        {
            // When the text is blank, the binding fetched or just created here is removed again,
            // so blank text leaves no binding behind.
            ExpressionBinding eb = GetBinding(component);
            string newValue = (string) value;
            if (newValue.Trim() == string.Empty)
            {
                ClearDataBinding(component);
            }
            else
            {
                eb.Expression = newValue;
            }
            // Change listeners are notified in both branches.
            OnValueChanged(component, new EventArgs());
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public override object GetEditor(Type editorBaseType)
        {
            return new ExpressionBindingEditor();
        }



	}
}
