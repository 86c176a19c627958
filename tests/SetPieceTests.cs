using UnityEngine;
using Xunit;
using static GameScenes;

public class SetPieceTests : GameTest {
	static T Placed<T>(GameObject parent, string name, float x, float z) where T : Component {
		T part = Child<T>(parent, name);
		part.transform.position = new Vector3(x, 0f, z);
		return part;
	}

	[Fact]
	public void CraneHalvesSwapModelsAsTheShipsShotsWearThemDown() {
		LevelController level = SetPieceScenes.Level();
		LevelCrystalCrane crane = Placed<LevelCrystalCrane>(level.gameObject, "crane", 0f, 600f);
		crane.frontHealth = crane.backHealth = 40f;
		crane.modelSwitchHealthThreshold = new float[] { 30f, 10f };
		crane.frontModels = new Renderer[] { Child<MeshRenderer>(crane.gameObject, "front0"), Child<MeshRenderer>(crane.gameObject, "front1"), Child<MeshRenderer>(crane.gameObject, "front2") };
		crane.backModels = new Renderer[] { Child<MeshRenderer>(crane.gameObject, "back0"), Child<MeshRenderer>(crane.gameObject, "back1") };
		crane.frontModels[1].enabled = crane.frontModels[2].enabled = crane.backModels[1].enabled = false;
		ParticlePlay debris = Add<ParticlePlay>(crane.gameObject);
		debris.effects = new ParticleSystem[] { Child<ParticleSystem>(crane.gameObject, "debris") };
		crane.triggerOnPartDestruction = new MonoBehaviour[] { debris };
		// the front half sits in the ship's line of fire (it fires from about 4.5 s on), the back half high above it
		for (int i = 0; i < 2; i++) {
			LevelCrystalCraneCollide half = Child<LevelCrystalCraneCollide>(crane.gameObject, i == 0 ? "frontHalf" : "backHalf");
			half.transform.localPosition = new Vector3(0f, 60f * i, 0f);
			half.craneController = crane;
			half.isFront = i == 0;
			half.rotationVector = 10f;
			Add<SphereCollider>(half.gameObject).radius = 15f;
		}
		SetPieceScenes.Fly(level);

		Assert.True(Host.RunUntil(() => crane.frontModels[1].enabled, 8f));
		Assert.False(crane.frontModels[0].enabled);
		Assert.True(debris.effects[0].isPlaying);
		Assert.True(Host.RunUntil(() => crane.frontModels[2].enabled, 4f));
		Assert.False(crane.frontModels[1].enabled);
		Assert.True(crane.backModels[0].enabled && !crane.backModels[1].enabled);
		Assert.Equal(40f, crane.backHealth);
		Host.Run(2f);
		float turned = crane.transform.eulerAngles.y;
		Host.Run(0.2f);
		Assert.Equal(50f, crane.rotationVelocity);
		Assert.Equal(turned + 10f, crane.transform.eulerAngles.y, 0.6f);
		NoScriptErrors();
	}

	[Fact]
	public void SquidyStrafesToTheShipOverlordSpawnerShakesAndTheNukeRotatorStops() {
		LevelController level = SetPieceScenes.Level();
		EnemyBossSquidy[] squidies = { Placed<EnemyBossSquidy>(level.gameObject, "squidyL", -60f, 200f), Placed<EnemyBossSquidy>(level.gameObject, "squidyR", 60f, 200f) };
		CommonTriggerTimed strafe = Add<CommonTriggerTimed>(level.gameObject);
		strafe.triggerScripts = squidies;
		strafe.triggerScriptsMethod = "Strafe";
		strafe.waitTime = 0.2f;
		foreach (EnemyBossSquidy squidy in squidies) {
			squidy.animateLeft = SetPieceScenes.Animate(Child(squidy.gameObject, "left"), "left", 3f);
			squidy.animateRight = SetPieceScenes.Animate(Child(squidy.gameObject, "right"), "right", 3f);
		}
		LevelBossOverlordShakeSpawner spawner = Placed<LevelBossOverlordShakeSpawner>(level.gameObject, "spawner", 10f, 300f);
		GameObject nuke = Child(level.gameObject, "nuke");
		nuke.tag = "Special";
		nuke.transform.eulerAngles = new Vector3(0f, 30f, 0f);
		CommonRotateAdvanced spin = Add<CommonRotateAdvanced>(nuke);
		spin.rotationVector = new Vector3(0f, 90f, 0f);
		spin.activationTransitionTime = 0.5f;
		LevelNukeStopRotator stopper = Child<LevelNukeStopRotator>(level.gameObject, "stopper");
		SetPieceScenes.Fly(level);

		spin.Trigger();
		float lastX = spawner.transform.position.x;
		int moved = 0;
		for (int i = 0; i < 60; i++) {
			Host.Step();
			Vector3 p = spawner.transform.position;
			Assert.True(p.x >= -90f && p.x < 110f && p.z == 300f);
			if (p.x != lastX) moved++;
			lastX = p.x;
		}
		Assert.True(moved > 50);
		float shipX = Global.playerShip.transform.position.x;
		foreach (EnemyBossSquidy squidy in squidies) Assert.Equal(shipX, squidy.transform.position.x, 3f);
		Assert.True(squidies[0].animateRight.animationMeshes[0].isPlaying && !squidies[0].animateLeft.animationMeshes[0].isPlaying);
		Assert.True(squidies[1].animateLeft.animationMeshes[0].isPlaying && !squidies[1].animateRight.animationMeshes[0].isPlaying);

		Assert.NotEqual(30f, nuke.transform.eulerAngles.y, 1f);
		stopper.Trigger();
		Host.Run(0.5f);
		Assert.Equal(30f, nuke.transform.eulerAngles.y, 0.01f);
		NoScriptErrors();
	}

	static GameObject Off(GameObject parent, string name) {
		GameObject go = Child(parent, name);
		go.SetActive(false);
		return go;
	}

	static CommonActivate Shows(GameObject shown) {
		CommonActivate activate = Add<CommonActivate>(shown.transform.parent.gameObject);
		activate.activate = new GameObject[] { shown };
		return activate;
	}

	[Fact]
	public void EnemySetPiecesFireHideBranchOnPartsAndMoveTraffic() {
		LevelController level = SetPieceScenes.Level();
		GameObject root = level.gameObject;
		// a cacoon: its ball grows and hides, then the cacoon fires one shot
		EnemyController cacoon = SetPieceScenes.Enemy(root, "cacoon", 10f);
		cacoon.transform.position = new Vector3(20f, 0f, 400f);
		EnemyFire fire = Add<EnemyFire>(cacoon.gameObject);
		fire.fireOnEnable = false;
		EnemyFire.ProjectileSpawn spot = new EnemyFire.ProjectileSpawn();
		spot.projectile = Host.Prefab("cacoonShot", typeof(ProjectileEnemyController)).transform;
		fire.spawnSpots = new EnemyFire.ProjectileSpawn[] { spot };
		EnemyCacoonBall ball = Child<EnemyCacoonBall>(cacoon.gameObject, "ball");
		ball.fireScript = fire;
		// a gunner that reacts to whether its chainguns survive; a boss of two parts that dies with its last part
		GameObject gunner = Child(root, "gunner");
		EnemyGunnerTriggerIfNoChainguns check = Add<EnemyGunnerTriggerIfNoChainguns>(gunner);
		check.chainguns = new GameObject[] { Child(gunner, "gun1"), Child(gunner, "gun2") };
		GameObject rage = Off(gunner, "rage"), flee = Off(gunner, "flee");
		check.triggerIfHasChainguns = new MonoBehaviour[] { Shows(rage) };
		check.triggerIfNoChainguns = new MonoBehaviour[] { Shows(flee) };
		GameObject wreck = Off(root, "wreck");
		LevelTriggerMultiDeathComponent[] parts = new LevelTriggerMultiDeathComponent[2];
		EnemyDamage[] kills = new EnemyDamage[2];
		for (int i = 0; i < 2; i++) {
			EnemyController part = SetPieceScenes.Enemy(root, "part" + i, 1f);
			parts[i] = Add<LevelTriggerMultiDeathComponent>(part.gameObject);
			parts[i].triggerScripts = new MonoBehaviour[] { Shows(wreck) };
			CommonDeactivate gone = Add<CommonDeactivate>(part.gameObject);
			gone.deactivate = new GameObject[] { part.gameObject };
			part.triggerOnDeath = new MonoBehaviour[] { parts[i], gone };
			kills[i] = SetPieceScenes.Hit(part, 5f);
		}
		parts[0].otherComponents = new GameObject[] { parts[1].gameObject };
		parts[1].otherComponents = new GameObject[] { parts[0].gameObject };
		EnemyBossBar bar = Child<EnemyBossBar>(root, "bossBar");
		bar.hideAnimation = SetPieceScenes.Animate(bar.gameObject, "hide", 1f);
		bar.healthJoint = bar.transform;
		EnemyBossBarHide hideBar = Add<EnemyBossBarHide>(root), removeBar = Add<EnemyBossBarHide>(root);
		removeBar.deactivateIt = true;
		LevelTraffic car = Placed<LevelTraffic>(root, "car", -50f, 300f);
		car.onStart = true;
		car.moveSpeed = new Vector3(0f, 0f, -100f);
		car.moveTime = 1f;
		SetPieceScenes.Fly(level);

		Host.Run(0.4f);
		Assert.InRange(ball.transform.localScale.x, 0.3f, 0.7f);
		Assert.Null(Object.FindObjectOfType(typeof(ProjectileEnemyController)));
		Assert.InRange(car.transform.position.z, 240f, 260f);
		Host.Run(0.7f);
		Assert.InRange(car.transform.position.z, 270f, 300f);
		Assert.True(Host.RunUntil(() => !ball.gameObject.activeSelf, 2f));
		Host.Step();
		ProjectileEnemyController shot = (ProjectileEnemyController)Object.FindObjectOfType(typeof(ProjectileEnemyController));
		Assert.True(shot && shot.isActive);

		check.Trigger();
		Assert.True(rage.activeSelf && !flee.activeSelf);
		foreach (GameObject gun in check.chainguns) gun.SetActive(false);
		check.Trigger();
		Assert.True(flee.activeSelf);
		kills[0].Trigger();
		Host.Run(0.1f);
		Assert.False(parts[0].gameObject.activeSelf || wreck.activeSelf);
		kills[1].Trigger();
		Host.Run(0.1f);
		Assert.True(wreck.activeSelf);

		hideBar.Trigger();
		Assert.True(bar.animation.IsPlaying("hide") && !Global.bossBar);
		bar.gameObject.SetActive(false);
		bar.gameObject.SetActive(true);
		removeBar.Trigger();
		Assert.False(bar.gameObject.activeSelf);
		NoScriptErrors();
	}
}
