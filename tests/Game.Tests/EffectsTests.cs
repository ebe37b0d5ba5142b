/*
 * Builds tiny scenes by hand for visual-effect and UI helper components, then advances engine time
 * with Step or RunSeconds. It checks transforms, colours, materials, lifetimes and fades. Child
 * makes named children carrying given components, Near compares floats and quaternions within
 * 1e-4, and Tap sends a tap command through TouchInput. Every test starts from EngineHost.Reset,
 * and several also match lines in the EngineHost.PrintScreen text dump.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[Collection("Engine")]
public class EffectsTests {
	static GameObject Child(GameObject parent, string name, params System.Type[] components) {
		GameObject g = new GameObject(name, components);
		// SetParent with worldPositionStays false keeps the child's local values, so it starts at
		// its parent's origin.
		g.transform.SetParent(parent.transform, false);
		return g;
	}

	static void Near(float expected, float actual) {
		Assert.InRange(actual, expected - 1e-4f, expected + 1e-4f);
	}

	static void Near(Quaternion e, Quaternion a) {
		// Compares component by component, so q and -q, which describe the same rotation, do not
		// pass.
		Near(e.x, a.x); Near(e.y, a.y); Near(e.z, a.z); Near(e.w, a.w);
	}

	static void Tap(string name) {
		TouchInput.Execute("tap " + name, new StringWriter());
	}

	/// <summary>
	/// Names follow the _L_ and _R_ pattern: a head, a left and right upper-arm pair, and a left
	/// clavicle with no right partner, each with a distinct start rotation.
	/// </summary>
	static SimpleMirrorAnimation Puppet(out Transform head, out Transform leftArm, out Transform rightArm, out Transform leftClavicle) {
		GameObject root = new GameObject("Puppet");
		head = Child(root, "Puppet_Head").transform;
		leftArm = Child(root, "Puppet_L_UpArm").transform;
		rightArm = Child(root, "Puppet_R_UpArm").transform;
		leftClavicle = Child(root, "Puppet_L_Clavicle").transform;
		head.localRotation = Quaternion.Euler(10f, 0f, 0f);
		leftArm.localRotation = Quaternion.Euler(30f, 45f, 60f);
		rightArm.localRotation = Quaternion.Euler(0f, 0f, -20f);
		leftClavicle.localRotation = Quaternion.Euler(0f, 15f, 0f);
		return root.AddComponent<SimpleMirrorAnimation>();
	}

	[Fact]
	public void MirrorSwapsLeftAndRightPosesAndReflectsThroughYZ() {
		EngineHost.Reset();
		SimpleMirrorAnimation mirror = Puppet(out Transform head, out Transform leftArm, out Transform rightArm, out Transform leftClavicle);
		mirror.mirrorYZ = true;
		Quaternion nudge = Quaternion.Euler(1f, 1f, 1f);
		// Expected poses are each start rotation post-multiplied by nudge, then reflected.
		Quaternion h = head.localRotation * nudge, l = leftArm.localRotation * nudge, r = rightArm.localRotation * nudge;
		Quaternion clavicle = leftClavicle.localRotation;

		EngineHost.Step();

		// Reflection through the YZ plane keeps x and w and negates y and z. The left arm's pose
		// ends on the right arm and the right arm's pose ends on the left.
		Near(new Quaternion(h.x, -h.y, -h.z, h.w), head.localRotation);
		Near(new Quaternion(l.x, -l.y, -l.z, l.w), rightArm.localRotation);
		Near(new Quaternion(r.x, -r.y, -r.z, r.w), leftArm.localRotation);
		// Puppet_R_Clavicle is missing, so its partner keeps its own pose.
		Near(clavicle, leftClavicle.localRotation);
		Assert.Contains("Puppet_R_UpArm rot=(29.6,313.4,298.2)", EngineHost.PrintScreen());
	}

	[Fact]
	public void MirrorXYReflectsThroughXYAndStopsWhenSwitchedOff() {
		EngineHost.Reset();
		SimpleMirrorAnimation mirror = Puppet(out Transform head, out Transform leftArm, out Transform rightArm, out Transform leftClavicle);
		mirror.mirrorXY = true;
		Quaternion nudge = Quaternion.Euler(1f, 1f, 1f);
		Quaternion h = head.localRotation * nudge, l = leftArm.localRotation * nudge;

		EngineHost.Step();

		// Setting mirrorXY must also raise mirrorRightArmXY. Reflection through XY negates x and y
		// and keeps z and w.
		Assert.True(mirror.mirrorRightArmXY);
		Near(new Quaternion(-h.x, -h.y, h.z, h.w), head.localRotation);
		Near(new Quaternion(-l.x, -l.y, l.z, l.w), rightArm.localRotation);

		// Once mirrorXY is switched off, the flag must clear and a further step must leave the
		// head as it was.
		mirror.mirrorXY = false;
		Quaternion still = head.localRotation;
		EngineHost.Step();
		Assert.False(mirror.mirrorRightArmXY);
		Near(still, head.localRotation);
	}

	[Fact]
	public void ShurikenEffectGoesWhenItsParticlesEnd() {
		EngineHost.Reset();
		GameObject effect = new GameObject("Effect");
		// The material is fetched through the renderer so that its destruction along with the
		// effect can be checked.
		GameObject sparks = Child(effect, "Sparks", typeof(ParticleSystem), typeof(Renderer));
		Material mat = sparks.GetComponent<Renderer>().material;
		effect.AddComponent<VFXAutoDestructShuriken>();
		GameObject kept = new GameObject("Kept");
		Child(kept, "Smoke", typeof(ParticleSystem));
		// OnlyDeactivate makes this effect hide instead of being destroyed.
		kept.AddComponent<VFXAutoDestructShuriken>().OnlyDeactivate = true;

		// While particles still play, a VFX_ParticleCleanup must have been added to Sparks, and
		// both objects must remain.
		EngineHost.RunSeconds(1.5f);
		Assert.NotNull(sparks.GetComponent<VFX_ParticleCleanup>());
		Assert.True(effect != null && kept.activeSelf);

		// The blank systems live 2 s; the half-second check then removes or hides the effect.
		EngineHost.RunSeconds(1f);
		// Unity's == reports destroyed objects as null, so both the effect and its material must
		// read as null.
		Assert.True(effect == null);
		Assert.True(mat == null);
		Assert.True(kept != null);
		Assert.False(kept.activeSelf);
	}

	[Fact]
	public void SelfDestructEffectGoesAfterItsTimeWithItsMaterials() {
		EngineHost.Reset();
		GameObject effect = new GameObject("Blast", typeof(Renderer));
		Material mat = effect.GetComponent<Renderer>().material;
		effect.AddComponent<VFXSelfDestructScript>();

		// The effect must still exist at 1.2 s, be gone by 1.4 s and take its renderer's material
		// with it.
		EngineHost.RunSeconds(1.2f);
		Assert.True(effect != null);
		EngineHost.RunSeconds(0.2f);
		Assert.True(effect == null);
		Assert.True(mat == null);
	}

	[Fact]
	public void FuseTrailSpawnsOneActiveEffectUnderEachTrail() {
		EngineHost.Reset();
		GameObject prefab = new GameObject("Spark");
		prefab.SetActive(false);
		GameObject owner = new GameObject("Fuse");
		VFX_Fuse_Trail fuse = owner.AddComponent<VFX_Fuse_Trail>();
		fuse.VFX_Prefab = prefab;
		fuse.TrailObjs = new[] { Child(owner, "Trail1"), Child(owner, "Trail2") };

		// After one step, each trail must hold exactly one child, and that child must be active
		// even though the prefab is inactive.
		EngineHost.Step();

		foreach (GameObject trail in fuse.TrailObjs) {
			Assert.Equal(1, trail.transform.childCount);
			Assert.True(trail.transform.GetChild(0).gameObject.activeSelf);
		}
	}

	[Fact]
	public void GemHighlightAreaPlacesItsEdgesAroundTheArea() {
		EngineHost.Reset();
		GameObject area = new GameObject("Highlight");
		area.SetActive(false);
		VFX_GemHighlightArea highlight = area.AddComponent<VFX_GemHighlightArea>();
		highlight.topEdge = Child(area, "Top", typeof(ParticleSystem));
		highlight.bottomEdge = Child(area, "Bottom", typeof(ParticleSystem));
		highlight.leftEdge = Child(area, "Left", typeof(ParticleSystem));
		highlight.rightEdge = Child(area, "Right", typeof(ParticleSystem));
		// The object is activated only after all four edge fields are set.
		area.SetActive(true);

		highlight.setArea(3, 2);

		// The comments' examples: 3 cells give ±60, radius 75 and 90 particles.
		Assert.Equal(40f, highlight.topEdge.transform.localPosition.y);
		Assert.Equal(-40f, highlight.bottomEdge.transform.localPosition.y);
		Assert.Equal(-60f, highlight.leftEdge.transform.localPosition.x);
		Assert.Equal(60f, highlight.rightEdge.transform.localPosition.x);
		Assert.Equal(75f, highlight.topEdge.GetComponent<ParticleSystem>().shape.radius);
		Assert.Equal(90, highlight.bottomEdge.GetComponent<ParticleSystem>().main.maxParticles);
		Assert.Equal(50f, highlight.leftEdge.GetComponent<ParticleSystem>().shape.radius);
		Assert.Equal(60, highlight.rightEdge.GetComponent<ParticleSystem>().main.maxParticles);
		Assert.Contains("radius=75 max=90", EngineHost.PrintScreen(area.transform));
	}

	[Fact]
	public void MapEffectPulsesAndScrollsItsSprites() {
		EngineHost.Reset();
		GameObject map = new GameObject("MapFx", typeof(SpriteRenderer));
		SpriteRenderer child = Child(map, "Glow", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
		VFX_MapParticleEffect fx = map.AddComponent<VFX_MapParticleEffect>();
		fx.startColor = new Color(1f, 0f, 0f, 1f);
		fx.endColor = new Color(0f, 0f, 1f, 1f);
		fx.ColorLerp = true;
		fx.ColorScroll = true;

		// With lerpSpeed 2, time 1 s is half way through the wave and 2 s is its peak.
		EngineHost.RunSeconds(1f);
		// Red blends to blue, so halfway both r and b are 0.5.
		Near(0.5f, child.color.r);
		Near(0.5f, child.color.b);
		// The child's texture offset must be 0.5 after 1 s and the parent's must be 1 after 2 s,
		// so scrolling reaches both renderers.
		Near(0.5f, child.material.mainTextureOffset.x);
		EngineHost.RunSeconds(1f);
		Near(1f, child.color.b);
		Near(1f, map.GetComponent<SpriteRenderer>().material.mainTextureOffset.x);
	}

	[Fact]
	public void MapEffectTwinkleSwitchesBetweenItsColoursEachWait() {
		EngineHost.Reset();
		GameObject map = new GameObject("Star", typeof(SpriteRenderer));
		SpriteRenderer sprite = map.GetComponent<SpriteRenderer>();
		VFX_MapParticleEffect fx = map.AddComponent<VFX_MapParticleEffect>();
		fx.startColor = new Color(1f, 1f, 1f, 0f);
		fx.endColor = new Color(1f, 1f, 1f, 1f);
		fx.TwinkleSwitch = true;

		// A visible sprite starts "on", so it first switches to startColor; each wait of 1 s, and no
		// more, switches it back and forth.
		for (int i = 0; i < 8; i++) {
			EngineHost.RunSeconds(i == 0 ? 0.2f : 1f);
			// i % 2 expects alpha 0, startColor's, on even checks and 1, endColor's, on odd ones.
			Assert.Equal(i % 2, sprite.color.a);
		}
	}

	[Fact]
	public void MeshFadeOutLowersTintAlphaAfterItsDelay() {
		EngineHost.Reset();
		GameObject mesh = new GameObject("Mesh", typeof(Renderer));
		Material tinted = mesh.GetComponent<Renderer>().material;
		tinted.SetColor("_TintColor", new Color(1f, 0.5f, 0f, 1f));
		Material plain = Child(mesh, "Plain", typeof(Renderer)).GetComponent<Renderer>().material;
		mesh.AddComponent<VFX_MeshFadeOut>();

		// _TintColor alpha must stay at 1 at 1.9 s, be near 0.5 at 2.5 s and reach 0 by 3.5 s. Its
		// g channel stays 0.5, and a material without _TintColor is not given one.
		EngineHost.RunSeconds(1.9f);
		Near(1f, tinted.GetColor("_TintColor").a);
		EngineHost.RunSeconds(0.6f);
		Assert.InRange(tinted.GetColor("_TintColor").a, 0.4f, 0.6f);
		EngineHost.RunSeconds(1f);
		Assert.True(tinted.GetColor("_TintColor").a <= 0f);
		Near(0.5f, tinted.GetColor("_TintColor").g);
		Assert.False(plain.HasProperty("_TintColor"));
	}

	[Fact]
	public void PositionFollowerCopiesTheBonesWorldPosition() {
		EngineHost.Reset();
		GameObject rig = new GameObject("Rig");
		rig.transform.position = new Vector3(5f, 0f, 0f);
		GameObject bone = Child(rig, "Bone");
		bone.transform.localPosition = new Vector3(1f, 2f, 3f);
		GameObject holder = new GameObject("Holder");
		holder.transform.position = new Vector3(-4f, 0f, 0f);
		GameObject trail = Child(holder, "Trail");
		trail.AddComponent<VFX_ParticlePositionFollower>().BoneToFollow = bone.transform;

		EngineHost.Step();

		// The rig at x 5 puts Bone at world (6,2,3). Copying that world position under a holder at
		// x -4 gives the local position (10,2,3).
		Assert.Equal(new Vector3(6f, 2f, 3f), trail.transform.position);
		Assert.Equal(new Vector3(10f, 2f, 3f), trail.transform.localPosition);
		Assert.Contains("Trail pos=(10,2,3)", EngineHost.PrintScreen(holder.transform));
	}

	[Fact]
	public void UVScrollMovesTheOffsetAndJumpsBackAtTen() {
		EngineHost.Reset();
		GameObject strip = new GameObject("Strip", typeof(Renderer));
		Material mat = strip.GetComponent<Renderer>().material;
		strip.AddComponent<UVScrollScript>().uvAnimationRate = new Vector2(0f, 3f);

		// A rate of (0,3) adds 3 to y each second: 3 at 1 s and 9.6 at 3.2 s. At 3.5 s, 10.5 has
		// wrapped back to about 0.5.
		EngineHost.RunSeconds(1f);
		Near(3f, mat.mainTextureOffset.y);
		Assert.Contains("Strip _MainTex offset=(0,3)", EngineHost.PrintScreen());
		EngineHost.RunSeconds(2.2f);
		Assert.InRange(mat.mainTextureOffset.y, 9.5f, 10f);
		EngineHost.RunSeconds(0.3f);
		Assert.InRange(mat.mainTextureOffset.y, 0f, 1f);
	}

	[Fact]
	public void FaderFadesItsTargetOutAndIn() {
		EngineHost.Reset();
		GameObject controller = new GameObject("Controller");
		GameObject panel = new GameObject("Panel");
		// With a duration of 0.5, after 0.2 s the alpha is 1 - 0.2 / 0.5 = 0.6 with the panel
		// still active. By 0.5 s the alpha is 0 and the panel is deactivated.
		FadeVisibility fader = FadeVisibility.InitFader(controller, panel, null, 0.5f);
		// Passing the existing fader must return that same instance instead of making another.
		Assert.Same(fader, FadeVisibility.InitFader(controller, panel, fader));
		CanvasGroup group = panel.GetComponent<CanvasGroup>();

		fader.SetVisible(false);
		EngineHost.RunSeconds(0.2f);
		Assert.True(panel.activeSelf);
		Near(0.6f, group.alpha);
		EngineHost.RunSeconds(0.3f);
		Assert.False(panel.activeSelf);
		Assert.Equal(0f, group.alpha);

		// Showing must reactivate the panel at once, then fade its alpha up to 1.
		fader.SetVisible(true);
		Assert.True(panel.activeSelf);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(1f, group.alpha);
		Assert.True(fader.isVisible);

		// An explicit show or hide is not undone by the fade still pending.
		fader.SetVisible(false);
		fader.SetTargetActive(true);
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(1f, group.alpha);
		fader.SetTargetActive(false);
		fader.SetVisible(true);
		fader.SetTargetActive(false);
		EngineHost.RunSeconds(0.6f);
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void AnchorHelperKeepsProportionalOffsetsWhenTheParentResizes() {
		EngineHost.Reset();
		GameObject parent = new GameObject("Frame", typeof(RectTransform));
		RectTransform parentRect = (RectTransform)parent.transform;
		parentRect.sizeDelta = new Vector2(200f, 100f);
		GameObject inner = Child(parent, "Inner", typeof(RectTransform));
		RectTransform rect = (RectTransform)inner.transform;
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = new Vector2(1f, 1f);
		rect.offsetMin = new Vector2(10f, 5f);
		rect.offsetMax = new Vector2(-20f, -10f);
		// SetInitialValues records the offsets against the starting 200 by 100 size before the
		// parent is resized.
		inner.AddComponent<IrregularScaleAnchorHelper>().SetInitialValues();

		parentRect.sizeDelta = new Vector2(400f, 300f);
		EngineHost.Step();

		// Offsets must scale with the parent: width 200 to 400 doubles the x offsets (10 to 20 and
		// -20 to -40), and height 100 to 300 triples the y offsets (5 to 15 and -10 to -30).
		Assert.Equal(new Vector2(20f, 15f), rect.offsetMin);
		Assert.Equal(new Vector2(-40f, -30f), rect.offsetMax);
	}

	[Fact]
	public void MapNodeTapReachesTheNodeUnlessLockedDuringTheTutorial() {
		EngineHost.Reset();
		TutorialController tutorial = EngineHost.CreateSceneObject("Tutorial", null, typeof(TutorialController)).GetComponent<TutorialController>();
		tutorial.ftueComplete = false;
		GameObject node = EngineHost.CreateSceneObject("Node1", null, typeof(MapCylinderNodeEventTrigger), typeof(MapCylinderNodeScript), typeof(IgnoreButtonInput));
		GameObject highlight = node.GetComponent<MapCylinderNodeScript>().selectedHighlight;
		highlight.SetActive(false);
		// With the tutorial unfinished, the Lock must stop the tap and keep the highlight off;
		// after ftueComplete is set, the same tap must select the node.
		node.GetComponent<IgnoreButtonInput>().Lock = true;
		EngineHost.Step();

		Tap("Node1");
		Assert.False(highlight.activeSelf);

		tutorial.ftueComplete = true;
		Tap("Node1");
		Assert.True(highlight.activeSelf);
	}

	[Fact]
	public void DamageNumbersCycleThroughTheirTweensAndShowHealsGreenAsAbsoluteNumbers() {
		EngineHost.Reset();
		DamageIndicator prefab = EngineHost.RegisterPrefab("DamageNumber", typeof(DamageIndicator)).GetComponent<DamageIndicator>();
		prefab.tweenControllers_P1 = new UITweenController[3];
		for (int i = 0; i < 3; i++)
			prefab.tweenControllers_P1[i] = Child(prefab.gameObject, "Float" + i, typeof(UITweenController)).GetComponent<UITweenController>();
		DamageIndicator[] numbers = new DamageIndicator[4];
		int[] slots = new int[4];
		for (int i = 0; i < 4; i++) {
			numbers[i] = Object.Instantiate(prefab);
			// All four numbers are for player 0; the fourth value, -7, is a heal.
			numbers[i].Setup(0, i == 3 ? -7 : 5);
			// A slot is the index of the controller playing a tween, or -1 when none is.
			slots[i] = System.Array.FindIndex(numbers[i].tweenControllers_P1, t => t.AnyTweenPlaying());
		}
		// The first three numbers must use three different slots, and the fourth must wrap back to
		// the first's slot.
		Assert.Equal(3, new System.Collections.Generic.HashSet<int>(new[] { slots[0], slots[1], slots[2] }).Count);
		Assert.Equal(slots[0], slots[3]);
		Assert.Equal("5", numbers[0].damageLabel.text);
		Assert.Equal(Color.red, numbers[0].damageLabel.color);
		Assert.Equal("7", numbers[3].damageLabel.text);
		Assert.Equal(Color.green, numbers[3].damageLabel.color);
		// All four numbers must be destroyed within 0.5 s.
		EngineHost.RunSeconds(0.5f);
		Assert.All(numbers, n => Assert.True(n == null));
	}
}
