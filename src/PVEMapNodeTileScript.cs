/*
 * An empty Unity component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PVEMapNodeTileScript : MonoBehaviour
{
}
