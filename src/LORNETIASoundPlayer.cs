/*
 * Plays every clip through the object's AudioSource and adds one if none exists. Each one-shot
 * sets the source's pitch first. Each looping clip runs in its own coroutine keyed by the clip, so
 * the same clip cannot loop twice at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Sound effects on one AudioSource. A one-shot played with raisePitch goes up a step each time its
// clip repeats (cascading matches), until ResetSFXPitchList.
public class LORNETIASoundPlayer : Singleton<LORNETIASoundPlayer>
{
	const float PitchStep = 0.05f;

	public AudioClip errorSound;

	readonly Dictionary<AudioClip, float> sfxPitchList = new Dictionary<AudioClip, float>();
	readonly Dictionary<AudioClip, Coroutine> loopSounds = new Dictionary<AudioClip, Coroutine>();

	AudioSource Source {
		get {
			AudioSource source = GetComponent<AudioSource>();
			return source != null ? source : gameObject.AddComponent<AudioSource>();
		}
	}

	public void PlayOneShot(AudioClip clip, bool raisePitch = false) {
		float pitch = 1f;
		// For example, the first raised play of a clip is at 1.0, then 1.05, then 1.10, until
		// ResetSFXPitchList clears the table.
		if (raisePitch && clip != null) {
			if (sfxPitchList.TryGetValue(clip, out pitch))
				pitch += PitchStep;
			else
				pitch = 1f;
			sfxPitchList[clip] = pitch;
		}
		// A play without raisePitch sets the pitch back to 1.
		Source.pitch = pitch;
		Source.PlayOneShot(clip);
	}

	public void Play(AudioClip clip) {
		PlayOneShot(clip);
	}

	public void PlayErrorSound() {
		PlayOneShot(errorSound);
	}

	public void ResetSFXPitchList() {
		sfxPitchList.Clear();
	}

	// Repeats the clip until StopLoopSound.
	public void PlayLoopSound(AudioClip clip) {
		if (clip != null && !loopSounds.ContainsKey(clip))
			loopSounds[clip] = StartCoroutine(Loop(clip));
	}

	public void StopLoopSound(AudioClip clip) {
		Coroutine loop;
		if (clip != null && loopSounds.TryGetValue(clip, out loop)) {
			StopCoroutine(loop);
			loopSounds.Remove(clip);
		}
	}

	IEnumerator Loop(AudioClip clip) {
		while (true) {
			Source.PlayOneShot(clip);
			// Waits the clip's length, so the repeats do not overlap.
			yield return new WaitForSeconds(clip.length);
		}
	}
}
