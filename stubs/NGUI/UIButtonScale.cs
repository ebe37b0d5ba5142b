// Stand-in for NGUI's UIButtonScale (the press-scale effect; src only switches it on and off).
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
