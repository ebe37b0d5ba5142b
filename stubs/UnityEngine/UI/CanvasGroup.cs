// Stand-in for UnityEngine.CanvasGroup (fades a UI subtree as a whole).
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		float groupAlpha = 1f;

		public float alpha
		{
			get { return groupAlpha; }
			set { groupAlpha = Mathf.Clamp01(value); }
		}

		internal override void Describe(StringBuilder sb)
		{
			if (enabled && groupAlpha != 1f)
				sb.Append(" alpha=").Append(Graphic.Num(groupAlpha));
		}
	}
}
