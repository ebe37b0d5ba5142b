/*
 * Shows or hides a fade image for a slot, first moving it among its siblings so it renders behind
 * the wrestler tile.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PVPOffensiveSSSlot : MonoBehaviour
{
    public static int SelectedSlot;

    public int Slot;

    public Image BlackFadeGroup;

    public GameObject WrestlerTileObj;

    public void ShowBlackFade(bool show)
    {
        WrestlerTileScript wts = transform.parent.GetComponentInChildren<WrestlerTileScript>();
        int pos = wts.transform.GetSiblingIndex();
        // Any sibling index below the tile's places the fade earlier in draw order, and earlier UI
        // siblings render underneath.
        BlackFadeGroup.transform.SetSiblingIndex(pos - 1);
        BlackFadeGroup.gameObject.SetActive(show);
    }
}
