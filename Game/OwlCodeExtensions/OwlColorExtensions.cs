using System.Globalization;
using UnityEngine;

namespace OwlCodeExtensions
{
	public static class OwlColorExtensions
	{
		/// <summary>
		/// The colour of a hex text "RRGGBB" (no "#"), fully opaque.
		/// </summary>
		public static Color StringColor(string hex)
		{
			int r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
			int g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
			int b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
			return new Color(r / 255f, g / 255f, b / 255f);
		}
	}
}
