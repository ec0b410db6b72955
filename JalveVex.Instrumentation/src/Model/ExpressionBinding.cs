using System.ComponentModel;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Binds a property of an element, by name, to an expression that Element.Recalculate
	/// evaluates.
	/// </summary>
	public class ExpressionBinding
	{
		#region Fields

		private string propertyName = string.Empty;
		private string expression = string.Empty;

		#endregion

		#region Constructors

		public ExpressionBinding()
		{
		}

		public ExpressionBinding(string propertyName, string expression)
		{
			this.propertyName = propertyName;
			this.expression = expression;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name of the bound property
		/// </summary>
		[XSerializable]
		[DefaultValue("")]
		public string PropertyName
		{
			get
			{
				return propertyName;
			}
			set
			{
				propertyName = value;
			}
		}

		/// <summary>
		/// Gets or sets the expression text
		/// </summary>
		[XSerializable]
		[DefaultValue("")]
		public string Expression
		{
			get
			{
				return expression;
			}
			set
			{
				expression = value;
			}
		}

		#endregion
	}
}
