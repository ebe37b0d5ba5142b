using UnityEngine;

public static class HSVColorUtility
{
	// Moves the colour's brightness (HSV value) by amount, keeping hue and alpha; with desaturate the
	// saturation moves the other way, so a brighter colour also pales.
	public static Color popLumHSV(Color color, float amount, bool desaturate)
	{
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		float delta = max - min;
		float h = 0f;
		if (delta > 0f)
		{
			if (max == color.r)
				h = (color.g - color.b) / delta;
			else if (max == color.g)
				h = 2f + (color.b - color.r) / delta;
			else
				h = 4f + (color.r - color.g) / delta;
			h = (h / 6f + 1f) % 1f;
		}
		float s = max > 0f ? delta / max : 0f;
		float v = Mathf.Clamp01(max + amount);
		if (desaturate)
			s = Mathf.Clamp01(s - amount);
		float sector = h * 6f;
		int i = Mathf.FloorToInt(sector) % 6;
		float f = sector - Mathf.FloorToInt(sector);
		float p = v * (1f - s), q = v * (1f - s * f), t = v * (1f - s * (1f - f));
		float[] rgb = i == 0 ? new[] { v, t, p } : i == 1 ? new[] { q, v, p } : i == 2 ? new[] { p, v, t } : i == 3 ? new[] { p, q, v } : i == 4 ? new[] { t, p, v } : new[] { v, p, q };
		return new Color(rgb[0], rgb[1], rgb[2], color.a);
	}
}
