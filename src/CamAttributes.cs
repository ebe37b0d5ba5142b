/*
 * A component that holds one Animator reference, CamAlignNodeAnim, set on the scene object.
 */
using UnityEngine;

public class CamAttributes : MonoBehaviour
{
	public Animator CamAlignNodeAnim;
}
