using System;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Represents a descriptor that defines property calculateable
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class CalculableAttribute: Attribute
	{
        /// <summary>
        /// True marks the property as one that can take a calculated value; false explicitly marks
        /// it as not calculable.
        /// </summary>
        private bool isCalculable;

		/// <summary>
		/// Creates new instance of the attribute
		/// </summary>
		public CalculableAttribute(): this(true)
		{
		}
		/// <summary>
		/// Creates new instance of the attribute
		/// </summary>
        public CalculableAttribute(bool isCalculable)
		{
            this.isCalculable = isCalculable;
		}

        /// <summary>
        /// Gets a value indicating whether the property is calculateable
        /// </summary>
        public bool IsCalculable
        {
            get { return isCalculable; }
        }
        /// <summary>
        /// Determines whether this instance matches the given object
        /// </summary>
        /// <param name="obj">An object for comparing</param>
        /// <returns>true if this attribute is one ; otherwise false</returns>
        public override bool Match(object obj)
        {
            // Any other attribute type, or null, never matches.
            if  (!(obj is CalculableAttribute))
            {
                return false;
            }
            // Two instances match when their flags agree, so Yes matches every bare [Calculable].
            return this.isCalculable == ((CalculableAttribute)obj).IsCalculable;
        }


		/// <summary>
		/// Gets CalculableAttribute instance with calculable enabled
		/// </summary>
        public static CalculableAttribute Yes
        {
            get
            {
                return yes;
            }
        }
        /// <summary>
        /// A shared instance is used for comparisons, so it is created once.
        /// </summary>
        private static CalculableAttribute yes = new CalculableAttribute(true);

	}
}
