using System.Globalization;

namespace OwlCodeExtensions
{
	/// <summary>
	/// Number parsing of table cells and XML texts.
	/// </summary>
	public static class OwlStringExtensions
	{
		public static int ToInt(this string s)
		{
			return int.Parse(s, CultureInfo.InvariantCulture);
		}

		public static double ToDouble(this string s)
		{
			return double.Parse(s, CultureInfo.InvariantCulture);
		}

		public static float ToSingle(this string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}
