/*
 * Builds each trigger and action component on a bare scene, wakes it, steps the host clock and
 * checks when and how often each one fired. Most triggers aim at a spawner tied to a tag, and
 * Watch counts the objects with each tag after every step. The shared seen list, firstSeen times
 * and counts map therefore record firing order, first firing time and totals. Spawns must register
 * a tag before Watch can notice it. The second test mostly reads object state instead, using the
 * maps only for the animation's pre and post spawners.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameScenes;
using static TestScenes;

public class TriggerBlockTests : GameTest {
	readonly GameObject scene;
	/// <summary>
	/// One entry per newly counted instance, in the order they appeared, so a tag that fired three
	/// times appears three times.
	/// </summary>
	readonly List<string> seen = new List<string>();
	/// <summary>
	/// The Time.time of the step where a tag's first instance was counted; later instances leave it
	/// alone.
	/// </summary>
	readonly Dictionary<string, float> firstSeen = new Dictionary<string, float>();
	/// <summary>
	/// Its keys are exactly the tags Watch polls, and its values only ever grow, so an instance
	/// that later disappears is never subtracted.
	/// </summary>
	readonly Dictionary<string, int> counts = new Dictionary<string, int>();

	public TriggerBlockTests() { scene = Root("scene"); }

	// a CommonInstantiate of a prefab tagged by what fired it: the instances show when and how often it fired
	CommonInstantiate Spawns(string tag) {
		// Starting the tag at zero is what makes Watch poll it; a second call with the same tag
		// would restart its count.
		counts[tag] = 0;
		return Spawner(scene, tag);
	}

	/// <summary>
	/// Steps the host one frameTime at a time and, after each step, raises every tag's count to the
	/// number of objects now carrying that tag. For example, a count of 1 with three tagged objects
	/// found adds two seen entries and leaves the count at 3.
	/// </summary>
	void Watch(float seconds) {
		for (float t = 0f; t < seconds; t += Host.frameTime) {
			Host.Step();
			// The keys are copied to a new list so that counts can be written inside the loop.
			foreach (string tag in new List<string>(counts.Keys))
				for (int n = GameObject.FindGameObjectsWithTag(tag).Length; counts[tag] < n; counts[tag]++) {
					seen.Add(tag);
					if (!firstSeen.ContainsKey(tag)) firstSeen[tag] = Time.time;
				}
		}
	}

	/// <summary>
	/// Wraps scripts in a TriggerSet, the element type used for triggerSets and triggerAfterLimit.
	/// </summary>
	static CommonTriggerSetRandom.TriggerSet Set(params MonoBehaviour[] scripts) {
		CommonTriggerSetRandom.TriggerSet set = new CommonTriggerSetRandom.TriggerSet();
		set.triggerScripts = scripts;
		return set;
	}

	[Fact]
	public void TimedRandomSequencedAndEnteredTriggersFireInTurn() {
		Timed(scene, 0.5f, Spawns("timed"));
		// With useStartOverride and no wait, this spawner is expected to fire within the first
		// 0.05 s.
		Timed(scene, 0f, Spawns("started")).useStartOverride = true;
		CommonTriggerTimed stopped = Timed(scene, 1f, Spawns("stopped"));
		// stopped does not start on its own; it is triggered by hand and stopped in the same frame
		// below, and with onStopDisableCompletely its count is expected to stay at 0.
		stopped.onStart = false;
		stopped.onStopDisableCompletely = true;
		CommonTriggerTimedRandom random = Add<CommonTriggerTimedRandom>(scene);
		// The first random spawn is expected between 0.2 and 0.45 s, which is this wait range plus
		// 0.05 s of slack for step timing.
		random.waitTimeLow = 0.2f;
		random.waitTimeHigh = 0.4f;
		random.triggerScripts = On(Spawns("random"));
		CommonTriggerTimedSequence sequence = Add<CommonTriggerTimedSequence>(scene);
		// With no deviation, step1 is expected exactly 0.5 s after step0, within 0.03 s.
		sequence.waitTimeRandomDeviation = 0f;
		sequence.scriptSequence = new CommonTriggerTimedSequence.ScriptSequence[] { new CommonTriggerTimedSequence.ScriptSequence(), new CommonTriggerTimedSequence.ScriptSequence() };
		sequence.scriptSequence[0].triggerScripts = On(Spawns("step0"));
		sequence.scriptSequence[1].triggerScripts = On(Spawns("step1"));
		CommonRandomTriggerRepeat repeat = Add<CommonRandomTriggerRepeat>(scene);
		repeat.repeatLow = 3;
		// With repeatLow 3 and repeatHigh 4, the test expects exactly three repeat spawns.
		repeat.repeatHigh = 4;
		repeat.delayPerRepeat = 0.1f;
		repeat.triggerScripts = On(Spawns("repeat"));
		// a random set loop: each set re-triggers the loop, four sets, then the final set; and one whose boss is dead
		CommonTriggerSetRandom sets = Add<CommonTriggerSetRandom>(scene), deadSets = Add<CommonTriggerSetRandom>(scene);
		sets.setLimit = 4;
		sets.noRepeatedSet = true;
		sets.waitTime = 0.1f;
		// Two sets and no repeats allowed force the sets to alternate, so the only accepted orders
		// are x,y,x,y,final and y,x,y,x,final.
		sets.triggerSets = new CommonTriggerSetRandom.TriggerSet[] { Set(Spawns("x"), sets), Set(Spawns("y"), sets) };
		sets.triggerAfterLimit = Set(Spawns("final"));
		deadSets.setLimit = 2;
		deadSets.triggerSets = new CommonTriggerSetRandom.TriggerSet[] { Set(Spawns("ghost")) };
		// The controller checked here is built with 0 as its health argument, and ghost is
		// expected never to spawn.
		deadSets.checkControllerIsAlive = Enemy(Child(scene, "deadBoss"), 0f);
		// zones passed by a rock, then by the player: a once-only enter zone, a player-only trigger zone and wall
		GameObject rock = Child(scene, "rock"), player = Child(scene, "player");
		player.tag = "Player";
		Add<SphereCollider>(rock);
		Add<SphereCollider>(player);
		CommonTriggerEnter enter = At<CommonTriggerEnter>(scene, 0f, 0f);
		enter.triggerScripts = On(Spawns("entered"));
		PhysicsTriggerOnTriggerCollision zone = At<PhysicsTriggerOnTriggerCollision>(scene, 20f, 0f);
		zone.ifTag = "Player";
		zone.triggerScripts = On(Spawns("zoned"));
		PhysicsTriggerOnCollide wall = At<PhysicsTriggerOnCollide>(scene, 40f, 0f);
		wall.ifTag = "Player";
		wall.triggerScripts = On(Spawns("bumped"));
		MonoBehaviour[] places = { enter, zone, wall };
		// Indices 0 and 1, the enter zone and the tag zone, get trigger colliders, while the wall
		// gets a solid one for its collide component.
		for (int i = 0; i < 3; i++) Add<SphereCollider>(places[i].gameObject).isTrigger = i < 2;
		Wake(scene);

		stopped.Trigger();
		stopped.Stop();
		// These two are started as coroutines by name because they run over time.
		sequence.StartCoroutine("Trigger");
		repeat.StartCoroutine("Trigger");
		// Each mover sits on each place for 0.04 s and then drops 100 units below, so every zone
		// sees a separate visit. The rock goes first, yet entered, zoned and bumped are each
		// expected exactly once.
		foreach (GameObject mover in new GameObject[] { rock, player })
			foreach (MonoBehaviour place in places) {
				mover.transform.position = place.transform.position;
				Watch(0.04f);
				mover.transform.position = new Vector3(0f, -100f, 0f);
				Watch(0.04f);
			}
		// firstSeen holds Time.time readings, so the timing checks below assume the clock stood
		// near zero at Wake.
		Watch(1.5f);
		Assert.Equal(0.5f, firstSeen["timed"], 0.05f);
		Assert.True(firstSeen["started"] < 0.05f);
		Assert.InRange(firstSeen["random"], 0.2f, 0.45f);
		Assert.Equal(0.5f, firstSeen["step1"] - firstSeen["step0"], 0.03f);
		Assert.Contains(string.Join(",", seen.FindAll(tag => tag == "x" || tag == "y" || tag == "final")), new string[] { "x,y,x,y,final", "y,x,y,x,final" });
		Assert.Equal(new int[] { 1, 1, 1, 1, 3, 1, 1, 1, 0, 0 }, new int[] { counts["timed"], counts["started"], counts["step0"], counts["step1"], counts["repeat"],
			counts["entered"], counts["zoned"], counts["bumped"], counts["stopped"], counts["ghost"] });
		NoScriptErrors();
	}

	[Fact]
	public void ActivateDestroyParentAnimateAndPhysicsBlocksActInOrder() {
		GameObject late = Off(scene, "late"), first = Off(scene, "first"), second = Off(scene, "second"), flash = Off(scene, "flash");
		// late is delayed by 0.3 s, flash is only flashed on, and first and second are activated
		// on start 0.2 s apart.
		CommonActivate delayed = Activates(scene, late), flasher = Activates(scene, flash), staggered = Activates(scene, first, second);
		delayed.startDelay = 0.3f;
		flasher.flashActivate = true;
		staggered.onStart = true;
		staggered.staggerActivateTime = 0.2f;
		GameObject special = Child(scene, "special"), lit = Off(scene, "lit");
		special.tag = "Special2";
		// This timed trigger sits on the object tagged Special2 and lights lit;
		// CommonActivateSpecial is expected to reach it through that tag within 0.2 s.
		Timed(special, 0f, Activates(scene, lit)).onStart = false;
		CommonActivateSpecial activateSpecial = Add<CommonActivateSpecial>(scene);
		GameObject doomed = Child(scene, "doomed"), crate = Child(scene, "crate"), wreck = Child(scene, "wreck"), boom = Off(scene, "boom");
		CommonDeactivate delayedOff = Add<CommonDeactivate>(doomed), blowAway = Add<CommonDeactivate>(crate);
		delayedOff.deactivate = new GameObject[] { doomed };
		delayedOff.delay = 0.3f;
		blowAway.deactivate = new GameObject[] { crate };
		blowAway.physicsDeactivate = true;
		// The crate is expected to fall below y -1 after physicsDeactivate and to be inactive
		// after the final 5 s run.
		Add<Rigidbody>(crate).isKinematic = true;
		CommonRealDestroy destroy = Add<CommonRealDestroy>(scene);
		destroy.objectToDestroy = wreck;
		destroy.destroyDelay = 0.3f;
		// boom must already be on right after the coroutine starts, well before the 0.3 s delay
		// destroys wreck.
		destroy.triggerBeforeDestruction = On(Activates(scene, boom));
		destroy.triggerBeforeDestructionMethod = "Trigger";
		CommonDestroy moveAway = Child<CommonDestroy>(scene, "debris");
		// a pod leaves its carrier on wake and keeps to its position; a holder takes a loose part as its child
		GameObject carrier = Child(scene, "carrier"), pod = Child(carrier, "pod"), loose = Child(scene, "loose");
		CommonClearParent release = Add<CommonClearParent>(scene);
		release.objectToClear = pod.transform;
		// A chained assignment sets both flags to true.
		release.setParentorToParent = release.trackParentPosition = true;
		CommonSetChild holder = Child<CommonSetChild>(scene, "holder");
		holder.childrenToSet = new Transform[] { loose.transform };
		CommonAnimate anim = Animate(Child(scene, "turret"), "spin", 0.3f);
		anim.onStart = anim.loop = true;
		// With a 0.3 s clip, looping and a limit of 3, pre is expected three times and post once.
		anim.loopLimit = 3;
		anim.triggerPreAnimation = On(Spawns("pre"));
		anim.triggerPostAnimation = On(Spawns("post"));
		CommonAnimateRandom idle = Child<CommonAnimateRandom>(scene, "idler");
		idle.animationMeshes = new Animation[] { Animated(idle.gameObject, "idleA", "idleB") };
		idle.animationClips = new string[] { "idleA", "idleB" };
		GameObject body = Off(scene, "body"), blasted = Off(scene, "blasted");
		PhysicsTimedForce push = Add<PhysicsTimedForce>(body);
		push.activateOnStart = true;
		// After 0.4 s of steps the pushed body is expected to move at exactly 50 along z.
		push.timeStart = 0.2f;
		push.force = new Vector3(0f, 0f, 50f);
		Add<Rigidbody>(body);
		Add<SphereCollider>(body);
		Add<PhysicsReset>(body);
		Add<Rigidbody>(blasted);
		Add<PhysicsActivationForce>(blasted).explosionOrigin = carrier.transform;
		// blasted sits 10 units along x from the carrier and is expected to move in +x, away from
		// it.
		blasted.transform.position = new Vector3(10f, 0f, 0f);
		Wake(scene);

		// These are the wake-time effects: animations playing, first on but second not yet, and
		// the pod already detached.
		Assert.True(anim.animationMeshes[0].IsPlaying("spin") && idle.animationMeshes[0].isPlaying && first.activeSelf && !second.activeSelf && !pod.transform.parent);
		delayed.Trigger();
		flasher.Trigger();
		activateSpecial.StartCoroutine("Trigger");
		delayedOff.Trigger();
		blowAway.Trigger();
		destroy.StartCoroutine("Trigger");
		moveAway.Trigger(scene);
		holder.Trigger();
		body.SetActive(true);
		blasted.SetActive(true);
		// These effects must hold at once, before any step.
		Assert.True(flash.activeSelf && boom.activeSelf && loose.transform.parent == holder.transform && moveAway.transform.position.y == -10000f);
		Watch(0.2f);
		// Only 0.2 s has passed, so the 0.3 s delays have not run yet, while the flash must
		// already be off. The !wreck check relies on Unity's destroyed-object test.
		Assert.False(late.activeSelf || flash.activeSelf || !doomed.activeSelf || !wreck);
		Assert.True(second.activeSelf && lit.activeSelf);
		// The carrier moves so that trackParentPosition can be seen making the pod follow it.
		carrier.transform.position = new Vector3(5f, 0f, 5f);
		Watch(0.2f);
		// Now 0.4 s has passed, so all three 0.3 s delays are done.
		Assert.True(late.activeSelf && !doomed.activeSelf && !wreck && pod.transform.position == carrier.transform.position);
		Assert.True(crate.transform.position.y < -1f && blasted.rigidbody.velocity.x > 0f && body.rigidbody.velocity.z == 50f);
		Add<PhysicsDisableCollision>(body).Trigger();
		Assert.False(body.collider.enabled);
		body.SetActive(false);
		body.SetActive(true);
		// PhysicsReset is expected to restore local position and velocity when the body is
		// reactivated.
		Assert.True(body.transform.localPosition == Vector3.zero && body.rigidbody.velocity == Vector3.zero);
		release.StartCoroutine("Revert");
		// Revert is checked straight after the coroutine starts, so it must reparent the pod
		// before its first yield.
		Assert.Equal(carrier.transform, pod.transform.parent);
		Watch(5f);
		Assert.False(crate.activeSelf);
		Assert.True(counts["pre"] == 3 && counts["post"] == 1);
		NoScriptErrors();
	}
}
