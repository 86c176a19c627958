using UnityEngine;
using Xunit;
using static GameScenes;

public class ThornSkullTests : GameTest {
	[Fact]
	public void ChaseStartsThornKillsOpenTheSkullAndItsBeamFollowsTheShip() {
		LevelController level = SetPieceScenes.Level();
		GameObject chase = Child(level.gameObject, "chaseRig");
		chase.tag = "Special";
		SetPieceScenes.Animate(chase, "chase", 3f);
		LevelBossThornSkullStartChase startChase = Child<LevelBossThornSkullStartChase>(level.gameObject, "startChase");

		// the skull only takes damage once its weak spot (its sphere) is open; each thorn's death is a hit on it
		GameObject skull = Child(level.gameObject, "skull");
		skull.transform.position = new Vector3(0f, 30f, 400f);
		EnemyController skullEnemy = SetPieceScenes.Enemy(skull, "core", 20f);
		SphereCollider weakSpot = Add<SphereCollider>(skull);
		weakSpot.enabled = false;
		skullEnemy.checkSphereColliderBeforeDamage = weakSpot;
		LevelBossThornSkullDamage thornHits = Add<LevelBossThornSkullDamage>(skull);
		thornHits.screamSound = Sound(skull, "scream");
		GameObject eyes = Child(skull, "eyes");
		eyes.SetActive(false);
		thornHits.activateObjects = new GameObject[] { eyes };
		EnemyDamage[] shots = new EnemyDamage[4];
		for (int i = 0; i < 4; i++) shots[i] = SetPieceScenes.Hit(SetPieceScenes.Enemy(skull, "thorn" + i, 5f, thornHits), 10f);
		EnemyDamage skullShot = SetPieceScenes.Hit(skullEnemy, 5f);

		LevelBossThornSkullBeamTracker target = Child<LevelBossThornSkullBeamTracker>(level.gameObject, "beamTarget");
		target.transform.position = new Vector3(80f, 0f, 300f);
		target.speed = 5f;
		LevelBossThornSkullBeamTrack gun = Child<LevelBossThornSkullBeamTrack>(skull, "beamGun");
		gun.tracker = target.transform;
		gun.beam = Child(gun.gameObject, "beam").transform;
		SetPieceScenes.Fly(level);

		startChase.Trigger();
		Host.Step();
		Assert.True(chase.animation.IsPlaying("chase"));

		for (int i = 0; i < 3; i++) shots[i].Trigger();
		skullShot.Trigger();
		Host.Run(0.2f);
		Assert.False(thornHits.screamSound.source.isPlaying);
		Assert.False(eyes.activeSelf);
		Assert.Equal(20f, skullEnemy.currentHealth);

		shots[3].Trigger();
		Host.Run(0.2f);
		Assert.True(thornHits.screamSound.source.isPlaying);
		Assert.True(eyes.activeSelf);
		Assert.True(weakSpot.enabled);
		skullShot.Trigger();
		Assert.Equal(15f, skullEnemy.currentHealth);

		Host.Run(2f);
		Vector3 ship = Global.playerShip.transform.position, aim = target.transform.position;
		Assert.True(Mathf.Abs(aim.x - ship.x) < 5f && Mathf.Abs(aim.z - ship.z) < 20f && aim.y == 0f, "target at " + aim + ", ship at " + ship);
		Assert.True(Vector3.Angle(gun.transform.forward, aim - gun.transform.position) < 3f);
		Assert.Equal((gun.beam.position - aim).magnitude * 0.065f, gun.beam.localScale.z, 0.1f);
		NoScriptErrors();
	}
}
