/*
 * Scrolls a texture on one material of this object's renderer by adding uvAnimationRate times
 * frame time to an offset every frame, and wraps the offset back to zero once it drifts far
 * enough.
 */
using UnityEngine;

public class UVScrollScript : MonoBehaviour {
	
	public int materialIndex= 0;
	
	public Vector2 uvAnimationRate = new Vector2( 0.0f, 1.0f );
	public string textureName = "_MainTex";
	
	Vector2 uvOffset = Vector2.zero;
	Renderer mRenderer;
	
	void Start(){
		mRenderer = GetComponent( typeof( Renderer ) )as Renderer;
	}

	void LateUpdate(){
		uvOffset += ( uvAnimationRate * Time.deltaTime );
		// With the default rate (0, 1), y reaches 10 after about ten seconds and snaps to zero, so
		// the offset stays small.
		if (Mathf.Abs(uvOffset.x) >= 10 || Mathf.Abs(uvOffset.y) >= 10) {
			uvOffset = Vector2.zero;
		}

		if ( mRenderer.enabled )
		{
			mRenderer.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
		}
	}
}
