/// <summary>
/// Creates the one shared T on the first Instance access and returns that same object afterwards.
/// </summary>
public class LORNETIASingleton<T> where T : class, new()
{
	static T instance;

	public static T Instance {
		get { return instance ?? (instance = new T()); }
	}
}
