/*
 * Flies the player ship through levels and checks the zone transform that carries it, the camera's
 * follow offsets, and speed and camera-goal markers. It also covers a second level played after a
 * first and a level started without the global object. Speeds are read from the zone's travel over
 * fixed one-second spans.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class FlightTests : GameTest {
	[Fact]
	public void TheShipFliesWithTheZoneAndTheCameraFollowsThroughMarkers() {
		Play(level => {
			// From z 500 the zone is driven toward 120 per second; from 400 the camera goal drops
			// 40, taking the camera from height 150 to 110.
			At<LevelSetPlayerSpeed>(level, 0f, 500f).goal = new Vector3(0f, 0f, 120f);
			At<LevelSetCameraGoal>(level, 0f, 400f).goal = new Vector3(0f, -40f, 0f);
		});
		Transform ship = Global.playerShip.transform, zone = Global.playerZone, cam = Camera.main.transform;
		Host.Run(2f);
		Assert.Same(zone, ship.parent);
		Assert.InRange(zone.position.z, 50f, 70f);
		Assert.Equal(150f, cam.position.y, 1);

		// A touch right of centre, at 0.6 of the width, must move the ship right and bank it about
		// z.
		Host.Touch(new Vector2(Screen.width * 0.6f, Screen.height * 0.5f), TouchPhase.Began);
		Host.Run(0.3f);
		float shipX = ship.localPosition.x;
		Assert.True(shipX > 5f, "ship steered right: " + shipX);
		Assert.NotEqual(0f, ship.localEulerAngles.z);
		Host.Run(0.5f);
		// The camera trails the zone by 0.37 of the ship's local x, and by 7.33 plus a tenth of
		// its local z.
		Assert.Equal(0.37f * ship.localPosition.x, cam.position.x - zone.position.x, 1);
		Assert.Equal(7.33f + 0.1f * ship.localPosition.z, cam.position.z - zone.position.z, 1);

		Assert.True(Host.RunUntil(() => zone.position.z > 250f, 10f));
		Host.Run(6f);
		float z = zone.position.z;
		Host.Run(1f);
		// Precision 0 rounds the difference, so one second must cover 120 units to within half a
		// unit.
		Assert.Equal(120f, zone.position.z - z, 0);
		Assert.Equal(110f, cam.position.y, 1);
		NoScriptErrors();
	}

	[Fact]
	public void ALevelPlayedAfterAnotherHasOneShipAndAZoneOfItsOwn() {
		Play();
		Assert.True(Host.RunUntil(() => Zone > 100f, 10f));
		// The second level's start speed is 40; the zone must start again at 0 and only one ship
		// may exist.
		Play(level => level.GetComponent<LevelStart>().setVelocity = 40f, SecondLevel);
		Assert.Single(Object.FindObjectsOfType(typeof(VehicleShipController)));
		Assert.Equal(0f, Zone, 0);
		Host.Run(3f);
		float z = Zone;
		Host.Run(1f);
		Assert.Equal(40f, Zone - z, 0);
		NoScriptErrors();
	}

	[Fact]
	public void AnInstantSpeedMarkerActsOnceAndLaterMarkersStillCount() {
		Play(level => {
			LevelSetPlayerSpeed instant = At<LevelSetPlayerSpeed>(level, 0f, 350f);
			instant.goal = new Vector3(0f, 0f, 90f);
			// The instant marker sets 90 at once and acts only once, while the later marker at 600
			// still eases speed toward 40.
			instant.instant = true;
			LevelSetPlayerSpeed later = At<LevelSetPlayerSpeed>(level, 0f, 600f);
			later.goal = new Vector3(0f, 0f, 40f);
			later.transitionSpeed = 0.5f;
		});
		Transform zone = Global.playerZone;
		Assert.True(Host.RunUntil(() => zone.position.z > 100f, 10f));
		float z = zone.position.z;
		Host.Run(1f);
		Assert.Equal(90f, zone.position.z - z, 0);
		Assert.True(Host.RunUntil(() => zone.position.z > 300f, 10f));
		Host.Run(1f);
		z = zone.position.z;
		Host.Run(1f);
		Assert.InRange(zone.position.z - z, 40f, 43f); // the transition stops one step short of its goal
		NoScriptErrors();
	}

	[Fact]
	public void ALevelStartedWithoutTheGlobalObjectLoadsInit() {
		// An init scene holding only a marker is registered; a level woken with no global object
		// must switch to it before any ship is made.
		Host.Scene("init", () => Root("initMarker"));
		GameObject level = Root("level");
		Add<LevelController>(level);
		Add<LevelStart>(level).generatePlayer = Ship();
		Wake(level);
		Host.Run(0.1f);
		Assert.Equal("init", Application.loadedLevelName);
		Assert.Null(Global.playerShip);
		NoScriptErrors();
	}
}
