/*
 * Records the screen size, a reference point and the notification panel's pixel size once at
 * start, holding them in public fields of a singleton component.
 */
using UnityEngine;

public class BattleInputNotification : Singleton<BattleInputNotification>{
	public bool IsActive;
	public Vector2 centerPoint;
	public Vector2 inputPoint;
	public Vector2 screenDimensions;
	public Vector2 windowDimensions;
	public GameObject NotificationObject;
	RectTransform NotificationRect;
	Canvas NotificationCanvas;
	public UITweenController NotificationTween;
	
	void Start () {
		if(NotificationObject != null){
			NotificationRect = NotificationObject.GetComponent<RectTransform>();
			NotificationCanvas = gameObject.GetComponent<Canvas>();
			// Scaling by the canvas factor turns canvas units into pixels, e.g. width 200 at scale
			// 1.5 gives 300.
			windowDimensions = new Vector2(NotificationRect.GetWidth() * NotificationCanvas.scaleFactor, NotificationRect.GetHeight() * NotificationCanvas.scaleFactor);
		}
		
		// Screen.width / 2 is integer division, so 1081 gives 540; height uses 60% up from the
		// bottom.
		centerPoint = new Vector2(Screen.width / 2, Screen.height * .6f);
		screenDimensions = new Vector2(Screen.width, Screen.height);
	}//End Start
}//End Class
