using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class NavigationTests : GameTest {
	[Fact]
	public void WalkerAgentAndPathFlyerGoToTheirGoalsAndNodes() {
		Transform walker = Foe(100000f, typeof(NavMeshAgent), typeof(EnemyNavigate)), flyer = Foe(100000f, typeof(NavigationBasicPath));
		walker.GetComponent<NavMeshAgent>().speed = 10f;
		walker.GetComponent<EnemyNavigate>().animationMesh = Animated(walker.gameObject, "walk");
		walker.GetComponent<EnemyNavigate>().animationWalkClip = "walk";
		flyer.GetComponent<NavigationBasicPath>().trackSpeed = 40f;
		LevelPath first = null, last = null;
		NavMeshAgent soldier = null;
		LevelController level = Play(l => {
			SpawnPoint(l, walker, new Vector3(0f, 0f, 400f)).setNavigationGoal = At(l.gameObject, 50f, 450f).transform;
			first = At<LevelPath>(l, -40f, 480f);
			first.nextPoint = (last = At<LevelPath>(l, -40f, 580f)).transform;
			SpawnPoint(l, flyer, new Vector3(0f, 0f, 401f)).setPathGoal = first.transform;
			// an agent of the level: its state with no target sends it to its post
			soldier = At<NavMeshAgent>(l, 60f, 150f);
			soldier.speed = 40f;
			StateNoTargetGotoTarget toPost = soldier.gameObject.AddComponent<StateNoTargetGotoTarget>();
			toPost.target = At(l.gameObject, 60f, 300f).transform;
			NavigationAgentController agent = soldier.gameObject.AddComponent<NavigationAgentController>();
			agent.stateNoTarget = On(toPost);
			agent.animator = soldier.gameObject.AddComponent<Animation>();
		});
		Next(level, 2);
		Transform walking = Find<EnemyNavigate>().transform;
		Transform flying = Find<NavigationBasicPath>().transform;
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
