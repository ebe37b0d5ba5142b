using System;
using UnityEngine;
using UnityEngine.UI;

public class LORNETIAResourceManager : LORNETIASingleton<LORNETIAResourceManager>
{
	public UnityEngine.Object LoadResource(string path, Type type) {
		return Resources.Load(path, type);
	}

	// Loads the loose texture at path and shows it on the image as a sprite; with nothing at the
	// path the image gets the fallback sprite. onLoaded gets the path, the texture and the param.
	public void LoadOnDemandLooseTextureToImage(string path, Image inImage, Action<string, Texture, object> onLoaded = null, object onLoadedParam = null,
		bool clearPrevious = false, bool enableImage = true, Sprite fallbackSprite = null) {
		if (clearPrevious)
			inImage.sprite = null;
		Texture2D texture = string.IsNullOrEmpty(path) ? null : Resources.Load<Texture2D>(path);
		if (texture != null)
			inImage.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
		else if (fallbackSprite != null)
			inImage.sprite = fallbackSprite;
		if (enableImage)
			inImage.enabled = true;
		if (onLoaded != null)
			onLoaded(path, texture, onLoadedParam);
	}
}
