using System;

// Level of detail by device: the host the stand-in runs on counts as a high-end device.
public static class KFFLODManager
{
	public static bool IsLowEndDevice() {
		return false;
	}

	public static bool IsAndroidDevice() {
		return OperatingSystem.IsAndroid();
	}
}
