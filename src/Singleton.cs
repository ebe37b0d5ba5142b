using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	// The live scene object of this type. A scene without one gets it created, as the scene
	// would hold it (its serialized fields filled the stand-in's way).
	public static T Instance {
		get {
			if (!HasInstance)
				instance = EngineHost.CreateSceneObject(typeof(T).Name, null, typeof(T)).GetComponent<T>();
			return instance;
		}
	}

	public static bool HasInstance {
		get {
			if (instance == null)
				instance = FindObjectOfType<T>();
			return instance != null;
		}
	}
}
