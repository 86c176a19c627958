/*
 * Checks level effects set off by markers placed along the level. These include the sun's light
 * direction, tint and reflection map on terrain and enemy materials, a fog marker closing the fog
 * end distance, lightning with thunder, and renderer scripts that set textures and visibility or
 * animate shader values once triggered. Each test builds one level, wakes it only after every
 * piece is wired, then steps the Host clock and reads material properties and render settings.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class EnvironmentTests : GameTest {
	[Fact]
	public void TheSunLightsEnemiesAndTerrainTheFogClosesInAndLightningFlashes() {
		LevelController level = Level();
		Renderer terrain = Drawn<RendererSetEnvironment>(level, 0f).renderer;
		LevelFxSun sun = At<LevelFxSun>(level, 0f, 0f);
		sun.lightAngle = new Vector3(0.3f, -1f, 0.2f);
		sun.lightTint = new Color(1f, 0.8f, 0.6f, 1f);
		sun.reflectionMap = new Texture2D(8, 8);
		Transform fighter = Enemy(8f, 100, 25);
		MeshRenderer hull = Child<MeshRenderer>(fighter.gameObject, "hull");
		fighter.GetComponent<EnemyController>().validRenderers = new Renderer[] { hull };
		Material paint = hull.sharedMaterial; // the prefab's material, shared by its pooled copies
		SpawnPoint(level, fighter, new Vector3(0f, 0f, 350f));
		LevelFxSetFog fog = At<LevelFxSetFog>(level, 0f, 700f);
		// The fog end distance runs linearly from 300 at the curve's start to 120 at its end.
		fog.fogEndDistanceCurve = AnimationCurve.Linear(0f, 300f, 1f, 120f);
		LevelLightning lightning = At<LevelLightning>(level, 0f, 0f);
		MeshRenderer sky = Child<MeshRenderer>(lightning.gameObject, "sky");
		lightning.tweakMaterials = new Renderer[] { sky };
		lightning.thunderAudio = Sound(lightning.gameObject, "thunder");
		lightning.thunderObjects = new GameObject[] { Off(lightning.gameObject, "bolt") };
		Wake(level.gameObject);

		Host.Step();
		// One step after waking, the sun's values already sit on the terrain's shared material;
		// the angle is cast to Vector4 because GetVector returns one.
		Assert.Equal((Vector4)sun.lightAngle, terrain.sharedMaterial.GetVector("_LightDir"));
		Assert.Equal(sun.lightTint, terrain.sharedMaterial.GetColor("_LightTint"));
		Assert.Same(sun.reflectionMap, terrain.sharedMaterial.GetTexture("_Refl"));
		// Before the fog marker acts, the end distance holds the curve's first value, 300.
		Assert.Equal(300f, RenderSettings.fogEndDistance);
		// Once an enemy has spawned, the prefab's shared material carries the sun values, so every
		// pooled copy shows them.
		Assert.True(Host.RunUntil(() => Find<EnemyController>(), 5f));
		Assert.Equal((Vector4)sun.lightAngle, paint.GetVector("_LightDir"));
		Assert.Same(sun.reflectionMap, paint.GetTexture("_Refl"));

		// The bolt object shows for a single frame, with the thunder sound playing as it does.
		Assert.True(Host.RunUntil(() => lightning.thunderObjects[0].activeSelf, 6f));
		Assert.True(lightning.thunderAudio.source.isPlaying);
		Host.Step();
		Assert.False(lightning.thunderObjects[0].activeSelf);
		// The sky's _Lightning value spikes above 2.9 within 0.2 s and settles back to exactly 1
		// within a second.
		Assert.True(Host.RunUntil(() => sky.material.GetFloat("_Lightning") > 2.9f, 0.2f));
		Assert.True(Host.RunUntil(() => sky.material.GetFloat("_Lightning") == 1f, 1f));

		// The fog starts closing while the zone is between 400 and 470, short of the marker at
		// 700; 1.2 s later it must be within 5 of the curve's end value, 120.
		Assert.True(Host.RunUntil(() => RenderSettings.fogEndDistance < 300f, 5f));
		Assert.InRange(Zone, 400f, 470f);
		Host.Run(1.2f);
		Assert.InRange(RenderSettings.fogEndDistance, 120f, 125f);
		NoScriptErrors();
	}

	[Fact]
	public void RendererScriptsSetAndAnimateTheirMaterialsWhenTriggered() {
		LevelController level = Level();
		RendererSetTexture paint = Drawn<RendererSetTexture>(level, 0f);
		paint.setTo = new Texture2D(16, 16);
		// Two material slots on one renderer, listed twice with indices 0 and 1, so setTo must
		// land in both slots.
		paint.renderer.sharedMaterials = new Material[2];
		paint.setToRenderers = new Renderer[] { paint.renderer, paint.renderer };
		paint.materialIndex = new int[] { 0, 1 };
		RendererSetVisible show = Drawn<RendererSetVisible>(level, 0f);
		show.setTo = true;
		show.renderers = new Renderer[] { show.renderer };
		// Hidden at first, so that the trigger turning it on can be seen.
		show.renderer.enabled = false;
		RendererLerpMaterial glow = Drawn<RendererLerpMaterial>(level, 0f);
		glow.valueName = "_Glow";
		glow.transitionTime = 1f;
		glow.renderers = new Renderer[] { glow.renderer };
		RendererAnimateMaterial dissolve = Drawn<RendererAnimateMaterial>(level, 0f);
		// startEnabled false keeps the dissolve value still until the trigger starts it.
		dissolve.startEnabled = false;
		dissolve.valueName = "_Dissolve";
		dissolve.valueStart = 1f;
		dissolve.valueEnd = 3f;
		dissolve.transitionTime = 2f;
		RendererAnimateMaterialCurve flash = Drawn<RendererAnimateMaterialCurve>(level, 0f);
		flash.valueName = "_Flash";
		flash.curve = AnimationCurve.Linear(0f, 0f, 1f, 4f);
		flash.curveLength = 1f;
		flash.disableRendererOnEnd = true;
		// The flash starts inactive; CommonActivate switches its object on when triggered, which
		// starts its curve.
		flash.gameObject.SetActive(false);
		CommonActivate flashOn = level.gameObject.AddComponent<CommonActivate>();
		flashOn.activate = new GameObject[] { flash.gameObject };
		RendererIncreaseTime water = Drawn<RendererIncreaseTime>(level, 0f);
		water.OverrideUse = true;
		// _InputTime advances at 0.4 of game time: 0.6 s gives about 0.24, and a further step plus
		// 1 s brings it to about 0.64.
		water.speedMultiplier = 0.4f;
		RendererAttachLine tether = At<RendererAttachLine>(level, 0f, 0f);
		tether.lr = tether.gameObject.AddComponent<LineRenderer>();
		tether.target = Child(level.gameObject, "anchor").transform;
		// The tether and water run without a trigger; the other five wait for the one at 250.
		TriggerAt(level, 250f, paint, show, glow, dissolve, flashOn);
		Wake(level.gameObject);

		Host.Run(0.6f);
		Assert.Same(paint.setTo, paint.renderer.sharedMaterials[0].GetTexture("_MainTex"));
		Assert.Same(paint.setTo, paint.renderer.sharedMaterials[1].GetTexture("_MainTex"));
		Assert.True(show.renderer.enabled);
		// The ranges leave room for the time the zone takes to reach the trigger: glow runs 0→1
		// over 1 s, dissolve 1→3 over 2 s, and the flash curve 0→4 over 1 s reaches at most 2.4 by
		// 0.6 s.
		Assert.InRange(glow.renderer.material.GetFloat("_Glow"), 0.3f, 0.6f);
		Assert.InRange(dissolve.renderer.material.GetFloat("_Dissolve"), 1.3f, 1.6f);
		Assert.InRange(flash.renderer.material.GetFloat("_Flash"), 1.2f, 2.4f);
		Assert.InRange(water.renderer.material.GetFloat("_InputTime"), 0.2f, 0.26f);
		tether.target.position = new Vector3(30f, 0f, 90f);
		// The line's second point follows the moved target within one frame.
		Host.Step();
		Assert.Equal(tether.target.position, tether.lr.GetPosition(1));
		Host.Run(1f);
		// After its transition time the glow rests at exactly 1, and the flash renderer is off
		// because disableRendererOnEnd is set.
		Assert.Equal(1f, glow.renderer.material.GetFloat("_Glow"));
		Assert.False(flash.renderer.enabled);
		Assert.InRange(water.renderer.material.GetFloat("_InputTime"), 0.6f, 0.66f);
		NoScriptErrors();
	}
}
