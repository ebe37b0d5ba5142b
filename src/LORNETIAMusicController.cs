using System.Collections;
using UnityEngine;

public class LORNETIAMusicController : Singleton<LORNETIAMusicController>
{
	public PlayList[] playLists;

	// Plays the playlist's tracks in order, from the start again when it loops; an index the
	// scene holds no playlist for leaves the music off.
	public void StartPlayListMusic(int index) {
		StopAllCoroutines();
		if (index >= 0 && index < playLists.Length)
			StartCoroutine(PlayTracks(playLists[index]));
	}

	IEnumerator PlayTracks(PlayList playList) {
		AudioSource source = GetComponent<AudioSource>() ?? gameObject.AddComponent<AudioSource>();
		do {
			foreach (string track in playList.list) {
				AudioClip clip = Resources.Load<AudioClip>(track);
				source.PlayOneShot(clip);
				yield return new WaitForSeconds(clip.length);
			}
		} while (playList.loop && playList.list.Length > 0);
	}
}
