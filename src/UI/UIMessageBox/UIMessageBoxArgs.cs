namespace UI.UIMessageBox
{
	// The arguments a message box screen is pushed with.
	public class UIMessageBoxArgs : UIScreen.ScreenInfo
	{
	}
}
