// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
using JalveVex.Framework.Drawing;

namespace JalveVex.Framework.Drawing.Design
{
	/// <summary>
	/// Design service that tells in which unit lengths are shown to the user.
	/// </summary>
	public interface IMeasureUnitService
	{
		Unit MeasureUnit { get; set; }
	}

	/// <summary>
	/// Holds the unit lengths are shown in; the internal unit until set.
	/// </summary>
	public class MeasureUnitService : IMeasureUnitService
	{
		Unit measureUnit = Unit.InternalUnit;

		public Unit MeasureUnit
		{
			get { return measureUnit; }
			set { measureUnit = value; }
		}
	}
}
