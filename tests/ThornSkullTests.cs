/*
 * Builds a skull boss fight by hand in a level: a chase rig with a three-second clip, a core enemy
 * whose sphere weak spot starts closed, four thorn enemies whose deaths all report to the skull,
 * and a beam gun aimed through a moving tracker. The test then flies the ship in and checks each
 * stage in order. Three thorn deaths leave the core unhurt and the skull quiet, the fourth opens
 * the weak spot so the core can be hit, and two seconds later the tracker sits by the ship with
 * the gun and beam on it.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class ThornSkullTests : GameTest {
	[Fact]
	public void ChaseStartsThornKillsOpenTheSkullAndItsBeamFollowsTheShip() {
		LevelController level = Level();
		GameObject chase = Child(level.gameObject, "chaseRig");
		chase.tag = "Special";
		Animate(chase, "chase", 3f);
		LevelBossThornSkullStartChase startChase = Child<LevelBossThornSkullStartChase>(level.gameObject, "startChase");
		// the skull takes damage only once its weak spot (its sphere) is open; each thorn's death is a hit on it
		GameObject skull = Child(level.gameObject, "skull");
		EnemyController core = Enemy(Child(skull, "core"), 20f);
		// The weak spot starts disabled, so the core's sphere check refuses damage and its health
		// stays at 20 until the thorn hits enable it.
		SphereCollider weakSpot = core.checkSphereColliderBeforeDamage = Add<SphereCollider>(skull);
		weakSpot.enabled = false;
		LevelBossThornSkullDamage thornHits = Add<LevelBossThornSkullDamage>(skull);
		thornHits.screamSound = Sound(skull, "scream");
		GameObject eyes = Off(skull, "eyes");
		thornHits.activateObjects = new GameObject[] { eyes };
		EnemyDamage[] shots = new EnemyDamage[4];
		// Each thorn has 5 health and its shot deals 10, so one trigger kills it and its death
		// runs thornHits.
		for (int i = 0; i < 4; i++) shots[i] = Hit(Enemy(Child(skull, "thorn" + i), 5f, thornHits), 10f);
		EnemyDamage coreShot = Hit(core, 5f);
		LevelBossThornSkullBeamTracker target = At<LevelBossThornSkullBeamTracker>(level, 80f, 300f);
		target.speed = 5f;
		LevelBossThornSkullBeamTrack gun = At<LevelBossThornSkullBeamTrack>(skull, 0f, 400f);
		gun.tracker = target.transform;
		gun.beam = Child(gun.gameObject, "beam").transform;
		Fly(level);

		startChase.Trigger();
		Host.Step();
		Assert.True(chase.animation.IsPlaying("chase"));
		for (int i = 0; i < 3; i++) shots[i].Trigger();
		coreShot.Trigger();
		Host.Run(0.2f);
		// With only three of the four thorns down, there is no scream, the eyes stay off, and the
		// earlier core shot did nothing.
		Assert.False(thornHits.screamSound.source.isPlaying || eyes.activeSelf);
		Assert.Equal(20f, core.currentHealth);
		shots[3].Trigger();
		Host.Run(0.2f);
		Assert.True(thornHits.screamSound.source.isPlaying && eyes.activeSelf && weakSpot.enabled);
		coreShot.Trigger();
		// The weak spot is open now, so the 5-damage shot takes the core from 20 to 15.
		Assert.Equal(15f, core.currentHealth);

		Host.Run(2f);
		Vector3 ship = Global.playerShip.transform.position, aim = target.transform.position;
		Assert.True(Mathf.Abs(aim.x - ship.x) < 5f && Mathf.Abs(aim.z - ship.z) < 20f && aim.y == 0f, "target at " + aim + ", ship at " + ship);
		Assert.True(Vector3.Angle(gun.transform.forward, aim - gun.transform.position) < 3f);
		// The beam's z scale is 0.065 per unit of distance from the beam to the aim point, so 100
		// units gives 6.5.
		Assert.Equal((gun.beam.position - aim).magnitude * 0.065f, gun.beam.localScale.z, 0.1f);
		NoScriptErrors();
	}
}
