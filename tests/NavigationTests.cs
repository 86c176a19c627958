using UnityEngine;
using Xunit;

public class NavigationTests : GameTest {
	[Fact]
	public void WalkerAgentAndPathFlyerGoToTheirGoalsAndNodes() {
		Transform walker = EnemyScenes.Foe(100000f, typeof(NavMeshAgent), typeof(EnemyNavigate)), flyer = EnemyScenes.Foe(100000f, typeof(NavigationBasicPath));
		walker.GetComponent<NavMeshAgent>().speed = 10f;
		walker.GetComponent<EnemyNavigate>().animationMesh = GameScenes.Animated(walker.gameObject, "walk");
		walker.GetComponent<EnemyNavigate>().animationWalkClip = "walk";
		flyer.GetComponent<NavigationBasicPath>().trackSpeed = 40f;
		LevelPath first = null, last = null;
		NavMeshAgent soldier = null;
		LevelController level = EnemyScenes.Play(l => {
			GameScenes.SpawnPoint(l, walker, new Vector3(0f, 0f, 400f)).setNavigationGoal = EnemyScenes.Point(l, new Vector3(50f, 0f, 450f));
			first = EnemyScenes.Place<LevelPath>(l, new Vector3(-40f, 0f, 480f));
			first.nextPoint = (last = EnemyScenes.Place<LevelPath>(l, new Vector3(-40f, 0f, 580f))).transform;
			GameScenes.SpawnPoint(l, flyer, new Vector3(0f, 0f, 401f)).setPathGoal = first.transform;
			// an agent of the level: its state with no target sends it to its post
			soldier = EnemyScenes.Place<NavMeshAgent>(l, new Vector3(60f, 0f, 150f));
			soldier.speed = 40f;
			StateNoTargetGotoTarget toPost = soldier.gameObject.AddComponent<StateNoTargetGotoTarget>();
			toPost.target = EnemyScenes.Point(l, new Vector3(60f, 0f, 300f));
			NavigationAgentController agent = soldier.gameObject.AddComponent<NavigationAgentController>();
			agent.stateNoTarget = new MonoBehaviour[] { toPost };
			agent.animator = soldier.gameObject.AddComponent<Animation>();
		});
		EnemyScenes.Next(level, 2);
		Transform walking = (Object.FindObjectOfType(typeof(EnemyNavigate)) as EnemyNavigate).transform;
		Transform flying = (Object.FindObjectOfType(typeof(NavigationBasicPath)) as NavigationBasicPath).transform;
		Assert.True(Host.RunUntil(() => Vector3.Distance(flying.position, first.transform.position) < 16f, 3f));
		Assert.Equal(1f, walking.GetComponent<Animation>()["walk"].speed);
		Host.Run(6f);
		// at its goal the walk animation has slowed to a stop; the flyer stopped at its last node
		Assert.Equal(new Vector3(50f, 0f, 450f), walking.position);
		Assert.Equal(0f, walking.GetComponent<Animation>()["walk"].speed);
		Assert.Equal(new Vector3(60f, 0f, 300f), soldier.transform.position);
		Vector3 stopped = flying.position;
		Assert.InRange(Vector3.Distance(stopped, last.transform.position), 0f, 16f);
		Host.Run(0.5f);
		Assert.Equal(stopped, flying.position);
		NoScriptErrors();
	}
}
