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
	/// Member access "a.b": a public property of the value of a.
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
			foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (property.Name == name && property.GetIndexParameters().Length == 0)
					return property.GetValue(value, null);
			throw new InvalidOperationException("'" + value.GetType().Name + "' has no member '" + name + "'");
		}
	}

	/// <summary>
	/// Unary minus on a number.
	/// </summary>
	class UnaryExp : Exp
	{
		readonly Exp operand;

		public UnaryExp(Exp operand)
		{
			this.operand = operand;
		}

		public override object Evaluate(IExpressionContext context)
		{
			return -AtomExp.ToDouble(operand.Evaluate(context));
		}
	}

	/// <summary>
	/// + - * / on numbers, and a vector divided by a number.
	/// </summary>
	class BinaryExp : Exp
	{
		readonly char op;
		readonly Exp left, right;

		public BinaryExp(char op, Exp left, Exp right)
		{
			this.op = op;
			this.left = left;
			this.right = right;
		}

		public override object Evaluate(IExpressionContext context)
		{
			object a = left.Evaluate(context);
			double y = AtomExp.ToDouble(right.Evaluate(context));
			if (a is Vector && op == '/')
				return (Vector)a / y;
			double x = AtomExp.ToDouble(a);
			switch (op)
			{
				case '+': return x + y;
				case '-': return x - y;
				case '*': return x * y;
			}
			return x / y;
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
				return args[(bool)args[0].Evaluate(context) ? 1 : 2].Evaluate(context);
			object[] values = new object[args.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = args[i].Evaluate(context);
			if (string.Equals(name, "format", StringComparison.OrdinalIgnoreCase))
				return ((IFormattable)values[0]).ToString((string)values[1], CultureInfo.InvariantCulture);
			return context.GetFunction(name).Evaluate(name, values);
		}
	}
}
