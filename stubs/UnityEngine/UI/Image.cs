// Stand-in for UnityEngine.UI.Image (a sprite drawn on the UI, optionally filled part way).
using System.Globalization;
using System.Text;

namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}

		internal override void Describe(StringBuilder sb)
		{
			if (!enabled)
				return;
			if (sprite != null)
				sb.Append(" [").Append(sprite.name).Append(']');
			if (fill != 1f)
				sb.Append(" fill=").Append(fill.ToString("0.00", CultureInfo.InvariantCulture));
			base.Describe(sb);
		}
	}
}
