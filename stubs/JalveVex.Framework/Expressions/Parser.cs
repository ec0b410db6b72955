// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Expressions
{
	/// <summary>
	/// Parses the expression language: numbers (with an optional unit suffix such as 5px, converted
	/// to the internal unit), "strings", names, a.b members, calls f(x, y), unary -, * / + - and
	/// parentheses.
	/// </summary>
	public class Parser
	{
		string text;
		int pos;

		/// <summary>
		/// Returns the expression tree, or an ErrorExp when the text is not valid.
		/// </summary>
		public Exp Parse(string text)
		{
			this.text = text ?? "";
			pos = 0;
			try
			{
				Exp result = ParseBinary(0);
				SkipSpaces();
				if (pos < this.text.Length)
					throw Error("Unexpected '" + this.text[pos] + "'");
				return result;
			}
			catch (Exception e)
			{
				return new ErrorExp(e.Message);
			}
		}

		static readonly string[] levels = { "+-", "*/" };

		Exp ParseBinary(int level)
		{
			if (level == levels.Length)
				return ParseUnary();
			Exp left = ParseBinary(level + 1);
			char op;
			while ((op = TakeOperator(levels[level])) != '\0')
				left = new BinaryExp(op, left, ParseBinary(level + 1));
			return left;
		}

		Exp ParseUnary()
		{
			if (Take('-'))
				return new UnaryExp(ParseUnary());
			Exp exp = ParsePrimary();
			while (Take('.'))
				exp = new MemberExp(exp, ReadName());
			return exp;
		}

		Exp ParsePrimary()
		{
			SkipSpaces();
			if (pos >= text.Length)
				throw Error("Unexpected end of expression");
			char c = text[pos];
			if (char.IsDigit(c) || c == '.')
				return ParseNumber();
			if (c == '"')
			{
				int end = text.IndexOf('"', pos + 1);
				if (end < 0)
					throw Error("Unterminated string");
				string s = text.Substring(pos + 1, end - pos - 1);
				pos = end + 1;
				return new AtomExp(s);
			}
			if (Take('('))
			{
				Exp inner = ParseBinary(0);
				Expect(')');
				return inner;
			}
			string name = ReadName();
			if (Take('('))
			{
				List<Exp> args = new List<Exp>();
				if (!Take(')'))
				{
					do
						args.Add(ParseBinary(0));
					while (Take(','));
					Expect(')');
				}
				return new CallExp(name, args);
			}
			return new NameExp(name);
		}

		Exp ParseNumber()
		{
			int start = pos;
			while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
				pos++;
			double value;
			if (!double.TryParse(text.Substring(start, pos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value))
				throw Error("Invalid number '" + text.Substring(start, pos - start) + "'");
			if (pos < text.Length && char.IsLetter(text[pos]))
			{
				string suffix = ReadName();
				Unit unit = Unit.FromShortName(suffix);
				if (unit == null)
					throw Error("Unknown unit '" + suffix + "'");
				value = Unit.Convert(value, unit, Unit.InternalUnit);
			}
			return new AtomExp(value);
		}

		string ReadName()
		{
			SkipSpaces();
			int start = pos;
			if (pos < text.Length && (char.IsLetter(text[pos]) || text[pos] == '_'))
				while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
					pos++;
			if (pos == start)
				throw Error(pos < text.Length ? "Unexpected '" + text[pos] + "'" : "Unexpected end of expression");
			return text.Substring(start, pos - start);
		}

		char TakeOperator(string ops)
		{
			SkipSpaces();
			if (pos < text.Length && ops.IndexOf(text[pos]) >= 0)
				return text[pos++];
			return '\0';
		}

		bool Take(char c)
		{
			SkipSpaces();
			if (pos < text.Length && text[pos] == c)
			{
				pos++;
				return true;
			}
			return false;
		}

		void Expect(char c)
		{
			if (!Take(c))
				throw Error("'" + c + "' expected");
		}

		void SkipSpaces()
		{
			while (pos < text.Length && char.IsWhiteSpace(text[pos]))
				pos++;
		}

		FormatException Error(string message)
		{
			return new FormatException(message + " at position " + (pos + 1));
		}
	}
}
