using System.Collections;
using UnityEngine;

public class VFX_MapParticleEffect : MonoBehaviour {

	//temporary ColorLerp variables
	public bool ColorLerp;
	/// <summary>
	/// Includes inactive children, so hidden sprites are also recoloured.
	/// </summary>
	private SpriteRenderer[] rend;
	public Color startColor  = new Vector4(1f,1f,1f,1f);
	public Color endColor  = new Vector4(1f,1f,1f,1f);
	public float lerpSpeed = 2.0f;
	
	//temporary ColorScroll variables
	public float scrollSpeed = 0.5f;
	public bool ColorScroll;

	//temporary TwinkleSwitch variables
	private SpriteRenderer spriteRend;
	private float start_a;
	public bool TwinkleSwitch;
	private bool TwinkleSwitchOn;
	private bool TwinkleSwitchOff;
	private Coroutine twinkleCo;
	public float waitTime = 1.0f;

	void Start () {
		//Used by ColorLerp and ColorScroll
		rend = GetComponentsInChildren<SpriteRenderer>(true);

		//Used by TwinkleSwitch
		spriteRend = GetComponent<SpriteRenderer>();
		start_a = spriteRend.color.a;
		// Starting alpha between 0.4 and 0.6 sets neither flag, so twinkling then does nothing.
		if (start_a > 0.6f) {
			TwinkleSwitchOn = true;
			TwinkleSwitchOff = false;
		}
		if (start_a < 0.4f) {
			TwinkleSwitchOff = true;
			TwinkleSwitchOn = false;
		}
	}

	void Update () {
		//Some animations for atlas type UV images

		if (ColorLerp)
		{
			ColorChange();
		}
		if(ColorScroll)
		{
			ColorScrollAnim();
		}
		// One twinkle runs at a time; the next starts once it has ended.
		if(TwinkleSwitch && twinkleCo == null)
		{
			twinkleCo = StartCoroutine(TwinkleCoroutine());
		}
	}

	void ColorChange(){
		// Gives a 0-to-1-to-0 wave lasting twice lerpSpeed; at 2, time 1 s or 3 s gives 0.5.
		float lerp = Mathf.PingPong (Time.time, lerpSpeed) / lerpSpeed;
		for (int i = 0; i < rend.Length; i++)
		{
			rend[i].color = Color.Lerp(startColor, endColor, lerp);
		}
	}

	void ColorScrollAnim(){
		for (int i = 0; i < rend.Length; i++)
		{
			// The offset grows without limit; at 0.5, ten seconds gives 5.
			float offset = Time.time * scrollSpeed;
			rend[i].material.mainTextureOffset = new Vector2(offset, 0);
		}
	}
	
	void TwinkleOn(){
		spriteRend.color = Color.Lerp(startColor, endColor, lerpSpeed);
	}
	
	void TwinkleOff(){
		spriteRend.color = Color.Lerp(endColor, startColor, lerpSpeed);
	}

	// Disabling stops the twinkle, so it starts afresh once enabled again.
	void OnDisable(){
		if(twinkleCo != null) StopCoroutine(twinkleCo);
		twinkleCo = null;
	}
	IEnumerator TwinkleCoroutine(){
		if(TwinkleSwitchOn){
			TwinkleOff ();
			yield return new WaitForSeconds(waitTime);
			TwinkleSwitchOff = true;
			TwinkleSwitchOn = false;
		}
		if(TwinkleSwitchOff){
			TwinkleOn ();
			yield return new WaitForSeconds(waitTime);
			TwinkleSwitchOn = true;
			TwinkleSwitchOff = false;
		}
		twinkleCo = null;
	}
}
