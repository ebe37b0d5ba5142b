/*
 * Fills a popup that describes a wrestler's class and style, then hands off to the base screen's
 * push. PushRoutine reads the wrestler from the screen info and sets that wrestler's own class and
 * style icons, names and localized descriptions. When class data exists, it also fills the
 * strong-against and weak-against rows from colour names looked up by the class ID. The title is
 * set last, just before the base routine is returned.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class RosterSuperstarClassStyleInfoScript : PopupContentScreen {
	#region Public Properties
	public UnityEngine.UI.Image ClassIcon;
	public UnityEngine.UI.Image StyleIcon;
	public UnityEngine.UI.Image StrongAgainstIcon;
	public UnityEngine.UI.Image WeakAgainstIcon;
	public LORNETIATextMeshProUGUI UserClassnameText;
	public LORNETIATextMeshProUGUI UserStyleNameText;
	public LORNETIATextMeshProUGUI StrongClassNameText;
	public LORNETIATextMeshProUGUI StrongStyleNameText;
	public LORNETIATextMeshProUGUI WeakClassNameText;
	public LORNETIATextMeshProUGUI WeakStyleNameText;
	public LORNETIATextMeshProUGUI ClassDescText;
	public LORNETIATextMeshProUGUI StyleDescText;
	#endregion

	/// <summary>
	/// Replaced on each push from the "wrestler" entry of the screen info.
	/// </summary>
	private WrestlerItem mCurrentWrestler;

	#region Mono/Push/Pop
	public override void Setup () {
		base.Setup ();
	}
	
	public override IEnumerator PushRoutine (ScreenInfo info) {
		this.mCurrentWrestler = info.Get<WrestlerItem> ("wrestler");

		// Only the first entry is read, so the list must hold at least one gem type.
		int[] classGemTypes = this.mCurrentWrestler.GetGemFocusList();

		// Both icons use the same gem index; the call for the class icon passes null as the third
		// argument and the call for the style icon passes this style string.
		string style = mCurrentWrestler.Form.SSGroup.SuperstarStyle;
		//For class Icon
		Singleton<SharedSpritesHolder>.Instance.SetClassGemSpriteODL(ClassIcon, classGemTypes[0], null);
		
		//For Style icon
		Singleton<SharedSpritesHolder>.Instance.SetClassGemSpriteODL(StyleIcon, classGemTypes[0], style);

		// Both name texts are optional and left untouched when unassigned.
		if(UserClassnameText!=null) {
			UserClassnameText.text = mCurrentWrestler.GetClassName().ToUpper();
		}
		
		if(UserStyleNameText!=null){
			UserStyleNameText.text = mCurrentWrestler.GetSubclassName().ToUpper();
		}
		
		string classInfo = mCurrentWrestler.GetClassInfo ();
		string styleInfo = mCurrentWrestler.GetClassAndStyleInfo ();
		
		this.ClassDescText.text = LORNETIALocalization.Get (classInfo);
		this.StyleDescText.text = LORNETIALocalization.Get (styleInfo);
		
		EraAndStableData classData =  mCurrentWrestler.GetClassData();
		
		if(classData!=null) {
			string styleName;
			// The same against-style name is used for both the strong and the weak row.
			styleName = mCurrentWrestler.GetAgainstStyle().ToString();

			int gemTypeNum = 0;
			string colorName = RPS.GetStrongAgainstColor(classData.ID);
			GemType gemType = GemType.None;

			// A null or empty colour name skips the row, leaving its icon and texts as they were.
			if(!String.IsNullOrEmpty(colorName))
			{
				gemType = DataManager<EraAndStableDataManager,EraAndStableData>.Instance.GetGemTypeForClass(colorName);
				gemTypeNum = Singleton<SharedSpritesHolder>.Instance.GetGemTypeIndex(gemType);
				Singleton<SharedSpritesHolder>.Instance.SetClassGemSpriteODL(StrongAgainstIcon, gemTypeNum, styleName);
				this.StrongClassNameText.text = WrestlerItem.GetClassName(gemType);
				this.StrongStyleNameText.text = WrestlerItem.GetSubclassName (styleName);
			}
			
			// gemType and gemTypeNum keep their strong-row values unless a weak colour is found.
			colorName = RPS.GetWeakAgainstColor(classData.ID);
			if(!String.IsNullOrEmpty(colorName)) {
				gemType = DataManager<EraAndStableDataManager,EraAndStableData>.Instance.GetGemTypeForClass(colorName);
				gemTypeNum = Singleton<SharedSpritesHolder>.Instance.GetGemTypeIndex(gemType);
				Singleton<SharedSpritesHolder>.Instance.SetClassGemSpriteODL(WeakAgainstIcon, gemTypeNum, styleName);
				this.WeakClassNameText.text = WrestlerItem.GetClassName(gemType);
				this.WeakStyleNameText.text = WrestlerItem.GetSubclassName (styleName);
			}
		}
		
		SetTitle("!!CLASSINFO_TITLE", false, -1f);
		// This method has no yield, so all setup above runs at call time and the caller iterates
		// the base routine's enumerator.
		return base.PushRoutine (info);
	}
	#endregion
}
