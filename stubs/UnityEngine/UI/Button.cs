// Stand-in for UnityEngine.UI.Button (a clickable UI element).
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour, IPointerClickHandler
	{
		// Kept outside the fields, so a clone gets its own listeners (Unity does not copy runtime listeners).
		static readonly ConditionalWeakTable<Button, UnityEvent> clickEvents = new ConditionalWeakTable<Button, UnityEvent>();

		public bool interactable { get; set; } = true;

		public UnityEvent onClick
		{
			get { return clickEvents.GetValue(this, b => new UnityEvent()); }
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (interactable)
				onClick.Invoke();
		}

		internal override void Describe(StringBuilder sb)
		{
			if (!enabled)
				return;
			sb.Append(" (button)");
			if (!interactable)
				sb.Append(" (disabled)");
		}
	}
}
