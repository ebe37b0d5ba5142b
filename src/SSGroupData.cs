// A superstar: the wrestler behind each of its forms.
public class SSGroupData
{
	public enum Style
	{
		Face,
		Heel
	}

	public string ID;
	public string SuperstarStyle;
	public string PortraitTextureBig;
}
