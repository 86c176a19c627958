/*
 * Exercises the ion cannon boss. A shared builder places the boss in a level with a chosen number
 * of front guns and the parts its defeat sequence uses, and each test then drives the scene on the
 * host clock. One test shoots the guns and follows the boss through its death flash, music fade,
 * camera move and exit. One runs the cylinder phase with five rotating weapons. One checks that a
 * lone cylinder weapon keeps firing its trigger scripts.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class IonCannonTests : GameTest {
	// the boss as its level holds it, with its guns, sections, effects and the camera moves of its fall
	static LevelBossIonCannon Boss(LevelController level, int guns) {
		End(level, 100000f);
		GameObject bossGo = At(level.gameObject, 0f, 600f, "enemyIonCannon");
		LevelBossIonCannon boss = bossGo.AddComponent<LevelBossIonCannon>();
		Enemy(bossGo, 100f, boss, bossGo.AddComponent<EnemyIonCannonExit>());
		bossGo.AddComponent<SphereCollider>().enabled = false;
		// The caller sizes the gun array. With 0 guns the loop below is skipped, which is how the
		// cylinder test builds a boss with no front guns.
		boss.frontGuns = new EnemyIonCannonGun[guns];
		for (int i = 0; i < guns; i++) {
			GameObject gunGo = Child(bossGo, "gun" + i);
			gunGo.AddComponent<BoxCollider>();
			gunGo.AddComponent<CommonRotate>();
			EnemyIonCannonGun gun = boss.frontGuns[i] = gunGo.AddComponent<EnemyIonCannonGun>();
			gun.animationMeshes = new Animation[] { Animated(gunGo, "fire") };
			gun.muzzleFlash = gunGo.AddComponent<CommonActivate>();
			gun.activateAudio = Sound(gunGo, "activate");
			// Each gun has 10 health, so the 20 damage dealt in the first test destroys a gun in a
			// single hit.
			Enemy(gunGo, 10f, gun);
		}
		boss.frontSection = boss.zGoalPosition1 = Child(bossGo, "front").transform;
		boss.cylinder = Child(bossGo, "cylinder");
		boss.ionBlast = Child(bossGo, "ionBlast");
		boss.firstCylinderFire = Child<ParticleSystem>(bossGo, "cylinderFire");
		boss.audioCylinder = Sound(bossGo, "cylinderAudio");
		boss.glideCamera = Animated(Child(level.gameObject, "glideCamera"), "bossDefeat");
		boss.cameraTrigger = Child<LevelSetCameraGoal>(level.gameObject, "cameraGoal");
		// The first test expects the camera attach offset to grow by exactly this (0, 0, 200) goal
		// once the end explosion appears.
		boss.cameraTrigger.triggerOnly = true;
		boss.cameraTrigger.goal = new Vector3(0f, 0f, 200f);
		boss.endExplosionGeo = Off(bossGo, "explosion");
		return boss;
	}

	[Fact]
	public void ShotGunsShrinkTheBossBarAndTheFallenBossFlashesFadesTheMusicAndLeaves() {
		LevelController level = Level();
		LevelBossIonCannon boss = Boss(level, 2);
		GameObject bossGo = boss.gameObject;
		EnemyController hull = bossGo.GetComponent<EnemyController>();
		EnemyBossBar bar = Child<EnemyBossBar>(level.gameObject, "bossBar");
		// With startHealth 2 and two guns, losing one gun should scale the health joint to about
		// 0.5 on x. The check below accepts 0.49 to 0.51.
		bar.startHealth = 2f;
		bar.healthJoint = Child(bar.gameObject, "health").transform;
		TriggerAt(level, 300f, boss, bar);
		Wake(level.gameObject);

		Host.Run(2f);
		Global.currentMusic.Play();
		boss.frontGuns[0].GetComponent<EnemyController>().Damage(20f, Global.playerShip.gameObject);
		Host.Run(1f);
		Assert.Equal(1, boss.aliveGuns);
		Assert.InRange(bar.healthJoint.localScale.x, 0.49f, 0.51f);
		// The offset is captured before the finale so it can later be compared with the offset
		// plus the camera trigger's goal.
		Vector3 cameraOffset = Global.cameraAttach.offset;

		// the boss's finale shoots its last gun and then the boss itself
		Assert.True(Host.RunUntil(() => hull.currentHealth < 0f, 25f));
		// One 0.06 second step after the hull's health falls below zero is enough for the white
		// flash to be enabled with a positive fade blend.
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

	[Fact]
	public void TheCylinderFiresItsLiveWeaponsInTurnAndFallsWhenFewerThanFourAreLeft() {
		LevelController level = Level();
		LevelBossIonCannon boss = Boss(level, 0);
		boss.currentState = LevelBossIonCannon.BossStates.FirstCylinder; // the fight has come to the cylinder
		EnemyIonCannonCylinderRotator rotator = boss.cylinder.AddComponent<EnemyIonCannonCylinderRotator>();
		rotator.audio.error = boss.cylinder.AddComponent<AudioSource>();
		// A single array serves as both the boss's front cylinder weapons and the rotator's
		// attached weapons, so both see the same five objects.
		EnemyIonCannonCylinderWeapon[] weapons = boss.frontCylinderWeapons = rotator.attachedWeapons = new EnemyIonCannonCylinderWeapon[5];
		for (int i = 0; i < weapons.Length; i++) {
			GameObject go = Child(boss.cylinder, "weapon");
			go.transform.localEulerAngles = new Vector3(0f, 0f, 72f * i);
			weapons[i] = go.AddComponent<EnemyIonCannonCylinderWeapon>();
			weapons[i].beamAnimator = Animated(Child(go, "beam"), "fire");
			weapons[i].beamAnimator.gameObject.SetActive(false);
			Enemy(go, 10f, weapons[i]);
		}
		MeshRenderer shield = Child<MeshRenderer>(boss.gameObject, "shield"), wreck = Child<MeshRenderer>(boss.gameObject, "wreck");
		wreck.enabled = false;
		boss.firstCylinderDectivateOnDeath = new Renderer[] { shield };
		boss.firstCylinderActivateOnDeath = new Renderer[] { wreck };
		boss.cylinder.SetActive(false);
		TriggerAt(level, 300f, boss);
		Wake(level.gameObject);

		EnemyIonCannonCylinderWeapon last = null;
		// Each of two rounds waits up to 12 seconds for a weapon other than the last one hit to
		// show its beam while active. It checks that only one weapon is active, then kills that
		// weapon with 20 damage. Two kills leave three of the five weapons.
		for (int k = 0; k < 2; k++) {
			Assert.True(Host.RunUntil(() => System.Array.Exists(weapons, w => w != last && w.beamAnimator.gameObject.activeSelf && w.controller.enemyActive), 12f));
			last = System.Array.Find(weapons, w => w.controller.enemyActive);
			Assert.Single(System.Array.FindAll(weapons, w => w.controller.enemyActive));
			Assert.False(boss.firstCylinderFire.isPlaying);
			last.controller.Damage(20f, Global.playerShip.gameObject);
		}
		Host.Step();
		Host.Step();
		Assert.True(boss.firstCylinderFire.isPlaying);
		Assert.True(wreck.enabled && !shield.enabled);
		Assert.DoesNotContain(weapons, w => w.gameObject.activeSelf);
		Assert.True(Host.RunUntil(() => !boss.cylinder.activeSelf, 1.1f));
		NoScriptErrors();
	}

	[Fact]
	public void ALoneCylinderWeaponFiresAgainAndAgain() {
		LevelController level = Level();
		EnemyIonCannonCylinderWeapon weapon = Child<EnemyIonCannonCylinderWeapon>(level.gameObject, "weapon");
		weapon.beamAnimator = Animated(Child(weapon.gameObject, "beam"), "fire");
		// The trigger target is a credits object worth 1, called through "Trigger". Level credits
		// above 1 after 12 seconds therefore show the weapon fired more than once.
		weapon.triggerScripts = On(Credits(weapon.gameObject, 1));
		weapon.triggerScriptsMethod = "Trigger";
		Enemy(weapon.gameObject, 10f);
		Child<EnemyIonCannonCylinderRotator>(level.gameObject, "cylinder").attachedWeapons = new EnemyIonCannonCylinderWeapon[] { weapon };
		Wake(level.gameObject);
		Host.Run(12f);
		Assert.True(level.levelCredits > 1);
		NoScriptErrors();
	}
}
