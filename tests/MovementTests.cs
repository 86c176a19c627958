/*
 * Plays small levels and steps the host to check where enemy movement components put a spawned
 * enemy: velocity modifiers that add up, a bezier follower with a trigger point, a lifter and a
 * lerper. Each test sets up its prefabs or level objects, calls Play, waits for a spawn through
 * Next, then steps time and checks positions, ending with NoScriptErrors.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class MovementTests : GameTest {
	[Fact]
	public void VelocityModifiersAreSummedIntoTheEnemysMove() {
		Transform weaver = Foe(100000f, typeof(EnemyVelocityCurve), typeof(EnemyVelocityPingPong), typeof(EnemyVelocityPlayer));
		EnemyVelocityCurve curve = weaver.GetComponent<EnemyVelocityCurve>();
		// The X and Y curves are flat at zero, so only the Z curve moves it: held at 1 over its
		// 10-second length and scaled by the -50 multiplier.
		curve.curveX = curve.curveY = AnimationCurve.Linear(0f, 0f, 10f, 0f);
		curve.curveZ = AnimationCurve.Linear(0f, 1f, 10f, 1f);
		curve.multiplier = new Vector3(0f, 0f, -50f);
		curve.evalLength = 10f;
		weaver.GetComponent<EnemyVelocityPingPong>().pingAmount = new Vector2(20f, 0f);
		weaver.GetComponent<EnemyVelocityPingPong>().targetSpeed = new Vector2(2f, 0f);
		LevelController level = Play(l => SpawnPoint(l, weaver, new Vector3(0f, 0f, 400f)));
		Transform enemy = Next(level, 1).transform;
		float maxX = 0f;
		// The enemy gains 30 in z at 10 a second, so these 150 steps cover 3 seconds.
		for (int i = 0; i < 150; i++) {
			Host.Step();
			// maxX keeps the widest swing, which the ping-pong should take to between 18 and 20
			// before bringing it back near 0.
			maxX = Mathf.Max(maxX, enemy.position.x);
		}
		// the curve's -50 and the ship's +60 leave it closing in at 10 a second; the ping-pong weaves it out to 20 and back
		Assert.Equal(430f, enemy.position.z, 0);
		Assert.InRange(maxX, 18f, 20f);
		Assert.InRange(enemy.position.x, 0f, 1f);
		NoScriptErrors();
	}

	[Fact]
	public void BezierFollowerTravelsItsSplineFromFirstToLastPointFiringItsTriggerPoint() {
		EnemyFollowBezier snake = null;
		LevelController level = Play(l => {
			// The spline is placed 300 ahead, so its last point (0,0,50) lands at z 350.
			BezierSpline spline = At<BezierSpline>(l, 0f, 300f);
			spline.points = new Vector3[] { Vector3.zero, new Vector3(50f, 0f, 0f), new Vector3(50f, 0f, 50f), new Vector3(0f, 0f, 50f) };
			snake = At<EnemyFollowBezier>(l, 0f, 0f);
			snake.spline = spline;
			snake.duration = 2f;
			snake.triggerPoints = new EnemyFollowBezier.TriggerPoint[] { new EnemyFollowBezier.TriggerPoint {
				// The single trigger point at progress 0.5 pays 30 credits, which is how the test
				// notices the halfway mark.
				progressToTrigger = 0.5f, triggerScripts = On(Credits(snake.gameObject, 30)) } };
		});
		// The duration is 2, so the halfway trigger should fire near 1 second. RunUntil gives up
		// after 2 seconds.
		Assert.True(Host.RunUntil(() => level.levelCredits == 30, 2f));
		// half way along: the curve's middle
		Assert.InRange(Vector3.Distance(snake.transform.position, new Vector3(37.5f, 0f, 325f)), 0f, 3f);
		Host.Run(2f);
		Assert.InRange(Vector3.Distance(snake.transform.position, new Vector3(0f, 0f, 350f)), 0f, 0.5f);
		// Credits are still 30, so the trigger point fired only once over the whole run.
		Assert.Equal(30, level.levelCredits);
		NoScriptErrors();
	}

	[Fact]
	public void LifterSettlesOnTheGroundAndLerperClosesOnTheNearbyShip() {
		// The lifter spawns 40 up, and the lerper's spawn point fires 40 ahead.
		Transform lifter = Foe(100000f, typeof(EnemyLiftToZero)), lerper = Foe(100000f, typeof(EnemyLerpToPlayer));
		LevelController level = Play(l => {
			SpawnPoint(l, lifter, new Vector3(-30f, 40f, 400f));
			SpawnPoint(l, lerper, new Vector3(30f, 0f, 600f)).triggerOffset = 40f;
		});
		Transform lifted = Next(level, 1).transform;
		Host.Run(1.1f);
		// Within 1.1 s the lifter is on the ground and turned to a yaw of about 180, with its x
		// and z unchanged.
		Assert.InRange(lifted.position.y, 0f, 1f);
		Assert.InRange(lifted.eulerAngles.y, 179f, 181f);
		Assert.Equal(new Vector2(-30f, 400f), new Vector2(lifted.position.x, lifted.position.z));
		// spawned 50 from the ship: it closes in and keeps to the ship (a frame of its move behind)
		Transform lerped = Next(level, 2).transform;
		Host.Run(2f);
		Vector3 ship = Global.playerShip.transform.position;
		// The distance is measured to the ship's position dropped to y 0.
		Assert.InRange(Vector3.Distance(lerped.position, new Vector3(ship.x, 0f, ship.z)), 0f, 1.5f);
		NoScriptErrors();
	}
}
