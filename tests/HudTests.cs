/*
 * Checks HUD layout and effects: where panels and HudPlace objects land on the HUD and top
 * cameras, the white flash rising and fading, and the health bar and shake offset after damage.
 * Near compares positions within 0.05 and prints both vectors on failure.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class HudTests : GameTest {
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.05f, expected.x + "," + expected.y + "," + expected.z + " != " + actual.x + "," + actual.y + "," + actual.z); }

	[Fact]
	public void TheHudCameraLaysOutThePanelsAndPlacedObjects() {
		StandardGlobal();
		Camera topCamera = GameObject.FindGameObjectWithTag("TopCamera").camera;
		GameObject level = Root("levelHud");
		HudPlace corner = Child<HudPlace>(level, "corner");
		corner.offset = new Vector2(0.9f, 0.8f);
		HudPlace onTop = Child<HudPlace>(level, "onTop");
		onTop.offset = new Vector2(0.25f, 0.5f);
		onTop.setZPos = 8f;
		onTop.useTopCamera = true;
		LevelSetVignette vignette = Add<LevelSetVignette>(level);
		vignette.vignette = new Texture2D(16, 16);
		Wake(level);
		Host.Step();

		Camera hud = Global.hudCamera;
		Assert.Same(GameObject.FindGameObjectWithTag("HudCamera").camera, hud);
		Assert.Same(topCamera, Global.topCamera);
		Transform panel = Global.weaponsControllers[0].transform, score = Global.hudScoreCounter.transform;
		Assert.Same(hud.transform, panel.parent);
		Assert.Same(hud.transform, score.parent);
		// These screen points fit a 1280×720 screen: the offset (0.9, 0.8) gives 1152, 576, and
		// (0.25, 0.5) gives 320, 360; z 3.25 is the HUD plane, and setZPos puts the top-camera
		// object at 8.
		Near(new Vector3(0f, 360f, 3.25f), hud.WorldToScreenPoint(panel.position));
		Near(new Vector3(640f, 720f, 13.25f), hud.WorldToScreenPoint(score.position));
		Near(new Vector3(1152f, 576f, 3.25f), hud.WorldToScreenPoint(corner.transform.position));
		Near(new Vector3(320f, 360f, 8f), topCamera.WorldToScreenPoint(onTop.transform.position));
		Assert.Same(vignette.vignette, Global.hudVignette.GetComponent<GUITexture>().texture);
		Assert.Same(GameObject.Find("redHaze").renderer, Global.redHaze);
		NoScriptErrors();
	}

	[Fact]
	public void WhiteFlashesRiseFallAndHide() {
		StandardGlobal();
		GameObject go = Root("flashes");
		HudWhiteFlashActivate timed = Add<HudWhiteFlashActivate>(go);
		timed.timedFlash = 0.4f;
		HudWhiteFlashActivate plain = Child<HudWhiteFlashActivate>(go, "plain");
		Wake(go);
		Renderer flash = Global.whiteFlash.renderer;
		Host.Step();

		// the timed flash peaks at half its time, the plain one after a quarter second
		foreach (HudWhiteFlashActivate activate in new HudWhiteFlashActivate[] { timed, plain }) {
			float peak = activate == timed ? 0.2f : 0.26f;
			activate.StartCoroutine("Trigger");
			Host.Run(peak / 2f);
			Assert.True(flash.enabled);
			Assert.InRange(flash.material.GetFloat("_FadeBlend"), 0.3f, 0.7f);
			Host.Run(peak / 2f);
			Assert.InRange(flash.material.GetFloat("_FadeBlend"), 0.9f, 1f);
			// A further peak plus 0.06 s must see the flash back near 0 with its renderer off.
			Host.Run(peak + 0.06f);
			Assert.False(flash.enabled);
			Assert.InRange(flash.material.GetFloat("_FadeBlend"), 0f, 0.11f);
		}
		NoScriptErrors();
	}

	[Fact]
	public void AHitShrinksTheHealthBarAndShakesTheHud() {
		Play();
		ArmWeapons();
		HudSetHealthBar bar = HudPiece<HudSetHealthBar>("healthBar");
		HudOffsetByShakeVector panel = HudPiece<HudOffsetByShakeVector>("shakenPanel");
		Vector3 start = new Vector3(1f, 2f, 3f);
		panel.transform.localPosition = start;
		Wake(bar.gameObject, panel.gameObject);
		// After 2.1 s the bar is full and the panel rests where it was set.
		Host.Run(2.1f);
		Assert.Equal(1f, bar.transform.localScale.x);
		Near(start, panel.transform.localPosition);

		Global.playerShip.DamageShip(200f);
		Host.Step();
		// 200 damage must leave the bar at 0.75 of its full width.
		Assert.Equal(0.75f, bar.transform.localScale.x, 3);
		Vector3 shake = Global.shakeVector;
		Assert.InRange(shake.magnitude, 1f, 17.4f);
		Host.Step();
		// The panel moves by the shake's x and y scaled by 0.015, with z left out.
		Near(start + new Vector3(shake.x, shake.y, 0f) * 0.015f, panel.transform.localPosition);
		Host.Run(3f);
		// Within 3 s the shake dies away and the panel returns to its start.
		Assert.True(Global.shakeVector.magnitude < 0.01f);
		Near(start, panel.transform.localPosition);
		NoScriptErrors();
	}
}
