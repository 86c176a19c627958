/*
 * Tests the Buzzard boss: which gun it fires and when, how long its beam core stays on, and how
 * its beam triggers the hit points it reaches. Shots and hits are counted through level credits
 * and level specials.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class BuzzardTests : GameTest {
	/// <summary>
	/// Builds a gun whose every shot runs a credit trigger worth credits, so with values 1 and 100
	/// each gun's shot count can be read back from one total.
	/// </summary>
	static EnemyFire Gun(GameObject boss, string name, int credits) {
		EnemyFire fire = Child<EnemyFire>(boss, name);
		fire.forceEnemyController = boss.GetComponent<EnemyController>();
		fire.fireOnEnable = false;
		EnemyFire.ProjectileSpawn spot = new EnemyFire.ProjectileSpawn();
		spot.projectile = Host.Prefab(name + "Shot", typeof(ProjectileEnemyController)).transform;
		fire.spawnSpots = new EnemyFire.ProjectileSpawn[] { spot };
		fire.triggerOnFire = On(Credits(fire.gameObject, credits)); // counts its shots
		return fire;
	}

	[Fact]
	public void TheBuzzardFiresOneOfItsGunsAtRandomEveryFewSeconds() {
		LevelController level = Level();
		GameObject boss = At(level.gameObject, 0f, 400f);
		boss.AddComponent<EnemyController>();
		LevelBossBuzzard buzzard = boss.AddComponent<LevelBossBuzzard>();
		buzzard.fireScripts = new EnemyFire[] { Gun(boss, "left", 1), Gun(boss, "right", 100) };
		buzzard.beamCore = new GameObject[] { Off(boss, "beamCore") };
		Wake(level.gameObject);

		// Expects no shot in the first 2.9 s, one within the next 0.2 s, and still only one 2.8 s
		// later.
		Host.Run(2.9f);
		Assert.Equal(0, level.levelCredits);
		Host.Run(0.2f);
		Assert.True(level.levelCredits == 1 || level.levelCredits == 100);
		Host.Run(2.8f);
		Assert.True(level.levelCredits == 1 || level.levelCredits == 100);
		Host.Run(15f);
		// Splits the total: 302 credits means 2 shots from the left gun and 3 from the right.
		int left = level.levelCredits % 100, right = level.levelCredits / 100;
		Assert.InRange(left + right, 4, 6);
		Assert.True(left > 0 && right > 0);
		// the beam: its core on for six seconds, then off
		buzzard.StartCoroutine("BuzzardBeamFire");
		Host.Run(1f);
		Assert.True(buzzard.beamCore[0].activeSelf);
		Host.Run(6f);
		Assert.False(buzzard.beamCore[0].activeSelf);
		NoScriptErrors();
	}

	static LevelBossBuzzardBeamHit HitPoint(LevelController level, float z, bool once, int special) {
		LevelBossBuzzardBeamHit hit = At<LevelBossBuzzardBeamHit>(level, 0f, z);
		hit.gameObject.layer = 12;
		hit.gameObject.AddComponent<SphereCollider>().radius = 10f;
		hit.triggerOnce = once;
		hit.triggerScripts = On(Modify(hit.gameObject, "hits" + special, 1));
		return hit;
	}

	[Fact]
	public void TheBeamRunsTheScriptsOfTheHitPointItHitsOnceWhenAsked() {
		LevelController level = Level();
		level.levelSpecials = new LevelController.LevelSpecial[] { Special("hits0", -1), Special("hits1", -1) };
		LevelBossBuzzardBeam beam = At<LevelBossBuzzardBeam>(level, 0f, 200f);
		beam.lineRenderer = beam.gameObject.AddComponent<LineRenderer>();
		beam.ignoreCollisions = 1 << 12; // the mask it hits: the hit points' layer
		// it aims at the player's glide-space point, the origin here (the level has no glide camera)
		beam.hitPoints = new LevelBossBuzzardBeamHit[] { HitPoint(level, 100f, true, 0), HitPoint(level, 150f, false, 1) };
		beam.hitPoints[1].gameObject.SetActive(false);
		Wake(level.gameObject);

		Host.Run(0.5f);
		Assert.Equal(1, level.levelSpecials[0].specialValue);
		// Travelling from z 200 toward the origin, the beam ends where it meets the near side of
		// the radius-10 sphere centred at z 100, which is z 110.
		Assert.Equal(new Vector3(0f, 0f, 110f), beam.lineRenderer.GetPosition(1));
		beam.hitPoints[1].gameObject.SetActive(true);
		Host.Run(0.5f);
		Assert.Equal(new Vector3(0f, 0f, 160f), beam.lineRenderer.GetPosition(1));
		Assert.Equal(1, level.levelSpecials[0].specialValue);
		// The hit point not set to trigger once keeps counting while the beam rests on it,
		// reaching 25 in half a second, while the once-only point stays at 1.
		Assert.Equal(25, level.levelSpecials[1].specialValue);
		NoScriptErrors();
	}
}
