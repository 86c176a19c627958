/*
 * Checks navigation inside a played level: a NavMeshAgent walker that its spawn point sends to a
 * goal, a path flyer moving through LevelPath nodes, and NavigationAgentController agents run by
 * their no-target, approach and additive firing states. All setup happens in the Play callback.
 * The tests then advance the host and compare positions, animation speeds and weapon flags.
 */
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class NavigationTests : GameTest {
	[Fact]
	public void WalkerAgentAndPathFlyerGoToTheirGoalsAndNodes() {
		// The walker carries both a NavMeshAgent and EnemyNavigate. The flyer carries only
		// NavigationBasicPath.
		Transform walker = Foe(100000f, typeof(NavMeshAgent), typeof(EnemyNavigate)), flyer = Foe(100000f, typeof(NavigationBasicPath));
		walker.GetComponent<NavMeshAgent>().speed = 10f;
		// EnemyNavigate drives the speed of this "walk" clip, which is checked below while it
		// moves and after it stops.
		walker.GetComponent<EnemyNavigate>().animationMesh = Animated(walker.gameObject, "walk");
		walker.GetComponent<EnemyNavigate>().animationWalkClip = "walk";
		flyer.GetComponent<NavigationBasicPath>().trackSpeed = 40f;
		LevelPath first = null, last = null;
		NavMeshAgent soldier = null;
		LevelController level = Play(l => {
			// The spawn point hands the walker a goal object at (50, 450).
			SpawnPoint(l, walker, new Vector3(0f, 0f, 400f)).setNavigationGoal = At(l.gameObject, 50f, 450f).transform;
			first = At<LevelPath>(l, -40f, 480f);
			// The first node links to the last through nextPoint, so the flyer carries on after
			// reaching the first.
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
		// Waits until both spawn points have spawned before looking up the walker and the flyer.
		Next(level, 2);
		Transform walking = Find<EnemyNavigate>().transform;
		Transform flying = Find<NavigationBasicPath>().transform;
		// The flyer must come within 16 of the first node inside 3 s. The same 16 serves as the
		// arrival radius at the last node.
		Assert.True(Host.RunUntil(() => Vector3.Distance(flying.position, first.transform.position) < 16f, 3f));
		// While it walks, the clip plays at full speed 1.
		Assert.Equal(1f, walking.GetComponent<Animation>()["walk"].speed);
		Host.Run(6f);
		// at its goal the walk animation has slowed to a stop; the flyer stopped at its last node
		Assert.Equal(new Vector3(50f, 0f, 450f), walking.position);
		Assert.Equal(0f, walking.GetComponent<Animation>()["walk"].speed);
		// The soldier reaches its post exactly.
		Assert.Equal(new Vector3(60f, 0f, 300f), soldier.transform.position);
		Vector3 stopped = flying.position;
		Assert.InRange(Vector3.Distance(stopped, last.transform.position), 0f, 16f);
		Host.Run(0.5f);
		// Half a second later the flyer is exactly where it stopped.
		Assert.Equal(stopped, flying.position);
		NoScriptErrors();
	}

	[Fact]
	public void AnAgentGoesBackToItsOriginThenRushesItsTargetFiringItsWeapon() {
		// Renamed so its spawned copies show up as "agentShot(Clone)".
		Transform shot = Projectile(1f);
		shot.name = "agentShot";
		NavigationAgentController rusher = null;
		GameObject target = null;
		Play(l => {
			// Off creates the target inactive. It becomes active only when SetActive(true) is
			// called below.
			target = Off(l.gameObject, "target");
			target.transform.position = new Vector3(0f, 0f, 300f);
			target.tag = "NavAgent";
			Add<SphereCollider>(target).radius = 5f;
			NavigationAgentController foe = Add<NavigationAgentController>(target);
			foe.startActivated = false; // it stands and waits
			// Both the target and the rusher carry the NavAgent tag. The target is set to team
			// Kareenok.
			foe.team = NavigationAgentController.Team.Kareenok;
			NavMeshAgent walker = At<NavMeshAgent>(l, 60f, 150f, "rusher");
			walker.speed = 40f;
			walker.tag = "NavAgent";
			StateAdditiveFiringBasic firing = Add<StateAdditiveFiringBasic>(walker.gameObject);
			// A gun instance is parented to the walker and becomes the firing state's shooter.
			Transform gun = (Transform)Object.Instantiate(Weapon("Gun", shot, 0.2f));
			gun.parent = walker.transform;
			firing.attachedShooter = gun.GetComponent<WeaponController>();
			StateIdleFindOrigin home = Add<StateIdleFindOrigin>(walker.gameObject);
			StateTargetRush rush = Add<StateTargetRush>(walker.gameObject);
			rusher = Add<NavigationAgentController>(walker.gameObject);
			// Each state fills its own slot: no target, approach target and additive firing.
			rusher.stateNoTarget = On(home);
			rusher.stateApproachTarget = On(rush);
			rusher.stateAdditiveFiring = On(firing);
			rusher.animator = Add<Animation>(walker.gameObject);
		});
		// no target yet: shoved away, it walks back to where it started
		rusher.transform.position = new Vector3(60f, 0f, 220f);
		Host.Run(2f);
		// The rusher returns exactly to (60, 0, 150), where At placed it.
		Assert.Equal(new Vector3(60f, 0f, 150f), rusher.transform.position);
		target.SetActive(true);
		Host.Run(1f);
		// Within a second of the target appearing, the rusher has fired at least one shot.
		Assert.Contains("agentShot(Clone)", Names(Spawned("Projectiles")));
		// its target lost mid-burst, the burst ends; a later one starts once the target is back
		WeaponController weapon = (WeaponController)rusher.GetComponent<StateAdditiveFiringBasic>().attachedShooter;
		// Waits until both the controller's firing flag and the gun's weaponActive are set.
		Assert.True(Host.RunUntil(() => rusher.firingActive && weapon.weaponActive, 5f));
		// TargetLost is called directly. One step later both flags must be false.
		rusher.TargetLost();
		Host.Step();
		NoScriptErrors();
		Assert.False(weapon.weaponActive);
		Assert.False(rusher.firingActive);
		// Firing resumes within 3 s because the target is still active.
		Assert.True(Host.RunUntil(() => rusher.firingActive && weapon.weaponActive, 3f));
		Host.Run(4f);
		// After 4 s the rusher stands at the target's exact position.
		Assert.Equal(target.transform.position, rusher.transform.position);
		NoScriptErrors();
	}
}
