using UnityEngine;

// Game randomness on the engine's seeded generator.
public static class LORNETIARandom
{
	public static int GetRandomIndex(int count) {
		return Random.Range(0, count);
	}

	public static float GetValue(float min, float max) {
		return Random.Range(min, max);
	}
}
