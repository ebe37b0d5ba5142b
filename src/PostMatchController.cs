using UnityEngine;

// The classic post-match panel, kept for when the r16 panel is switched off.
public class PostMatchController : MonoBehaviour
{
}
