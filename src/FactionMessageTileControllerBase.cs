using UnityEngine;

// A chat tile: Populate shows an entry, and each frame the parts that change with time are updated.
public abstract class FactionMessageTileControllerBase : MonoBehaviour
{
	public FactionMessageTileData data;

	public void Populate(FactionMessageTileData tileData)
	{
		data = tileData;
		data.tile = this;
		PopulateImpl();
		UpdateImpl();
	}

	void Update()
	{
		if (data != null)
			UpdateImpl();
	}

	protected abstract void PopulateImpl();

	protected abstract void UpdateImpl();
}
