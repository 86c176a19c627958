using UnityEngine;
using Xunit;

public class MovementTests : GameTest {
	static Transform Harmless(string name, params System.Type[] movers) {
		Transform enemy = GameScenes.Enemy(100000f, 100, 25);
		enemy.name = name;
		enemy.GetComponent<EnemyController>().collisionDamage = 0f;
		foreach (System.Type t in movers) enemy.gameObject.AddComponent(t);
		return enemy;
	}

	[Fact]
	public void VelocityModifiersAreSummedIntoTheEnemysMove() {
		Transform weaver = Harmless("weaver", typeof(EnemyVelocityCurve), typeof(EnemyVelocityPingPong), typeof(EnemyVelocityPlayer));
		EnemyVelocityCurve curve = weaver.GetComponent<EnemyVelocityCurve>();
		curve.curveX = curve.curveY = AnimationCurve.Linear(0f, 0f, 10f, 0f);
		curve.curveZ = AnimationCurve.Linear(0f, 1f, 10f, 1f);
		curve.multiplier = new Vector3(0f, 0f, -50f);
		curve.evalLength = 10f;
		weaver.GetComponent<EnemyVelocityPingPong>().pingAmount = new Vector2(20f, 0f);
		weaver.GetComponent<EnemyVelocityPingPong>().targetSpeed = new Vector2(2f, 0f);
		LevelController level = EnemyScenes.Play(l => GameScenes.SpawnPoint(l, weaver, new Vector3(0f, 0f, 400f)));
		Assert.True(Host.RunUntil(() => level.totalEnemies == 1, 10f));
		Transform enemy = Global.lastEnemySpawn.transform;
		float maxX = 0f;
		for (int i = 0; i < 150; i++) {
			Host.Step();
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
		LevelController level = EnemyScenes.Play(l => {
			BezierSpline spline = GameScenes.Child<BezierSpline>(l.gameObject, "spline");
			spline.transform.position = new Vector3(0f, 0f, 300f);
			spline.points = new Vector3[] { Vector3.zero, new Vector3(50f, 0f, 0f), new Vector3(50f, 0f, 50f), new Vector3(0f, 0f, 50f) };
			snake = GameScenes.Child<EnemyFollowBezier>(l.gameObject, "snake");
			snake.spline = spline;
			snake.duration = 2f;
			LevelAddScore credits = GameScenes.Add<LevelAddScore>(snake.gameObject);
			credits.triggerOnly = credits.credits = true;
			credits.amount = 30;
			snake.triggerPoints = new EnemyFollowBezier.TriggerPoint[] { new EnemyFollowBezier.TriggerPoint() };
			snake.triggerPoints[0].progressToTrigger = 0.5f;
			snake.triggerPoints[0].triggerScripts = new MonoBehaviour[] { credits };
		});
		Assert.True(Host.RunUntil(() => level.levelCredits == 30, 2f));
		// half way along: the curve's middle
		Assert.InRange(Vector3.Distance(snake.transform.position, new Vector3(37.5f, 0f, 325f)), 0f, 3f);
		Host.Run(2f);
		Assert.InRange(Vector3.Distance(snake.transform.position, new Vector3(0f, 0f, 350f)), 0f, 0.5f);
		Assert.Equal(30, level.levelCredits);
		NoScriptErrors();
	}

	[Fact]
	public void LifterSettlesOnTheGroundAndLerperClosesOnTheNearbyShip() {
		Transform lifter = Harmless("lifter", typeof(EnemyLiftToZero)), lerper = Harmless("lerper", typeof(EnemyLerpToPlayer));
		LevelController level = EnemyScenes.Play(l => {
			GameScenes.SpawnPoint(l, lifter, new Vector3(-30f, 40f, 400f));
			GameScenes.SpawnPoint(l, lerper, new Vector3(30f, 0f, 600f)).triggerOffset = 40f;
		});
		Assert.True(Host.RunUntil(() => level.totalEnemies == 1, 10f));
		Transform lifted = Global.lastEnemySpawn.transform;
		Host.Run(1.1f);
		Assert.InRange(lifted.position.y, 0f, 1f);
		Assert.InRange(lifted.eulerAngles.y, 179f, 181f);
		Assert.Equal(new Vector2(-30f, 400f), new Vector2(lifted.position.x, lifted.position.z));

		// spawned 50 from the ship: it closes in and keeps to the ship (a frame of its move behind)
		Assert.True(Host.RunUntil(() => level.totalEnemies == 2, 10f));
		Transform lerped = Global.lastEnemySpawn.transform;
		Host.Run(2f);
		Vector3 ship = Global.playerShip.transform.position;
		Assert.InRange(Vector3.Distance(lerped.position, new Vector3(ship.x, 0f, ship.z)), 0f, 1.5f);
		NoScriptErrors();
	}
}
