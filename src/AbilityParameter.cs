/*
 * Declares one plain class with no fields, methods or base type.
 */
using UnityEngine;

/// <summary>
/// Not derived from MonoBehaviour, so it cannot be attached to GameObjects.
/// </summary>
public class AbilityParameter {
}
