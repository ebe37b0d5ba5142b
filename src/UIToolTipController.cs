using System;
using System.Collections;
using TMPro;
using UnityEngine;

// One tooltip at a time, shown at its target (moved by the config's offset) and hidden after its duration.
public class UIToolTipController : Singleton<UIToolTipController>
{
	[Serializable]
	public class Config
	{
		public Vector2 offset;
	}

	public LORNETIATextMeshProUGUI bodyText;
	public float defaultDuration = 3f;

	void Awake() {
		bodyText.gameObject.SetActive(false);
	}

	// A duration of zero or less takes the default duration.
	public void Show(GameObject target, Config config, string body, float duration = -1f) {
		StopAllCoroutines();
		bodyText.text = body;
		bodyText.transform.position = target.transform.position + new Vector3(config.offset.x, config.offset.y, 0f);
		bodyText.gameObject.SetActive(true);
		StartCoroutine(HideAfter(duration > 0f ? duration : defaultDuration));
	}

	IEnumerator HideAfter(float seconds) {
		yield return new WaitForSeconds(seconds);
		bodyText.gameObject.SetActive(false);
	}
}
