/*
 * Sizes a rectangular particle outline around an area of w by h cells. The top, bottom, left and
 * right edge objects are moved out by half the area's size, and each edge's emitter width and
 * particle cap grow with the cell count along that side. Awake caches the particle systems, so it
 * must run before setArea is called.
 */
using UnityEngine;

public class VFX_GemHighlightArea : MonoBehaviour {

	public int areaCellDist = 40;
	public int areaCellParticleEdge = 25;
	public int maxParticlesPerLength = 30;

	public GameObject topEdge;
	public GameObject bottomEdge;
	public GameObject leftEdge;
	public GameObject rightEdge;

	private ParticleSystem topParticle;
	private ParticleSystem bottomParticle;
	private ParticleSystem leftParticle;
	private ParticleSystem rightParticle;
	
	void Awake(){
		topParticle    = topEdge.GetComponent<ParticleSystem>();
		bottomParticle = bottomEdge.GetComponent<ParticleSystem>();
		leftParticle   = leftEdge.GetComponent<ParticleSystem>();
		rightParticle  = rightEdge.GetComponent<ParticleSystem>();
	}
	
	public void setArea(int w, int h){
		// These are half-sizes because the edges sit either side of the centre. For example, w = 3
		// with areaCellDist 40 gives offsetWidth = RoundToInt(60) = 60.
		int offsetHeight = Mathf.RoundToInt(h * areaCellDist * 0.5f);
		int offsetWidth  = Mathf.RoundToInt(w * areaCellDist * 0.5f);
		
		topEdge.transform.SetLocalPositionY(offsetHeight);
		bottomEdge.transform.SetLocalPositionY(-offsetHeight);
		leftEdge.transform.SetLocalPositionX(-offsetWidth);
		rightEdge.transform.SetLocalPositionX(offsetWidth);
		
		var topShape    = topParticle.shape;
		var bottomShape = bottomParticle.shape;
		var leftShape   = leftParticle.shape;
		var rightShape  = rightParticle.shape;

		// Top and bottom edges span the width and left and right edges span the height. For
		// example, w = 3 gives a radius of 75.
		topShape.radius    = w * areaCellParticleEdge;
		bottomShape.radius = w * areaCellParticleEdge;
		leftShape.radius   = h * areaCellParticleEdge;
		rightShape.radius  = h * areaCellParticleEdge;

		var topMain    = topParticle.main;
		var bottomMain = bottomParticle.main;
		var leftMain   = leftParticle.main;
		var rightMain  = rightParticle.main;

		// Writing to these module copies still changes the particle system, as with the shape
		// modules above. For example, w = 3 caps the top edge at 90 particles.
		topMain.maxParticles    = w * maxParticlesPerLength;
		bottomMain.maxParticles = w * maxParticlesPerLength;
		leftMain.maxParticles   = h * maxParticlesPerLength;
		rightMain.maxParticles  = h * maxParticlesPerLength;
	}
}
