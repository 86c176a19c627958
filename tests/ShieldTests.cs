/*
 * Checks the ship's shield and secondary weapon through the weapons HUD: taking damage, switching
 * to shield mode, the heal and shockwave that follow, and spending loaded secondary shots.
 * StatusIcon reads the _Vector of the primary weapon's status icon so that it can be compared with
 * the shield and firing vectors.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class ShieldTests : GameTest {
	static readonly Vector4 shieldMode = new Vector4(1f, 0f, 0f, 0f), firingMode = new Vector4(0f, 0f, 1f, 0f);

	static Vector4 StatusIcon() { return Global.currentWeaponsController.primaryWeaponStatusIcon.renderer.material.GetVector("_Vector"); }

	[Fact]
	public void ShieldsHealTheShipThenAShockwaveShakesTheCameraAndHitsEnemies() {
		// an enemy beside the ship
		VehicleShipController ship = ArmedAtRest(l => SpawnPoint(l, Enemy(30f, 100, 25), new Vector3(60f, 0f, 60f)));
		AudioSource alarm = ship.audio.damageAlarmController.source;
		Material panel = Global.currentWeaponsController.renderers[0].materials[0];
		ship.DamageShip(640f); // easy: 640 x 0.25 x 0.5 = 80
		Host.Step();
		// The damage starts the alarm, sets the panel's _Active to 1 and shows the shield
		// tutorial.
		Assert.True(alarm.isPlaying);
		Assert.Equal(1f, panel.GetFloat("_Active"));
		GameObject tutorial = Global.currentWeaponsController.tutorialShields; // a new save's first warning
		Assert.True(tutorial.activeSelf);

		// Toggling while damaged enters shield mode and turns the primary weapon off.
		ship.RequestFiringLoopToggle();
		Assert.Equal(shieldMode, StatusIcon());
		Assert.False(ship.weapons.primaryWeapon.weaponActive);
		// The alarm stops within a second and the panel goes back to inactive.
		Assert.True(Host.RunUntil(() => !alarm.isPlaying, 1f));
		Assert.Equal(0f, panel.GetFloat("_Active"));
		Transform shockwave = ship.shieldShockwave;
		Assert.True(Host.RunUntil(() => shockwave.gameObject.activeSelf, 1.5f));
		// After the shield, health is back to at least 100, and the primary weapon fires again.
		Assert.True(ship.currentHealth >= 100f);
		Assert.Equal(firingMode, StatusIcon());
		Assert.True(ship.weapons.primaryWeapon.weaponActive);
		Assert.InRange(Global.cameraAttach.shakeDensity, 15f, 20f); // 80 x 0.25, dying down
		Assert.True(Global.shakeVector.magnitude > 1f);
		// The shockwave does 40 collision damage.
		Assert.Equal(40f, shockwave.GetComponent<WorldDamage>().collisionDamage);
		Host.Run(0.2f);
		// Within 0.2 s it has grown past a scale of 100, and it hides within another 0.3 s.
		Assert.True(shockwave.localScale.x > 100f);
		Assert.True(Host.RunUntil(() => !shockwave.gameObject.activeSelf, 0.3f));
		// The shockwave hit the enemy beside the ship, which brought the score to 100.
		Assert.Equal(100, Global.levelController.levelScore);
		Assert.True(Host.RunUntil(() => !tutorial.activeSelf, 5f));
		NoScriptErrors();
	}

	[Fact]
	public void ShieldsNeedDamageAndAWeakShieldReleasesNoShockwave() {
		VehicleShipController ship = ArmedAtRest();
		// Toggling with no damage taken leaves the ship in firing mode.
		ship.RequestFiringLoopToggle();
		Assert.Equal(firingMode, StatusIcon());
		Assert.True(ship.weapons.primaryWeapon.weaponActive);

		ship.DamageShip(80f); // health 90
		ship.RequestFiringLoopToggle();
		Assert.Equal(shieldMode, StatusIcon());
		// The weak shield switches back to firing within a second and releases no shockwave.
		Assert.True(Host.RunUntil(() => StatusIcon() == firingMode, 1f));
		Assert.False(ship.shieldShockwave.gameObject.activeSelf);
		NoScriptErrors();
	}

	[Fact]
	public void TheSecondaryWeaponSpendsItsLoadedShotsOnTheHudCounter() {
		Transform missile = SecondaryWeapon("Missile");
		WeaponSecondaryController loader = missile.GetComponent<WeaponSecondaryController>();
		// Each secondary shot plays the launch sound through its fireScripts.
		loader.fireScripts = On(Sound(missile.gameObject, "launch"));
		loader.fireScriptsMethod = "Play";
		GlobalWith(new Transform[] { Weapon("Blaster", Projectile(4f), 0.15f) }, null, missile);
		VehicleShipController ship = ArmedAtRest();
		WeaponSecondaryController secondary = ship.weapons.secondaryWeapon;
		AudioSource launch = secondary.GetComponentInChildren<AudioSource>();
		TextMesh counter = Global.currentWeaponsController.secondaryWeaponsLoadCounter;
		secondary.loadedShots = 2; // as the boss warning loads a shot
		// Pushes the 2 loaded shots to the HUD counter.
		Global.currentWeaponsController.RefreshSecondaryLoader(secondary.loadedShots);
		Assert.Equal("2", counter.text);

		ship.FireSecondaryWeapon();
		Assert.True(launch.isPlaying);
		Assert.Equal("1", counter.text);
		ship.FireSecondaryWeapon();
		// The second fire spends the last shot. With the sound stopped, a third fire at 0 shots
		// plays nothing and the counter stays at "0".
		launch.Stop();
		ship.FireSecondaryWeapon();
		Assert.False(launch.isPlaying);
		Assert.Equal("0", counter.text);
		NoScriptErrors();
	}
}
