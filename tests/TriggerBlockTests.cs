using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameScenes;

public class TriggerBlockTests : GameTest {
	readonly GameObject scene;
	readonly List<string> seen = new List<string>();
	readonly Dictionary<string, float> firstSeen = new Dictionary<string, float>();
	readonly Dictionary<string, int> counts = new Dictionary<string, int>();

	public TriggerBlockTests() { scene = Root("scene"); }

	// a CommonInstantiate of a prefab tagged by what fired it: the instances show when and how often it fired
	CommonInstantiate Spawns(string tag) {
		CommonInstantiate spawn = Add<CommonInstantiate>(scene);
		spawn.instanceObject = Host.Prefab(tag).transform;
		spawn.instanceObject.tag = tag;
		counts[tag] = 0;
		return spawn;
	}

	void Watch(float seconds) {
		for (float t = 0f; t < seconds; t += Host.frameTime) {
			Host.Step();
			foreach (string tag in new List<string>(counts.Keys))
				for (int n = GameObject.FindGameObjectsWithTag(tag).Length; counts[tag] < n; counts[tag]++) {
					seen.Add(tag);
					if (!firstSeen.ContainsKey(tag)) firstSeen[tag] = Time.time;
				}
		}
	}

	static MonoBehaviour[] On(params MonoBehaviour[] scripts) { return scripts; }

	static CommonTriggerSetRandom.TriggerSet Set(params MonoBehaviour[] scripts) {
		CommonTriggerSetRandom.TriggerSet set = new CommonTriggerSetRandom.TriggerSet();
		set.triggerScripts = scripts;
		return set;
	}

	[Fact]
	public void TimedRandomSequencedAndEnteredTriggersFireInTurn() {
		CommonTriggerTimed timed = Add<CommonTriggerTimed>(scene), started = Add<CommonTriggerTimed>(scene), stopped = Add<CommonTriggerTimed>(scene);
		timed.waitTime = 0.5f;
		timed.triggerScripts = On(Spawns("timed"));
		started.useStartOverride = true;
		started.waitTime = 0f;
		started.triggerScripts = On(Spawns("started"));
		stopped.onStart = false;
		stopped.onStopDisableCompletely = true;
		stopped.triggerScripts = On(Spawns("stopped"));
		CommonTriggerTimedRandom random = Add<CommonTriggerTimedRandom>(scene);
		random.waitTimeLow = 0.2f;
		random.waitTimeHigh = 0.4f;
		random.triggerScripts = On(Spawns("random"));
		CommonTriggerTimedSequence sequence = Add<CommonTriggerTimedSequence>(scene);
		sequence.waitTimeRandomDeviation = 0f;
		sequence.scriptSequence = new CommonTriggerTimedSequence.ScriptSequence[2];
		for (int i = 0; i < 2; i++) {
			sequence.scriptSequence[i] = new CommonTriggerTimedSequence.ScriptSequence();
			sequence.scriptSequence[i].triggerScripts = On(Spawns("step" + i));
		}
		CommonRandomTriggerRepeat repeat = Add<CommonRandomTriggerRepeat>(scene);
		repeat.repeatLow = 3;
		repeat.repeatHigh = 4;
		repeat.delayPerRepeat = 0.1f;
		repeat.triggerScripts = On(Spawns("repeat"));
		// a random set loop: each set re-triggers the loop, four sets, then the final set; and one whose boss is dead
		CommonTriggerSetRandom sets = Add<CommonTriggerSetRandom>(scene), deadSets = Add<CommonTriggerSetRandom>(scene);
		sets.setLimit = 4;
		sets.noRepeatedSet = true;
		sets.waitTime = 0.1f;
		sets.triggerSets = new CommonTriggerSetRandom.TriggerSet[] { Set(Spawns("x"), sets), Set(Spawns("y"), sets) };
		sets.triggerAfterLimit = Set(Spawns("final"));
		deadSets.setLimit = 2;
		deadSets.triggerSets = new CommonTriggerSetRandom.TriggerSet[] { Set(Spawns("ghost")) };
		deadSets.checkControllerIsAlive = SetPieceScenes.Enemy(scene, "deadBoss", 0f);
		// zones passed by a rock, then by the player: a once-only enter zone, a player-only trigger zone and wall
		GameObject rock = Child(scene, "rock"), player = Child(scene, "player");
		player.tag = "Player";
		Add<SphereCollider>(rock);
		Add<SphereCollider>(player);
		rock.transform.position = player.transform.position = new Vector3(0f, -100f, 0f);
		CommonTriggerEnter enter = Child<CommonTriggerEnter>(scene, "enterZone");
		enter.triggerScripts = On(Spawns("entered"));
		PhysicsTriggerOnTriggerCollision zone = Child<PhysicsTriggerOnTriggerCollision>(scene, "playerZone");
		zone.ifTag = "Player";
		zone.triggerScripts = On(Spawns("zoned"));
		PhysicsTriggerOnCollide wall = Child<PhysicsTriggerOnCollide>(scene, "wall");
		wall.ifTag = "Player";
		wall.triggerScripts = On(Spawns("bumped"));
		MonoBehaviour[] places = { enter, zone, wall };
		for (int i = 0; i < 3; i++) {
			places[i].transform.position = new Vector3(20f * i, 0f, 0f);
			Add<SphereCollider>(places[i].gameObject).isTrigger = i < 2;
		}
		Wake(scene);

		stopped.Trigger();
		stopped.Stop();
		sequence.StartCoroutine("Trigger");
		repeat.StartCoroutine("Trigger");
		foreach (GameObject mover in new GameObject[] { rock, player })
			for (int i = 0; i < 3; i++) {
				mover.transform.position = places[i].transform.position;
				Watch(0.04f);
				mover.transform.position = new Vector3(0f, -100f, 0f);
				Watch(0.04f);
			}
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

	GameObject Part(string name, bool active = true, Transform parent = null) {
		GameObject go = Child(scene, name);
		if (parent) go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	CommonActivate Activates(params GameObject[] objects) {
		CommonActivate activate = Add<CommonActivate>(scene);
		activate.activate = objects;
		return activate;
	}

	CommonDeactivate Deactivates(params GameObject[] objects) {
		CommonDeactivate deactivate = Add<CommonDeactivate>(scene);
		deactivate.deactivate = objects;
		return deactivate;
	}

	[Fact]
	public void ActivateDestroyParentAnimateAndPhysicsBlocksActInOrder() {
		GameObject late = Part("late", false), first = Part("first", false), second = Part("second", false), flash = Part("flash", false);
		CommonActivate delayed = Activates(late), flasher = Activates(flash), staggered = Activates(first, second);
		delayed.startDelay = 0.3f;
		flasher.flashActivate = true;
		staggered.onStart = true;
		staggered.staggerActivateTime = 0.2f;
		GameObject special = Part("special"), lit = Part("lit", false);
		special.tag = "Special2";
		CommonTriggerTimed specialTimer = Add<CommonTriggerTimed>(special);
		specialTimer.onStart = false;
		specialTimer.waitTime = 0f;
		specialTimer.triggerScripts = On(Activates(lit));
		CommonActivateSpecial activateSpecial = Add<CommonActivateSpecial>(scene);
		GameObject doomed = Part("doomed"), crate = Part("crate"), wreck = Part("wreck"), boom = Part("boom", false), debris = Part("debris");
		CommonDeactivate delayedOff = Deactivates(doomed), blowAway = Deactivates(crate);
		delayedOff.delay = 0.3f;
		blowAway.physicsDeactivate = true;
		Add<Rigidbody>(crate).isKinematic = true;
		CommonRealDestroy destroy = Add<CommonRealDestroy>(scene);
		destroy.objectToDestroy = wreck;
		destroy.destroyDelay = 0.3f;
		destroy.triggerBeforeDestruction = On(Activates(boom));
		destroy.triggerBeforeDestructionMethod = "Trigger";
		CommonDestroy moveAway = Add<CommonDestroy>(debris);
		// a pod leaves its carrier on wake and keeps to its position; a holder takes a loose part as its child
		GameObject carrier = Part("carrier"), pod = Part("pod", true, carrier.transform), loose = Part("loose");
		CommonClearParent release = Add<CommonClearParent>(scene);
		release.objectToClear = pod.transform;
		release.setParentorToParent = release.trackParentPosition = true;
		CommonSetChild holder = Add<CommonSetChild>(Part("holder"));
		holder.childrenToSet = new Transform[] { loose.transform };
		CommonAnimate anim = SetPieceScenes.Animate(Part("turret"), "spin", 0.3f);
		anim.onStart = anim.loop = true;
		anim.loopLimit = 3;
		anim.triggerPreAnimation = On(Spawns("pre"));
		anim.triggerPostAnimation = On(Spawns("post"));
		CommonAnimateRandom idle = Add<CommonAnimateRandom>(Part("idler"));
		idle.animationMeshes = new Animation[] { Animated(idle.gameObject, "idleA", "idleB") };
		idle.animationClips = new string[] { "idleA", "idleB" };
		ParticlePlay sparks = Add<ParticlePlay>(scene);
		sparks.effects = new ParticleSystem[] { Child<ParticleSystem>(scene, "sparks") };
		GameObject body = Part("body", false), blasted = Part("blasted", false);
		PhysicsTimedForce push = Add<PhysicsTimedForce>(body);
		push.activateOnStart = true;
		push.timeStart = 0.2f;
		push.force = new Vector3(0f, 0f, 50f);
		Add<Rigidbody>(body);
		Add<Rigidbody>(blasted);
		Add<PhysicsDisableCollision>(body);
		Add<SphereCollider>(body);
		Add<PhysicsReset>(body);
		PhysicsActivationForce blast = Add<PhysicsActivationForce>(blasted);
		blast.explosionOrigin = carrier.transform;
		blasted.transform.position = new Vector3(10f, 0f, 0f);
		Wake(scene);

		Assert.True(anim.animationMeshes[0].IsPlaying("spin") && idle.animationMeshes[0].isPlaying && first.activeSelf && !second.activeSelf && pod.transform.parent == null);
		delayed.Trigger();
		flasher.Trigger();
		activateSpecial.StartCoroutine("Trigger");
		delayedOff.Trigger();
		blowAway.Trigger();
		destroy.StartCoroutine("Trigger");
		moveAway.Trigger(scene);
		holder.Trigger();
		sparks.Trigger();
		body.SetActive(true);
		blasted.SetActive(true);
		Assert.True(flash.activeSelf && boom.activeSelf && sparks.effects[0].isPlaying && loose.transform.parent == holder.transform);
		Assert.Equal(-10000f, debris.transform.position.y);
		Watch(0.2f);
		Assert.False(late.activeSelf || flash.activeSelf || !doomed.activeSelf || !wreck);
		Assert.True(second.activeSelf && lit.activeSelf);
		carrier.transform.position = new Vector3(5f, 0f, 5f);
		Watch(0.2f);
		Assert.True(late.activeSelf && !doomed.activeSelf && !wreck);
		Assert.Equal(carrier.transform.position, pod.transform.position);
		Assert.True(crate.transform.position.y < -1f && blasted.rigidbody.velocity.x > 0f);
		Assert.Equal(50f, body.rigidbody.velocity.z);
		body.GetComponent<PhysicsDisableCollision>().Trigger();
		Assert.False(body.collider.enabled);
		body.SetActive(false);
		body.SetActive(true);
		Assert.True(body.transform.localPosition == Vector3.zero && body.rigidbody.velocity == Vector3.zero);
		release.StartCoroutine("Revert");
		Assert.Equal(carrier.transform, pod.transform.parent);
		Watch(5f);
		Assert.False(crate.activeSelf);
		Assert.Equal(3, counts["pre"]);
		Assert.Equal(1, counts["post"]);
		NoScriptErrors();
	}
}
