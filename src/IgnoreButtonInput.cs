/*
 * Holds one public Lock flag on a GameObject for other components to read.
 */
using UnityEngine;

public class IgnoreButtonInput : MonoBehaviour
{
	public bool Lock;
}
