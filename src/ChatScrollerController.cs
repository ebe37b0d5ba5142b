using System;
using System.Collections;
using UnityEngine;

// The chat list: a message tile per entry (a trainer share tile for shared builds). Scrolling up to
// the top loads the channel's older page, with the load status reported while it is on its way.
public class ChatScrollerController : ScrollerController
{
	public FactionMessageTileController messageTilePrefab;
	public FactionTrainerShareTileScript trainerShareTilePrefab;

	public ChatChannel loadMore;

	public event Action<bool> OnLoadStatusChanged;

	bool loading;

	protected override GameObject GetCellPrefab(ScrollerDataBase item)
	{
		if (((ChatEntryData)item).chatInfo is TrainerBuildsChatEntry)
			return trainerShareTilePrefab.gameObject;
		return messageTilePrefab.gameObject;
	}

	protected override void PopulateCell(GameObject cell, ScrollerDataBase item)
	{
		cell.GetComponent<FactionMessageTileControllerBase>().Populate((FactionMessageTileData)item);
	}

	protected override void OnReachedTop()
	{
		if (loadMore != null && !loading)
			StartCoroutine(LoadMore());
	}

	IEnumerator LoadMore()
	{
		loading = true;
		SetLoadStatus(true);
		// The older page comes back from the network on a later frame.
		yield return null;
		loadMore.LoadMore();
		loading = false;
		SetLoadStatus(false);
	}

	void SetLoadStatus(bool isLoading)
	{
		if (OnLoadStatusChanged != null)
			OnLoadStatusChanged(isLoading);
	}
}
