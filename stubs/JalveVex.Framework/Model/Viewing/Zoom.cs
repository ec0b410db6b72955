// Replacement for the maker's JalveVex framework library (not available): only the members this library calls.
namespace JalveVex.Framework.Model.Viewing
{
	/// <summary>
	/// The zoom of a view (1 = natural size).
	/// </summary>
	public class Zoom
	{
		double scale;

		public Zoom(double scale)
		{
			this.scale = scale;
		}

		public double Scale
		{
			get { return scale; }
		}
	}
}
