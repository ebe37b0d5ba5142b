/*
 * Loads shared UI sprites from Resources by joining a folder prefix with a name or gem type, and
 * maps gem types to display colours. Gem sprite names use the enum's name plus a suffix, while the
 * class gem icon uses the numeric index from GetGemTypeIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class SharedSpritesHolder : Singleton<SharedSpritesHolder>
{
	const string WrestlerPortraitPath = "UI/Wrestlers/";
	const string ClassGemPath = "ODL/ClassGems/ClassGem_";
	const string GemSpritePath = "UI/Gems/Gem_";

	public Sprite GetWrestlerPortrait(string portraitName) {
		return Resources.Load<Sprite>(WrestlerPortraitPath + portraitName);
	}

	public Sprite GetWrestlerPortrait(WrestlerData wrestler) {
		// The portrait is looked up by the wrestler's ID.
		return GetWrestlerPortrait(wrestler.ID);
	}

	public Sprite GetSSEnhanceTypeIcon(EnhanceInfo.InfoType type) {
		return Resources.Load<Sprite>("UI/EnhanceIcons/" + type);
	}

	public Color GetGemColor(GemType gemType) {
		switch (gemType) {
			case GemType.Black: return new Color(0.1f, 0.1f, 0.1f);
			case GemType.Red: return Color.red;
			case GemType.Blue: return new Color(0f, 0f, 1f);
			case GemType.Green: return Color.green;
			case GemType.Yellow: return new Color(1f, 0.92f, 0.016f);
			case GemType.Purple: return new Color(0.6f, 0.2f, 0.8f);
		}
		// Any gem type not listed above falls back to white.
		return Color.white;
	}

	public Sprite GetGemOutlineIconSprite(GemType gemType) {
		return Resources.Load<Sprite>(GemSpritePath + gemType + "_Outline");
	}

	public Sprite GetGemFillIconSprite(GemType gemType) {
		return Resources.Load<Sprite>(GemSpritePath + gemType + "_Fill");
	}

	public Sprite GetIconGemSprite(GemType gemType) {
		return Resources.Load<Sprite>(GemSpritePath + gemType + "_Icon");
	}

	// The position of the gem's colour bit: Black 0, Red 1, Blue 2, Green 3, Yellow 4, Purple 5.
	public int GetGemTypeIndex(GemType gemType) {
		int index = 0;
		// Counts right shifts until one bit is left: value 8 goes 4, 2, 1 for index 3; values 0
		// and 1 both give 0.
		for (int bits = (int)gemType; bits > 1; bits >>= 1)
			index++;
		return index;
	}

	// The class gem icon for the gem type index, or its style variant when a style is given;
	// loaded on demand onto the image.
	public void SetClassGemSpriteODL(Image image, int gemTypeIndex, string style) {
		// Index 3 with style "Heel" gives "ODL/ClassGems/ClassGem_3_Heel"; a null or empty style
		// gives "ClassGem_3".
		string path = ClassGemPath + gemTypeIndex + (string.IsNullOrEmpty(style) ? "" : "_" + style);
		LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(path, image);
	}
}
