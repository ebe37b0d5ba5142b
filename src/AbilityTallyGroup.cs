/*
 * Holds inspector-assigned tally objects, checkmarks and their show and hide tweens.
 */
using UnityEngine;

public class AbilityTallyGroup : MonoBehaviour
{
    public GameObject[] tallyObjects;
    public GameObject[] checkmarks;
    public UITweenController[] showTween;
    public UITweenController[] hideTween;
}
