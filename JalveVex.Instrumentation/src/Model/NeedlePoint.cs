using System.ComponentModel;
using JalveVex.Framework.Serialization;

namespace JalveVex.Instrumentation.Model
{
	/// <summary>
	/// Width of a needle at a portion (0..1) of its length
	/// </summary>
	public class NeedlePoint
	{
		#region Fields

		private double width = 10;
		private double portion = 0.5;

		#endregion

		#region Properties

		[XSerializable]
		[DefaultValue(10.0)]
		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		[XSerializable]
		[DefaultValue(0.5)]
		public double Portion
		{
			get
			{
				return portion;
			}
			set
			{
				portion = value;
			}
		}

		#endregion
	}
}
