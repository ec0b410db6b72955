// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Expressions
{
	/// <summary>
	/// A node of a parsed expression.
	/// </summary>
	public abstract class Exp
	{
		public abstract object Evaluate(IExpressionContext context);
	}

	/// <summary>
	/// The result of parsing invalid text; evaluating it throws the parse error.
	/// </summary>
	public class ErrorExp : Exp
	{
		readonly string message;

		internal ErrorExp(string message)
		{
			this.message = message;
		}

		public override object Evaluate(IExpressionContext context)
		{
			throw new InvalidOperationException(message);
		}
	}

	/// <summary>
	/// A constant value (number, unit literal, string).
	/// </summary>
	public class AtomExp : Exp
	{
		readonly object value;

		internal AtomExp(object value)
		{
			this.value = value;
		}

		public override object Evaluate(IExpressionContext context)
		{
			return value;
		}

		/// <summary>
		/// Converts a value to the given type with the invariant culture.
		/// </summary>
		public static object CastType(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (value is string)
				return TypeDescriptor.GetConverter(type).ConvertFromInvariantString((string)value);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			TypeConverter converter = TypeDescriptor.GetConverter(type);
			if (converter.CanConvertFrom(value.GetType()))
				return converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
			return TypeDescriptor.GetConverter(value).ConvertTo(null, CultureInfo.InvariantCulture, value, type);
		}

		internal static double ToDouble(object value)
		{
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		internal static bool ToBool(object value)
		{
			return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// A name resolved by the context.
	/// </summary>
	class NameExp : Exp
	{
		readonly string name;

		public NameExp(string name)
		{
			this.name = name;
		}

		public override object Evaluate(IExpressionContext context)
		{
			return context.GetObject(name);
		}
	}

	/// <summary>
	/// Member access "a.b": a public property, else a public field, of the value of a.
	/// </summary>
	class MemberExp : Exp
	{
		readonly Exp target;
		readonly string name;

		public MemberExp(Exp target, string name)
		{
			this.target = target;
			this.name = name;
		}

		public override object Evaluate(IExpressionContext context)
		{
			object value = target.Evaluate(context);
			if (value == null)
				throw new InvalidOperationException("Cannot read '" + name + "' of null");
			foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (property.Name == name && property.GetIndexParameters().Length == 0)
					return property.GetValue(value, null);
			FieldInfo field = value.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field != null)
				return field.GetValue(value);
			throw new InvalidOperationException("'" + value.GetType().Name + "' has no member '" + name + "'");
		}
	}

	/// <summary>
	/// Unary minus and logical not.
	/// </summary>
	class UnaryExp : Exp
	{
		readonly string op;
		readonly Exp operand;

		public UnaryExp(string op, Exp operand)
		{
			this.op = op;
			this.operand = operand;
		}

		public override object Evaluate(IExpressionContext context)
		{
			object value = operand.Evaluate(context);
			if (op == "!")
				return !AtomExp.ToBool(value);
			if (value is Vector)
				return (Vector)value * -1.0;
			return -AtomExp.ToDouble(value);
		}
	}

	/// <summary>
	/// Arithmetic on numbers and vectors, string concatenation, comparisons and lazy && ||.
	/// </summary>
	class BinaryExp : Exp
	{
		readonly string op;
		readonly Exp left, right;

		public BinaryExp(string op, Exp left, Exp right)
		{
			this.op = op;
			this.left = left;
			this.right = right;
		}

		public override object Evaluate(IExpressionContext context)
		{
			object a = left.Evaluate(context);
			if (op == "&&")
				return AtomExp.ToBool(a) && AtomExp.ToBool(right.Evaluate(context));
			if (op == "||")
				return AtomExp.ToBool(a) || AtomExp.ToBool(right.Evaluate(context));
			object b = right.Evaluate(context);
			switch (op)
			{
				case "==": return AreEqual(a, b);
				case "!=": return !AreEqual(a, b);
				case "<": return Compare(a, b) < 0;
				case ">": return Compare(a, b) > 0;
				case "<=": return Compare(a, b) <= 0;
				case ">=": return Compare(a, b) >= 0;
			}
			if (op == "+" && (a is string || b is string))
				return Convert.ToString(a, CultureInfo.InvariantCulture) + Convert.ToString(b, CultureInfo.InvariantCulture);
			if (a is Vector && b is Vector)
			{
				if (op == "+")
					return (Vector)a + (Vector)b;
				if (op == "-")
					return (Vector)a - (Vector)b;
			}
			else if (a is Vector)
			{
				if (op == "*")
					return (Vector)a * AtomExp.ToDouble(b);
				if (op == "/")
					return (Vector)a / AtomExp.ToDouble(b);
			}
			else if (b is Vector)
			{
				if (op == "*")
					return (Vector)b * AtomExp.ToDouble(a);
			}
			else
			{
				double x = AtomExp.ToDouble(a), y = AtomExp.ToDouble(b);
				switch (op)
				{
					case "+": return x + y;
					case "-": return x - y;
					case "*": return x * y;
					case "/": return x / y;
				}
			}
			throw new InvalidOperationException("Operator '" + op + "' cannot be applied to these operands");
		}

		static bool IsNumber(object value)
		{
			return value is IConvertible && !(value is string);
		}

		static bool AreEqual(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b))
				return AtomExp.ToDouble(a) == AtomExp.ToDouble(b);
			return Equals(a, b);
		}

		static int Compare(object a, object b)
		{
			if (a is string && b is string)
				return string.CompareOrdinal((string)a, (string)b);
			return AtomExp.ToDouble(a).CompareTo(AtomExp.ToDouble(b));
		}
	}

	/// <summary>
	/// A function call: built-in if (lazy) and format, else the context's function.
	/// </summary>
	class CallExp : Exp
	{
		readonly string name;
		readonly List<Exp> args;

		public CallExp(string name, List<Exp> args)
		{
			this.name = name;
			this.args = args;
		}

		public override object Evaluate(IExpressionContext context)
		{
			if (string.Equals(name, "if", StringComparison.OrdinalIgnoreCase))
			{
				if (args.Count != 3)
					throw new InvalidOperationException("if needs 3 arguments");
				return args[AtomExp.ToBool(args[0].Evaluate(context)) ? 1 : 2].Evaluate(context);
			}
			object[] values = new object[args.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = args[i].Evaluate(context);
			if (string.Equals(name, "format", StringComparison.OrdinalIgnoreCase))
			{
				if (values.Length != 2)
					throw new InvalidOperationException("format needs 2 arguments");
				IFormattable formattable = values[0] as IFormattable;
				string format = Convert.ToString(values[1], CultureInfo.InvariantCulture);
				return formattable != null ? formattable.ToString(format, CultureInfo.InvariantCulture) : Convert.ToString(values[0], CultureInfo.InvariantCulture);
			}
			IFunction function = context.GetFunction(name);
			if (function == null)
				throw new InvalidOperationException("Unknown function '" + name + "'");
			return function.Evaluate(name, values);
		}
	}
}
