// An era, a stable or a class (a class has the colour of its gem).
public class EraAndStableData
{
	public string ID;
	public string Name;
	public string LogoTexture;
	public string ClassColor;
}
