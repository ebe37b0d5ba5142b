// A faction logo: a sprite shipped with the game, or else an image loaded on demand.
public class AllianceLogoData
{
	public string Sprite;
	public string ODLPath;
}
