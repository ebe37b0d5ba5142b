using UnityEngine;

// Holds the post-match panels; a panel is loaded from its prefab (named after its controller) when first
// asked for.
public class PostMatchPanelLoader : Singleton<PostMatchPanelLoader>
{
	public T GetController<T>() where T : MonoBehaviour
	{
		T[] loaded = GetComponentsInChildren<T>(true);
		return loaded.Length > 0 ? loaded[0] : Instantiate(Resources.Load<T>(typeof(T).Name), transform);
	}
}
