/*
 * Wraps one control-point property, reached through a PropertyDescriptor, so that a drag can
 * change it and be turned into an undoable command. Callers first use RememberPosition to store
 * the current value and expression. Setting Position then either writes the property (Free), or
 * replaces its expression binding with a radius expression through SetLink (Linked); a Frozen
 * point is left unchanged. GetCommand then builds commands from the current and remembered state.
 * GetPointType sets the mode from any expression bound to the property or to its DependsOn
 * properties, and from whether an ILinkedSupported ancestor exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using JalveVex.Framework.Model.CommandsModel;
using JalveVex.Framework.Model.Design;
using JalveVex.Framework.Drawing;
using JalveVex.Framework;

namespace JalveVex.Instrumentation.Model.Design {
    /// <summary>
    /// Internal class, used for changing control point value.
    /// </summary>
    [ExcludeDocumentation]
    public partial class PointDescriptor {
        private PropertyDescriptor property;
        /// <summary>
        /// Both expression fields start empty, so GetCommand compares against an empty string when
        /// no binding was stored.
        /// </summary>
        private string oldExpression=String.Empty;
        private string newExpression=String.Empty;
        private ControlPointAttribute attribute;
        private Vector oldPosition;
        /// <summary>
        /// This may be an Element or an ElementDesigner. GetPointType resolves either, but
        /// RememberPosition, SetLink and ResetLink act only on an Element.
        /// </summary>
        private object element;

        public PointDescriptor(PropertyDescriptor property, ControlPointAttribute attribute, object element) {
            this.property=property;
            this.attribute=attribute;
            this.element = element;
        }

        public PropertyDescriptor Property {
            get { return property; }
        }

        public ControlPointAttribute Attribute {
            get { return attribute; }
        }

        public object Element {
            get { return element; }
        }

        public Vector Position {
            get { return (Vector)property.GetValue(element); }
            set {
                // There is no case for PointType.Frozen, so setting the position of a frozen point
                // changes nothing.
                PointType type = GetPointType();
                switch (type) {
                    case PointType.Free:
                        property.SetValue(element, value);
                        break;
                    case PointType.Linked:
                        this.SetLink(value);
                        break;
                }
            }
        }

        public Vector OldPosition {
            get { return oldPosition; }
        }

        public string OldExpression {
            get { return oldExpression; }
        }

        public string NewExpression {
            get { return newExpression; }
        }

        public void RememberPosition() {
            Element element = this.element as Element;
            this.oldExpression = string.Empty;
            if (element!=null) {
                // The lookup is keyed by property name and gives null when no expression is bound,
                // which leaves oldExpression empty.
                ExpressionBinding binding = element.Expressions[property.Name];
                if (binding!=null) {
                    this.oldExpression = binding.Expression;
                }
            }
            this.oldPosition = (Vector)Property.GetValue(Element);
        }

        /// <summary>
        /// Возвращает команду на основе сохраненных данных точки.
        /// </summary>
        /// <returns></returns>
        public Command GetCommand() {
            PointType type = GetPointType();
            if (type == PointType.Linked) {
                CompositeCommand result = new CompositeCommand();
                // In linked mode the value change is recorded only if the position moved. Each
                // command is given the current value first and then the remembered one.
                if (this.oldPosition != Position) {
                    result.Commands.Add(new ChangePropertyCommand(Element, Property, Property.GetValue(Element), oldPosition));
                }
                if (oldExpression!=newExpression) {
                    // An expression change is recorded separately, through an
                    // ExpressionPropertyDescriptor wrapped around the same property.
                    result.Commands.Add(new ChangePropertyCommand(Element, new ExpressionPropertyDescriptor(Property), newExpression, oldExpression));
                }
                return result;
            } else {
                // Free and Frozen points always give a single property command, even when the
                // value has not changed.
                return new ChangePropertyCommand(Element, Property, Property.GetValue(Element), oldPosition);
            }
        }
        
        /// <summary>
        /// Создает для величины динамическое значение. Свойство задается радиусом, проходящим через точку.
        /// </summary>
        /// <param name="value"></param>
        public void SetLink(Vector value) {
            Element element = this.element as Element;
            if (element != null) {
                ILinkedSupported linked = GetLinked(element);
                if (linked!=null) {
                    // The nearest ILinkedSupported ancestor turns the point into a radius in
                    // internal units.
                    double newradius = linked.GetRadius(value);
                    Unit measureUnit = Unit.InternalUnit;
                    Instrument instrument = element.Instrument;
                    if (instrument != null) {
                        measureUnit = instrument.MeasureUnit;
                    }
                    // The radius is converted to the instrument's measure unit. The internal unit
                    // is used when the element has no instrument.
                    double realradius = Unit.Convert(newradius, Unit.InternalUnit, measureUnit);
                    // The invariant culture keeps a dot as the decimal separator. For example, a
                    // radius of 12.3456 in a unit whose ShortName is "mm" becomes "r(12.35mm)".
                    newExpression = "r(" + Math.Round(realradius, 2).ToString(System.Globalization.CultureInfo.InvariantCulture) + measureUnit.ShortName + ")";
                    // A new binding is added the first time; later drags rewrite the expression of
                    // the existing binding.
                    if (element.Expressions[property.Name] == null) {
                        element.Expressions.Add(new ExpressionBinding(property.Name, newExpression));
                    } else {
                        element.Expressions[property.Name].Expression = newExpression;
                    }
                    element.Recalculate();
                    element.Invalidate();
                }
            }
        }

        /// <summary>
        /// Удаляет у величины динамическое значение.
        /// </summary>
        public void ResetLink() {
            Element element = this.element as Element;
            if (element != null) {
                ILinkedSupported linked = GetLinked(element);
                
                ExpressionBinding binding = element.Expressions[property.Name];
                // The binding is removed only when a linked ancestor exists and CanModified
                // accepts the expression. Setting newExpression to empty lets GetCommand record
                // the removal.
                if (binding!=null && linked!=null && CanModified(binding.Expression)) {
                    newExpression = String.Empty;
                    element.Expressions.Remove(binding);
                    element.Recalculate();
                    element.Invalidate();
                }
            }
        }

        public PointType GetPointType() {
            Element element = this.element as Element;
            if (element == null) {
                // When a designer was passed in, the element it edits is classified instead.
                ElementDesigner designer = this.element as ElementDesigner;
                if (designer!=null) {
                    element = designer.Element as Element;
                }
            }
            PointType result = PointType.Free;
            if (element!=null) {
                ExpressionBinding binding = element.Expressions[property.Name];
                if (binding == null) {
                    // If the property itself has no binding, the first bound DependsOn property
                    // decides the type.
                    foreach (string dependProp in this.Attribute.DependsOn) {
                        binding=element.Expressions[dependProp];
                        if (binding!=null) {
                            break;
                        }
                    }
                }

                if (binding!=null) {
                    // A bound point is Frozen unless its expression can be modified and a linked
                    // ancestor exists, in which case it is Linked.
                    result = PointType.Frozen;
                    if (CanModified(binding.Expression) && (GetLinked(element) != null)) {
                        result = PointType.Linked;
                    }
                }
            }
            return result;
        }

        private ILinkedSupported GetLinked(Element element) {
            if (element!=null) {
                Composite linked = element.Parent;
                // Walks up the parent chain to the nearest ILinkedSupported composite; the result
                // is null if there is none.
                while (linked!=null && !(linked is ILinkedSupported)) {
                    linked = linked.Parent;
                }
                return linked as ILinkedSupported;
            } else {
                return null;
            }
        }

    }
}
