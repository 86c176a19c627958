using UnityEngine;
using Xunit;

public class NavigationTests : GameTest {
	[Fact]
	public void SpawnedWalkerGoesToItsGoalAndPathFlyerFollowsItsNodes() {
		Transform walker = GameScenes.Enemy(100000f, 100, 25);
		NavMeshAgent agent = GameScenes.Add<NavMeshAgent>(walker.gameObject);
		agent.speed = 10f;
		EnemyNavigate navigate = GameScenes.Add<EnemyNavigate>(walker.gameObject);
		navigate.animationMesh = GameScenes.Animated(walker.gameObject, "walk");
		navigate.animationWalkClip = "walk";
		Transform flyer = GameScenes.Enemy(100000f, 100, 25);
		GameScenes.Add<NavigationBasicPath>(flyer.gameObject).trackSpeed = 40f;
		Transform first = null, last = null;
		LevelController level = EnemyScenes.Play(l => {
			LevelSpawn walk = GameScenes.SpawnPoint(l, walker, new Vector3(0f, 0f, 400f));
			walk.setNavigationGoal = GameScenes.Child(l.gameObject, "goal").transform;
			walk.setNavigationGoal.position = new Vector3(50f, 0f, 450f);
			first = GameScenes.Child<LevelPath>(l.gameObject, "node1").transform;
			first.position = new Vector3(-40f, 0f, 480f);
			first.GetComponent<LevelPath>().nextPoint = last = GameScenes.Child(l.gameObject, "node2").transform;
			last.gameObject.AddComponent<LevelPath>();
			last.position = new Vector3(-40f, 0f, 580f);
			GameScenes.SpawnPoint(l, flyer, new Vector3(0f, 0f, 401f)).setPathGoal = first;
		});
		Assert.True(Host.RunUntil(() => level.totalEnemies == 2, 10f));
		Transform walking = (Object.FindObjectOfType(typeof(EnemyNavigate)) as EnemyNavigate).transform;
		Transform flying = (Object.FindObjectOfType(typeof(NavigationBasicPath)) as NavigationBasicPath).transform;
		Assert.True(Host.RunUntil(() => Vector3.Distance(flying.position, first.position) < 16f, 3f));
		Assert.Equal(1f, walking.GetComponent<Animation>()["walk"].speed);
		Host.Run(6f);
		// at its goal the walk animation has slowed to a stop; the flyer stopped at its last node
		Assert.Equal(new Vector3(50f, 0f, 450f), walking.position);
		Assert.Equal(0f, walking.GetComponent<Animation>()["walk"].speed);
		Vector3 stopped = flying.position;
		Assert.InRange(Vector3.Distance(stopped, last.position), 0f, 16f);
		Host.Run(0.5f);
		Assert.Equal(stopped, flying.position);
		NoScriptErrors();
	}

	[Fact]
	public void AgentWalksToItsPostThenApproachesAndFiresAtAnAgentOfAnotherTeam() {
		Transform alien = GameScenes.Enemy(100000f, 100, 25);
		alien.tag = "NavAgent";
		GameScenes.Add<NavigationAgentController>(alien.gameObject).startActivated = false;
		alien.GetComponent<NavigationAgentController>().team = NavigationAgentController.Team.Kareenok;
		NavigationAgentController soldier = null;
		LevelController level = EnemyScenes.Play(l => {
			GameObject go = GameScenes.Child(l.gameObject, "soldier");
			go.tag = "NavAgent";
			go.transform.position = new Vector3(60f, 0f, 150f);
			GameScenes.Add<SphereCollider>(go).radius = 2f;
			GameScenes.Add<EnemyController>(go);
			GameScenes.Add<NavMeshAgent>(go).speed = 40f;
			EnemyFire rifle = GameScenes.Add<EnemyFire>(go);
			rifle.fireOnEnable = false;
			rifle.spawnSpots = new EnemyFire.ProjectileSpawn[] { new EnemyFire.ProjectileSpawn() };
			rifle.spawnSpots[0].projectile = Host.Prefab("bulletEnemy", typeof(ProjectileEnemyController)).transform;
			// the states sit above the controller, so they are awake when it starts them
			StateNoTargetGotoTarget toPost = GameScenes.Add<StateNoTargetGotoTarget>(go);
			toPost.target = GameScenes.Child(l.gameObject, "post").transform;
			toPost.target.position = new Vector3(60f, 0f, 300f);
			StateTargetApproach approach = GameScenes.Add<StateTargetApproach>(go);
			GameScenes.Add<StateAdditiveFiringBasic>(go).attachedShooter = rifle;
			soldier = GameScenes.Add<NavigationAgentController>(go);
			soldier.stateRefreshTime = new float[] { 0.2f, 0.2f };
			soldier.stateNoTarget = new MonoBehaviour[] { toPost };
			soldier.stateApproachTarget = new MonoBehaviour[] { approach };
			soldier.stateAdditiveFiring = new MonoBehaviour[] { go.GetComponent<StateAdditiveFiringBasic>() };
			soldier.animator = GameScenes.Add<Animation>(go);
			soldier.audioFire = new AudioController[] { GameScenes.Sound(go, "rifleSound") };
			GameScenes.SpawnPoint(l, alien, new Vector3(60f, 0f, 420f));
		});
		Host.Run(2f);
		Assert.Equal(60f, soldier.transform.position.x, 3);
		Assert.InRange(soldier.transform.position.z, 200f, 260f);
		Assert.Empty(EnemyScenes.Spawned("ProjectilesEnemy"));

		Assert.True(Host.RunUntil(() => level.totalEnemies == 1, 5f));
		Assert.True(Host.RunUntil(() => soldier.firingActive, 2f));
		Assert.Equal(NavigationAgentController.State.ApproachTarget, soldier.state);
		Assert.True(soldier.audioFire[0].source.isPlaying);
		Host.Run(0.1f);
		Assert.Single(EnemyScenes.Spawned("ProjectilesEnemy"));
		Host.Run(3f);
		// it went on past its post to a spot near the alien
		Assert.True(soldier.transform.position.z > 300f);
		Assert.InRange(Vector3.Distance(soldier.transform.position, new Vector3(60f, 0f, 420f)), 15f, 80f);
		NoScriptErrors();
	}
}
