using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// A click the prefab or scene wires to a method of one of its scripts (the engine's persistent call);
// it is copied with its object, the target pointing at the copy's script.
public class ClickBinding : MonoBehaviour, IPointerClickHandler
{
	public MonoBehaviour target;
	public string method;

	public void OnPointerClick(PointerEventData eventData)
	{
		Button button = GetComponent<Button>();
		if (button == null || button.interactable)
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public).Invoke(target, null);
		}
	}
}
