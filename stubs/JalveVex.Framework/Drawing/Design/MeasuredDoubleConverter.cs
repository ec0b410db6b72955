// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using System;
using System.ComponentModel;
using System.Globalization;
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Drawing.Design
{
	/// <summary>
	/// Shows a length held in internal units in the unit of the IMeasureUnitService (if the context offers one),
	/// with its short name; the text may carry any unit's short name. Without the service it is a DoubleConverter.
	/// </summary>
	public class MeasuredDoubleConverter : DoubleConverter
	{
		static Unit GetUnit(ITypeDescriptorContext context)
		{
			IMeasureUnitService service = context == null ? null : context.GetService(typeof(IMeasureUnitService)) as IMeasureUnitService;
			return service == null ? null : service.MeasureUnit;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			Unit unit = GetUnit(context);
			if (text == null || unit == null)
				return base.ConvertFrom(context, culture, value);
			text = text.Trim();
			foreach (Unit u in Unit.All)
				if (text.EndsWith(u.ShortName, StringComparison.OrdinalIgnoreCase))
				{
					unit = u;
					text = text.Substring(0, text.Length - u.ShortName.Length);
					break;
				}
			double number = (double)base.ConvertFrom(context, culture, text.Trim());
			return Unit.Convert(number, unit, Unit.InternalUnit);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Unit unit = GetUnit(context);
			if (destinationType != typeof(string) || unit == null || !(value is double))
				return base.ConvertTo(context, culture, value, destinationType);
			double number = Math.Round(Unit.Convert((double)value, Unit.InternalUnit, unit), 4);
			return number.ToString(culture ?? CultureInfo.CurrentCulture) + " " + unit.ShortName;
		}
	}
}
