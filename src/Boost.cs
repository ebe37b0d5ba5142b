/// <summary>
/// A class naming the icon and value of each boost type
/// </summary>
public class Boost {
	
	public string IconName;
	public string BoostBenefit;
	public int Rarity;
	
	/// <summary>
	/// Rarity defaults to zero when omitted.
	/// </summary>
	public Boost(string icon, string benefit, int rarity = 0){
		IconName = icon;
		BoostBenefit = benefit;
		Rarity = rarity;
	}
	/// <summary>
	/// Returns only the benefit text, so it may be null.
	/// </summary>
	public override string ToString(){
		return BoostBenefit;
	}
}
