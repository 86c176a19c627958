/*
 * Checks set-piece scripts in a flown level: the crystal crane's two halves with their health and
 * model swaps, squidy bosses strafing, the overlord shake spawner's motion, the nuke rotator
 * stopping, and enemy pieces driven by direct Trigger calls. Each test builds its objects on
 * Level(), calls Fly, then steps time or triggers components and checks the visible state.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class SetPieceTests : GameTest {
	[Fact]
	public void CraneHalvesSwapModelsAsTheShipsShotsWearThemDown() {
		LevelController level = Level();
		LevelCrystalCrane crane = At<LevelCrystalCrane>(level, 0f, 600f);
		GameObject c = crane.gameObject;
		crane.frontHealth = crane.backHealth = 40f;
		// Both halves start at 40 health, and the models switch as health falls past 30 and then
		// 10.
		crane.modelSwitchHealthThreshold = new float[] { 30f, 10f };
		Renderer[] front = crane.frontModels = new Renderer[] { Child<MeshRenderer>(c, "front0"), Child<MeshRenderer>(c, "front1"), Child<MeshRenderer>(c, "front2") };
		Renderer[] back = crane.backModels = new Renderer[] { Child<MeshRenderer>(c, "back0"), Child<MeshRenderer>(c, "back1") };
		// Each side starts with only its first model enabled.
		front[1].enabled = front[2].enabled = back[1].enabled = false;
		ParticlePlay debris = Add<ParticlePlay>(c);
		debris.effects = new ParticleSystem[] { Child<ParticleSystem>(c, "debris") };
		// Destroying a part plays the debris particles. The test checks this when the second front
		// model appears.
		crane.triggerOnPartDestruction = On(debris);
		// the front half sits in the ship's line of fire (it fires from about 4.5 s on), the back half high above it
		for (int i = 0; i < 2; i++) {
			LevelCrystalCraneCollide half = Child<LevelCrystalCraneCollide>(c, "half" + i);
			// half0 sits at the crane's origin and half1 sits 60 above it.
			half.transform.localPosition = new Vector3(0f, 60f * i, 0f);
			half.craneController = crane;
			half.isFront = i == 0;
			half.rotationVector = 10f;
			Add<SphereCollider>(half.gameObject).radius = 15f;
		}
		Fly(level);

		Assert.True(Host.RunUntil(() => front[1].enabled, 8f));
		Assert.True(!front[0].enabled && debris.effects[0].isPlaying);
		Assert.True(Host.RunUntil(() => front[2].enabled, 4f));
		// The back half is untouched: still at 40 health on its first model.
		Assert.True(!front[1].enabled && back[0].enabled && !back[1].enabled && crane.backHealth == 40f);
		Host.Run(2f);
		float turned = crane.transform.eulerAngles.y;
		Host.Run(0.2f);
		Assert.Equal(50f, crane.rotationVelocity);
		// At a rotationVelocity of 50, 0.2 s turns the crane 50 × 0.2 = 10 degrees.
		Assert.Equal(turned + 10f, crane.transform.eulerAngles.y, 0.6f);
		NoScriptErrors();
	}

	[Fact]
	public void SquidyStrafesToTheShipOverlordSpawnerShakesAndTheNukeRotatorStops() {
		LevelController level = Level();
		GameObject root = level.gameObject;
		// Two squidies at x -60 and 60.
		EnemyBossSquidy[] squidies = { At<EnemyBossSquidy>(root, -60f, 200f), At<EnemyBossSquidy>(root, 60f, 200f) };
		// After 0.2 s, one timed trigger calls Strafe on both.
		Timed(root, 0.2f, squidies).triggerScriptsMethod = "Strafe";
		foreach (EnemyBossSquidy squidy in squidies) {
			squidy.animateLeft = Animate(Child(squidy.gameObject, "left"), "left", 3f);
			squidy.animateRight = Animate(Child(squidy.gameObject, "right"), "right", 3f);
		}
		LevelBossOverlordShakeSpawner spawner = At<LevelBossOverlordShakeSpawner>(root, 10f, 300f);
		CommonRotateAdvanced spin = Child<CommonRotateAdvanced>(root, "nuke");
		spin.tag = "Special";
		// The nuke starts at a yaw of 30 and turns 90 a second once triggered.
		spin.transform.eulerAngles = new Vector3(0f, 30f, 0f);
		spin.rotationVector = new Vector3(0f, 90f, 0f);
		LevelNukeStopRotator stopper = Child<LevelNukeStopRotator>(root, "stopper");
		Fly(level);

		spin.Trigger();
		float lastX = spawner.transform.position.x;
		int moved = 0;
		for (int i = 0; i < 60; i++) {
			Host.Step();
			Vector3 p = spawner.transform.position;
			// The spawner stays between -90 and 110, which is 100 either side of its x of 10. Its
			// z stays fixed at 300.
			Assert.True(p.x >= -90f && p.x < 110f && p.z == 300f);
			if (p.x != lastX) moved++;
			lastX = p.x;
		}
		// It moved on more than 50 of the 60 steps.
		Assert.True(moved > 50);
		foreach (EnemyBossSquidy squidy in squidies) Assert.Equal(Global.playerShip.transform.position.x, squidy.transform.position.x, 3f);
		// The left squidy plays its right animation to reach the ship, and the right squidy plays
		// its left one.
		Assert.True(squidies[0].animateRight.animationMeshes[0].isPlaying && !squidies[0].animateLeft.animationMeshes[0].isPlaying);
		Assert.True(squidies[1].animateLeft.animationMeshes[0].isPlaying && !squidies[1].animateRight.animationMeshes[0].isPlaying);
		Assert.NotEqual(30f, spin.transform.eulerAngles.y, 1f);
		stopper.Trigger();
		Host.Run(0.5f);
		// Within half a second the stopper returns the nuke to its starting yaw of 30.
		Assert.Equal(30f, spin.transform.eulerAngles.y, 0.01f);
		NoScriptErrors();
	}

	[Fact]
	public void EnemySetPiecesFireHideBranchOnPartsAndMoveTraffic() {
		LevelController level = Level();
		GameObject root = level.gameObject;
		// a cacoon: its ball grows and hides, then the cacoon fires one shot
		EnemyController cacoon = Enemy(Child(root, "cacoon"), 10f);
		EnemyFire fire = Add<EnemyFire>(cacoon.gameObject);
		// The cacoon does not fire when enabled; only the ball's fireScript call makes it shoot.
		fire.fireOnEnable = false;
		EnemyFire.ProjectileSpawn spot = new EnemyFire.ProjectileSpawn();
		spot.projectile = Host.Prefab("cacoonShot", typeof(ProjectileEnemyController)).transform;
		fire.spawnSpots = new EnemyFire.ProjectileSpawn[] { spot };
		EnemyCacoonBall ball = Child<EnemyCacoonBall>(cacoon.gameObject, "ball");
		ball.fireScript = fire;
		// a gunner that reacts to whether its chainguns survive; a boss of two parts that dies with its last part
		GameObject gunner = Child(root, "gunner"), rage = Off(gunner, "rage"), flee = Off(gunner, "flee"), wreck = Off(root, "wreck");
		EnemyGunnerTriggerIfNoChainguns check = Add<EnemyGunnerTriggerIfNoChainguns>(gunner);
		check.chainguns = new GameObject[] { Child(gunner, "gun1"), Child(gunner, "gun2") };
		check.triggerIfHasChainguns = On(Activates(gunner, rage));
		check.triggerIfNoChainguns = On(Activates(gunner, flee));
		LevelTriggerMultiDeathComponent[] parts = { Child<LevelTriggerMultiDeathComponent>(root, "part0"), Child<LevelTriggerMultiDeathComponent>(root, "part1") };
		for (int i = 0; i < 2; i++) {
			parts[i].otherComponents = new GameObject[] { parts[1 - i].gameObject };
			parts[i].triggerScripts = On(Activates(root, wreck));
		}
		EnemyBossBar bar = Child<EnemyBossBar>(root, "bossBar");
		bar.hideAnimation = Animate(bar.gameObject, "hide", 1f);
		bar.healthJoint = bar.transform;
		// Two hiders: one only hides the bar, the other also deactivates it.
		EnemyBossBarHide hideBar = Add<EnemyBossBarHide>(root), removeBar = Add<EnemyBossBarHide>(root);
		removeBar.deactivateIt = true;
		LevelTraffic car = At<LevelTraffic>(root, -50f, 300f);
		car.onStart = true;
		// The car starts on its own and moves at -100 a second in z for 1 s from z 300.
		car.moveSpeed = new Vector3(0f, 0f, -100f);
		car.moveTime = 1f;
		Fly(level);

		Host.Run(0.4f);
		// At 0.4 s the ball is part grown, no shot exists yet, and the car has moved back about
		// 40.
		Assert.InRange(ball.transform.localScale.x, 0.3f, 0.7f);
		Assert.Null(Find<ProjectileEnemyController>());
		Assert.InRange(car.transform.position.z, 240f, 260f);
		Host.Run(0.7f);
		Assert.InRange(car.transform.position.z, 270f, 300f);
		// The ball hides within 2 s. One step later the shot exists and is active.
		Assert.True(Host.RunUntil(() => !ball.gameObject.activeSelf, 2f));
		Host.Step();
		ProjectileEnemyController shot = Find<ProjectileEnemyController>();
		Assert.True(shot && shot.isActive);

		check.Trigger();
		// With both chainguns active, the check activates rage rather than flee.
		Assert.True(rage.activeSelf && !flee.activeSelf);
		foreach (GameObject gun in check.chainguns) gun.SetActive(false);
		// With both guns inactive, the same check activates flee.
		check.Trigger();
		Assert.True(flee.activeSelf);
		// each part's death runs its check, then the part is despawned
		foreach (LevelTriggerMultiDeathComponent part in parts) {
			Assert.False(wreck.activeSelf);
			part.Trigger();
			part.gameObject.SetActive(false);
		}
		// Only after both parts have died is the wreck activated.
		Assert.True(wreck.activeSelf);
		hideBar.Trigger();
		// Hiding plays the bar's "hide" animation and clears Global.bossBar.
		Assert.True(bar.animation.IsPlaying("hide") && !Global.bossBar);
		bar.gameObject.SetActive(false);
		// The bar is turned off and on again before the removing hider runs. That hider then
		// leaves it inactive.
		bar.gameObject.SetActive(true);
		removeBar.Trigger();
		Assert.False(bar.gameObject.activeSelf);
		NoScriptErrors();
	}
}
