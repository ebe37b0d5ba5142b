using UnityEngine;

/*
	Script that handles scaling on multiple axi
*/
[ExecuteInEditMode]
public class IrregularScaleAnchorHelper : MonoBehaviour
{
	[Header("Values Set During Edit Mode")]
	public float initialLeft;
	public float initialTop, initialRight, initialBottom;

	public RectTransform myRect;
	public RectTransform parentRect;
	public Vector2 initalParentSize;

	[Header("Edit Mode")]
	public bool isEditMode = true;


	void Start()
	{
		if(Application.isPlaying)
			isEditMode = false;
	}

	// sets initals needed in order to calculate new proportions when parent size changes
	public void SetInitialValues()
	{
		if(myRect == null)
			myRect = GetComponent<RectTransform>();
		if(parentRect == null)
			parentRect = transform.parent.GetComponent<RectTransform>();
	
		initalParentSize = new Vector2(parentRect.GetWidth(), parentRect.GetHeight());
		initialLeft = myRect.offsetMin.x;
		initialTop = myRect.offsetMin.y;
		initialRight = myRect.offsetMax.x;
		initialBottom = myRect.offsetMax.y;
	}

	// This will update the sizes of this object accordingly
	void Update()
	{
		if(isEditMode) // real time anchoring while editing
		{
			SetInitialValues();
		}
		else if(isEditMode == false)
		{
			// get ratio to determine new value
			float ratioW = parentRect.GetWidth() / initalParentSize.x;
			float ratioH = parentRect.GetHeight() / initalParentSize.y;

			myRect.offsetMin = new Vector2(initialLeft * ratioW, initialTop * ratioH);
			myRect.offsetMax = new Vector2(initialRight * ratioW, initialBottom * ratioH);
		}
	}
} // end class
