/*
 * Forwards a pointer click on this object to its MapCylinderNodeScript, but drops the click while
 * the tutorial is incomplete and IgnoreButtonInput is locked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapCylinderNodeEventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
        // The lock only matters before the tutorial finishes; after that, clicks pass through even
        // when locked.
        if (!Singleton<TutorialController>.Instance.IsFTUEComplete())
        {
            IgnoreButtonInput lockInput = GetComponent<IgnoreButtonInput>();
            if (lockInput != null)
            {
                if (lockInput.Lock == true)
                {
                    return;
                }
            }
        }

        // Without a node script, the click does nothing.
        MapCylinderNodeScript node = GetComponent<MapCylinderNodeScript>();
        if (node != null)
        {
            node.OnClickQuestNode(false, true);
        }
	}
}
