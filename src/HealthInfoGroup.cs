using TMPro;
using UnityEngine;
using UnityEngine.UI;

// A wrestler's health bar and "hp/max" text on a prep screen slot.
public class HealthInfoGroup : MonoBehaviour
{
	public Image HealthBar;
	public LORNETIATextMeshProUGUI HealthText;
	public float fillSpeed = 1f;

	WrestlerItem mWrestler;
	PVEPrepScreenWrestlerSlot mSlot;
	float mTargetFill;

	public void PopulateInSlot(WrestlerItem wrestler, PVEPrepScreenWrestlerSlot slot) {
		mWrestler = wrestler;
		mSlot = slot;
		Refresh(false);
	}

	// Animated, the bar runs to the current health at fillSpeed per second and the slot is refreshed when it arrives.
	public void Refresh(bool animate) {
		int hp = mWrestler.GetCurrentHP();
		HealthText.text = hp + "/" + mWrestler.HP;
		mTargetFill = (float)hp / mWrestler.HP;
		if (!animate)
			HealthBar.fillAmount = mTargetFill;
	}

	public bool IsAnimating() {
		return HealthBar.fillAmount != mTargetFill;
	}

	void Update() {
		if (!IsAnimating())
			return;
		HealthBar.fillAmount = HealthBar.fillAmount.TickTowards(mTargetFill, fillSpeed);
		if (!IsAnimating() && mSlot != null)
			mSlot.Refresh();
	}
}
