/*
 * Converts a hue, saturation and value to an opaque Unity Color with the usual six-sector HSV
 * formula.
 */
using UnityEngine;

public static class ColorHSV
{
	/// <summary>
	/// Hue 0 to 360, saturation and value 0 to 255, to an opaque colour.
	/// </summary>
	public static Color FromHsv(int h, int s, int v)
	{
		// The double modulo maps any hue into 0 to 360: -30 becomes 330, which is 5.5, so sector
		// 5.
		float hue = ((h % 360) + 360) % 360 / 60f;
		float sat = s / 255f;
		float val = v / 255f;
		int sector = (int)hue;
		float f = hue - sector;
		float p = val * (1 - sat);
		float q = val * (1 - sat * f);
		float t = val * (1 - sat * (1 - f));
		switch (sector)
		{
			case 0: return new Color(val, t, p);
			case 1: return new Color(q, val, p);
			case 2: return new Color(p, val, t);
			case 3: return new Color(p, q, val);
			case 4: return new Color(t, p, val);
			default: return new Color(val, p, q);
		}
	}
}
