using UnityEngine;
using Xunit;

public class IonCannonTests : GameTest {
	static EnemyController Enemy(GameObject go, float health, params MonoBehaviour[] onDeath) {
		EnemyController enemy = go.AddComponent<EnemyController>();
		enemy.startHealth = health;
		enemy.despawnOnDeath = false;
		enemy.triggerOnDeath = onDeath;
		return enemy;
	}

	[Fact]
	public void ShotGunsShrinkTheBossBarAndTheFallenBossFlashesFadesTheMusicAndLeaves() {
		LevelController level = LevelScenes.Flying();
		GameScenes.End(level, 100000f);
		GameObject bossGo = LevelScenes.Place(level, "enemyIonCannon", 600f);
		LevelBossIonCannon boss = bossGo.AddComponent<LevelBossIonCannon>();
		EnemyController hull = Enemy(bossGo, 100f, boss, bossGo.AddComponent<EnemyIonCannonExit>());
		bossGo.AddComponent<SphereCollider>().enabled = false;
		boss.frontGuns = new EnemyIonCannonGun[2];
		for (int i = 0; i < 2; i++) {
			GameObject gunGo = GameScenes.Child(bossGo, "gun" + i);
			gunGo.AddComponent<BoxCollider>();
			gunGo.AddComponent<CommonRotate>();
			EnemyIonCannonGun gun = boss.frontGuns[i] = gunGo.AddComponent<EnemyIonCannonGun>();
			gun.animationMeshes = new Animation[] { GameScenes.Animated(gunGo, "fire") };
			gun.muzzleFlash = gunGo.AddComponent<CommonActivate>();
			gun.activateAudio = GameScenes.Sound(gunGo, "activate");
			Enemy(gunGo, 10f, gun);
		}
		boss.frontSection = boss.zGoalPosition1 = GameScenes.Child(bossGo, "front").transform;
		boss.cylinder = GameScenes.Child(bossGo, "cylinder");
		boss.ionBlast = GameScenes.Child(bossGo, "ionBlast");
		boss.firstCylinderFire = GameScenes.Child<ParticleSystem>(bossGo, "cylinderFire");
		boss.audioFire = GameScenes.Sound(bossGo, "fire");
		boss.audioCylinder = GameScenes.Sound(bossGo, "cylinderAudio");
		boss.fireShake = GameScenes.Child<CameraShake>(bossGo, "shake");
		boss.glideCamera = GameScenes.Animated(GameScenes.Child(level.gameObject, "glideCamera"), "bossDefeat");
		boss.cameraTrigger = GameScenes.Child<LevelSetCameraGoal>(level.gameObject, "cameraGoal");
		boss.cameraTrigger.triggerOnly = true;
		boss.cameraTrigger.goal = new Vector3(0f, 0f, 200f);
		boss.endExplosionGeo = GameScenes.Child(bossGo, "explosion");
		boss.endExplosionGeo.SetActive(false);
		EnemyBossBar bar = GameScenes.Child<EnemyBossBar>(level.gameObject, "bossBar");
		bar.startHealth = 2f;
		bar.healthJoint = GameScenes.Child(bar.gameObject, "health").transform;
		LevelScenes.TriggerAt(level, 300f, boss, bar);
		GameScenes.Wake(level.gameObject);

		Host.Run(2f);
		Global.currentMusic.Play();
		boss.frontGuns[0].GetComponent<EnemyController>().Damage(20f, Global.playerShip.gameObject);
		Host.Run(1f);
		Assert.Equal(1, boss.aliveGuns);
		Assert.InRange(bar.healthJoint.localScale.x, 0.49f, 0.51f);
		Vector3 cameraOffset = Global.cameraAttach.offset;

		// the boss's finale shoots its last gun and then the boss itself
		Assert.True(Host.RunUntil(() => hull.currentHealth < 0f, 25f));
		Host.Run(0.06f);
		Renderer flash = Global.whiteFlash.renderer;
		Assert.True(flash.enabled);
		Assert.True(flash.material.GetFloat("_FadeBlend") > 0f);
		Host.Run(1.55f);
		Assert.Equal(0, boss.aliveGuns);
		Assert.InRange(bar.healthJoint.localScale.x, 0f, 0.01f);
		Assert.False(flash.enabled);
		Assert.Equal(0f, Global.currentMusic.source.volume);
		Assert.True(Host.RunUntil(() => boss.endExplosionGeo.activeSelf, 2f));
		Assert.True(flash.enabled);
		Assert.True(boss.glideCamera.IsPlaying("bossDefeat"));
		Assert.Equal(cameraOffset + boss.cameraTrigger.goal, Global.cameraAttach.offset);
		Assert.True(Host.RunUntil(() => level.levelHasEnded, 6f));
		Assert.InRange(bossGo.transform.position.z, 1400f, 1500f);
		NoScriptErrors();
	}
}
