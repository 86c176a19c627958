/*
 * Tests the player ship's death and damage: enemy shots scaled by difficulty, credits halved on a
 * death without lives, and the invulnerable respawn. It also covers damage zones and enemies
 * hurting on overlap, and the lives count with its denied-message texts, where losing the last
 * life sends the blast doors to intermission.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class DeathTests : GameTest {
	/// <summary>
	/// The bullet prefab is made once per test instance and reused, so every Shoot spawns the same
	/// prefab from the ProjectilesEnemy pool.
	/// </summary>
	Transform enemyShot;

	// an enemy projectile fired at the ship from just ahead, as an enemy weapon fires it from its pool
	void Shoot(float damage) {
		if (!enemyShot) (enemyShot = Bullet(300f)).GetComponent<SphereCollider>().radius = 3f;
		ProjectileEnemyController shot = PathologicalGames.PoolManager.Pools["ProjectilesEnemy"].Spawn(enemyShot).GetComponent<ProjectileEnemyController>();
		shot.damage = damage;
		shot.Fire(Global.playerShip.transform.position + new Vector3(0f, 0f, 60f), 180f, null);
		// Fails unless the shot goes inactive within 0.5 s.
		Assert.True(Host.RunUntil(() => !shot.isActive, 0.5f));
	}

	static VehicleShipController AtRest(int skill, bool lives = false) {
		PlayerPrefs.SetInt("PLAYER_SKILL", skill);
		return ArmedAtRest(level => level.levelUsesLives = lives);
	}

	[Fact]
	public void DeathWithoutLivesHalvesTheCreditsAndRespawnsTheShipInvulnerable() {
		VehicleShipController ship = AtRest(1);
		Global.levelController.levelCredits = 100;
		Shoot(400f); // 400 x 0.25 on normal
		Assert.True(Global.hudDeniedText.activeSelf);
		// A dead ship is parked at y = -10000 rather than deactivated.
		Assert.Equal(-10000f, ship.transform.position.y);
		Host.Step();
		Assert.True(Global.whiteFlash.renderer.enabled);
		Assert.True(Host.RunUntil(() => Global.redHaze.enabled, 0.3f));
		Assert.Equal("-50", Global.hudCreditsDisplayIngame.negDisplay.text);
		Host.Run(1.5f);
		// Credits go from 100 to 50, matching the -50 shown in the negative credit display.
		Assert.Equal(50, Global.levelController.levelCredits);

		Assert.True(Host.RunUntil(() => Global.playerIsAlive, 4f));
		Assert.False(Global.redHaze.enabled);
		Assert.Equal(Global.playerZone.position, ship.transform.position);
		Assert.Equal(100f, ship.currentHealth);
		Assert.True(ship.isInvincible);
		Assert.True(ship.godModeFx.isPlaying);
		Host.Run(2.1f);
		Assert.False(ship.isInvincible);
		Assert.False(Global.levelController.PlayerHasNoDeathBonus);
		NoScriptErrors();
	}

	[Fact]
	public void DamageScalesWithTheDifficulty() {
		VehicleShipController ship = AtRest(0);
		Shoot(40f); // 40 x 0.25 x 0.5 on easy
		Assert.Equal(95f, ship.currentHealth);
		// The same 40 damage costs 5 on easy, 10 on normal (95 to 85) and 30 on hard (85 to 55).
		Global.skill = 1;
		Shoot(40f);
		Assert.Equal(85f, ship.currentHealth);
		Global.skill = 2;
		Shoot(40f);
		Assert.Equal(55f, ship.currentHealth);
		NoScriptErrors();
	}

	static void DamageZone(LevelController level, float z, bool damagePlayer) {
		BoxCollider box = At<BoxCollider>(level, 0f, z);
		box.tag = "WorldHit";
		box.isTrigger = true;
		box.size = new Vector3(40f, 20f, 40f);
		WorldDamage damage = Add<WorldDamage>(box.gameObject);
		damage.collisionDamage = 4f;
		damage.damagePlayer = damagePlayer;
	}

	[Fact]
	public void DamageZonesAndEnemiesHurtTheShipWhileTheyOverlapIt() {
		GlobalWith(new Transform[] { Weapon("Blaster", null, 0.15f) }); // fires nothing
		Play(level => {
			DamageZone(level, 300f, true);
			DamageZone(level, 380f, false);
			SpawnPoint(level, Enemy(8f, 100, 25), new Vector3(0f, 0f, 460f));
		});
		ArmWeapons();
		VehicleShipController ship = Global.playerShip;
		Transform zone = Global.playerZone;
		Assert.True(Host.RunUntil(() => zone.position.z > 300f, 3f));
		Assert.True(ship.currentHealth < 100f);
		// The first zone at z 300 hurts the ship; the one at z 380 has damagePlayer false, so
		// health must not change between z 330 and 420.
		Assert.True(Host.RunUntil(() => zone.position.z > 330f, 1f));
		float health = ship.currentHealth;
		Assert.InRange(health, 70f, 85f);
		Assert.True(Host.RunUntil(() => zone.position.z > 420f, 2f));
		Assert.Equal(health, ship.currentHealth);
		// A score of 100 marks the enemy's destruction; health must have dropped again before it.
		Assert.True(Host.RunUntil(() => Global.levelController.levelScore == 100, 2f));
		Assert.True(ship.currentHealth < health);
		NoScriptErrors();
	}

	static string DeniedText() { return Global.hudDeniedText.GetComponent<TextMesh>().text; }

	[Fact]
	public void OnANewSaveTheFirstDeathInALevelWithLivesLeavesFour() {
		AtRest(1, true);
		Global.levelController.levelCredits = 100;
		Shoot(400f);
		// With lives on and a new save, the first death leaves 4 lives, saved under
		// GRAGE_USET_LivesLeft, and credits stay at 100 instead of being halved.
		Assert.Equal("4 LIVES LEFT!", DeniedText());
		Assert.Equal(4, PlayerPrefs.GetInt("GRAGE_USET_LivesLeft"));
		Assert.True(Host.RunUntil(() => Global.playerIsAlive, 5f));
		Assert.Equal(100, Global.levelController.levelCredits);
		Host.Step();
		Assert.False(Global.hudDeniedText.activeSelf);
		// a later death where the level has no lives shows the text the HUD started with
		Global.levelController.levelUsesLives = false;
		Host.Run(2.5f);
		Shoot(400f);
		Assert.True(Global.hudDeniedText.activeSelf);
		Assert.Equal("GAME OVER", DeniedText());
		NoScriptErrors();
	}

	[Fact]
	public void TheLastLifeLostSaysBadLuckAndTheBlastDoorsGoToIntermission() {
		// Starting from 2 saved lives, the two deaths show 1 LIFE LEFT! and then BAD LUCK... with
		// 0 saved, and intermission must load within 10 s.
		PlayerPrefs.SetInt("GRAGE_USET_LivesLeft", 2);
		Host.Scene("intermission", () => Root("intermissionHub"));
		AtRest(1, true);
		Shoot(400f);
		Assert.Equal("1 LIFE LEFT!", DeniedText());
		ArmWeapons(10f); // respawned
		Shoot(400f);
		Assert.Equal("BAD LUCK...", DeniedText());
		Assert.Equal(0, PlayerPrefs.GetInt("GRAGE_USET_LivesLeft"));
		Assert.True(Loads("intermission", 10f));
		NoScriptErrors();
	}
}
