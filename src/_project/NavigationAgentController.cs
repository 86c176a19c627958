/*
 * Runs a team-based NavMesh AI agent. Trigger loops while the agent is active. It starts a
 * ScanTargets pass, starts the named method on a random behaviour from the current state's list,
 * then waits a random time or until TargetLost asks for a reset. Behaviours steer by writing
 * navGoal, which Update passes to the NavMeshAgent every frame. Update also opens fire once a line
 * cast reaches the target, starting the fire audio and an additive firing behaviour.
 * ManageAnimation crossfades among four takes from speed and firing, and LateUpdate turns the gun
 * joint's yaw toward the target.
 */
using UnityEngine;
using System.Collections;

public class NavigationAgentController : MonoBehaviour {

	// CLASSWIDE VARIABLES
	private NavMeshAgent nav;
	[HideInInspector]
	public Vector3 navGoal;
	
	[HideInInspector]
	public bool firingActive = false;
	private Quaternion gunRotation;
	
	
	// INSPECTOR VARIABLES
	
	// AI
	public bool startActivated = true;
	public Team team;
	public NavigationAgentController targetAgent;	
	/// <summary>
	/// Read as a [min, max] pair of seconds; any other length makes Trigger wait a single frame
	/// between state picks.
	/// </summary>
	public float[] stateRefreshTime;
	public State state;
	
	// STATES
	public MonoBehaviour[] stateNoTarget;
	public string stateNoTargetMethod = "UseState";
	public MonoBehaviour[] stateApproachTarget;
	public string stateApproachTargetMethod = "UseState";
	public MonoBehaviour[] stateAdditiveFiring;
	public string stateAdditiveFiringMethod = "UseState";
	
	// ANIMATIONS
	public Animation animator;
	public float animatorTransitionSpeed = 0.25f;
	public string takeIdle = "idle";
	public string takeIdleFire = "idleFire";
	public string takeWalk = "walk";
	public string takeWalkFire = "walkFire";
	public Transform gunTrackJoint;

	// AUDIO
	public AudioController audioWalk;
	public AudioController[] audioFire;

	
	void Awake () {
		nav = gameObject.GetComponent<NavMeshAgent>();
	}
	
	public void Hit (GameObject sender) {
	
	}
	
	public void TargetLost () {
		
		// resetState ends Trigger's current wait early, so a NoTarget behaviour is picked on the
		// next frame.
		targetAgent = null;
		state = State.NoTarget;
		resetState = true;
	}
	
	bool agentActive;
	bool resetState;
	IEnumerator Trigger () {
		
		agentActive = true;
		firingActive = false;
		// Each start of Trigger clears firing and silences the fire audio.
		foreach (AudioController source in audioFire) {
			source.Stop();
		}
		
		while (agentActive) {
			if (resetState) {
				resetState = false;
			}
			
			StartCoroutine("ScanTargets");
			
			if (state == State.NoTarget && stateNoTarget.Length > 0) {
				// Random.Range with ints excludes the upper bound, so every entry can be picked
				// and none past the end.
				stateNoTarget[Random.Range(0, stateNoTarget.Length)].StartCoroutine(stateNoTargetMethod);
			}
			else if (state == State.ApproachTarget && stateApproachTarget.Length > 0) {
				stateApproachTarget[Random.Range(0, stateApproachTarget.Length)].StartCoroutine(stateApproachTargetMethod);
			}
			
			if (stateRefreshTime.Length == 2) {
				float waitTime = Random.Range(stateRefreshTime[0], stateRefreshTime[1]);
				while (waitTime > 0 && !resetState) {
					waitTime -= Time.deltaTime;
					yield return null;
				}
			}
			else yield return null;
		}
		
		yield return null;
	}
	
	void OnEnable () {
		// Reset to notSet so the first ManageAnimation after enabling always crossfades.
		currentAnimationState = AnimationStates.notSet;

		if (startActivated) StartCoroutine("Trigger");
	}

	/// <summary>
	/// Finds the nearest object tagged "NavAgent" that has a NavigationAgentController on another
	/// team, checking one candidate per frame; only when one is found does it set targetAgent and
	/// switch to ApproachTarget.
	/// </summary>
	IEnumerator ScanTargets () {
		
		int closestTarget = 0;
		// Squared distances are compared against this start value, so enemies more than about
		// 316.2 units away are never chosen, and an unchanged value means none was found.
		float closestTargetDistance = 99999;
		
		GameObject[] getAgents = GameObject.FindGameObjectsWithTag("NavAgent");
		NavigationAgentController[] controllers = new NavigationAgentController[getAgents.Length];
		
		for (int a=0; a<getAgents.Length; a++) {
			if (getAgents[a]) {
				float checkDist = (getAgents[a].transform.position - transform.position).sqrMagnitude;
				controllers[a] = getAgents[a].GetComponent<NavigationAgentController>();
					
				if (getAgents[a] && controllers[a] && getAgents[a]!=gameObject && checkDist < closestTargetDistance && controllers[a].team != team) {
					closestTarget = a;
					closestTargetDistance = checkDist;
				}
			}
			
			yield return null;
		}
			
		if (closestTargetDistance!=99999) {
			targetAgent = controllers[closestTarget];
			state = State.ApproachTarget;
		}
	}
	
	void LateUpdate () {
		if (gunTrackJoint && targetAgent) {
			// A slerp factor of 7 × deltaTime covers about 12% of the remaining angle per frame at
			// 60 fps; with no target the gun drifts back to the body's facing.
			Quaternion targetLook = Quaternion.LookRotation(targetAgent.transform.position-transform.position);
			gunRotation = Quaternion.Slerp(gunRotation, targetLook, 7.0f*Time.deltaTime);
		}
		else if (!targetAgent) {
			gunRotation = Quaternion.Slerp(gunRotation, transform.rotation, 7.0f*Time.deltaTime);
		}
		
		if (gunTrackJoint) {
			// Only the yaw is written, and in LateUpdate it lands after the animation pose for the
			// frame.
			gunTrackJoint.eulerAngles = new Vector3(gunTrackJoint.eulerAngles.x, gunRotation.eulerAngles.y, gunTrackJoint.eulerAngles.z);
		}
	}
	
	private enum AnimationStates {
		idle,
		inMotion,
		idleFiring,
		inMotionFiring,
		notSet
	}
	private AnimationStates currentAnimationState;

	void ManageAnimation () {
		// The tracked state makes each crossfade and walk-sound fade happen once per change, not
		// every frame.
		if (nav.velocity.magnitude == 0.0f && firingActive == false) {
			if (currentAnimationState != AnimationStates.idle) {
				currentAnimationState = AnimationStates.idle;
				animator.CrossFade(takeIdle, animatorTransitionSpeed);
				if (audioWalk) audioWalk.StartCoroutine("FadeOff", 0.3f);
			}
		}
		else if (nav.velocity.magnitude == 0.0f && firingActive == true) {
			if (currentAnimationState != AnimationStates.idleFiring) {
				currentAnimationState = AnimationStates.idleFiring;
				animator.CrossFade(takeIdleFire, animatorTransitionSpeed);
				if (audioWalk) audioWalk.StartCoroutine("FadeOff", 0.3f);
			}
		}

		if (nav.velocity.magnitude > 0 && firingActive == false) {
			if (currentAnimationState != AnimationStates.inMotion) {
				currentAnimationState = AnimationStates.inMotion;
				animator.CrossFade(takeWalk, animatorTransitionSpeed);
				if (audioWalk) audioWalk.StartCoroutine("FadeIn", 0.3f);
			}
		}
		else if (nav.velocity.magnitude > 0 && firingActive == true) {
			if (currentAnimationState != AnimationStates.inMotionFiring) {
				currentAnimationState = AnimationStates.inMotionFiring;
				animator.CrossFade(takeWalkFire, animatorTransitionSpeed);
				if (audioWalk) audioWalk.StartCoroutine("FadeIn", 0.3f);
			}
		}

	}
	
	void Update () {
		if (agentActive) {
			
			// Firing starts only when the line cast, raised one unit above both positions, first
			// hits the target itself; any other collider in between blocks it.
			if (targetAgent && state == State.ApproachTarget && !firingActive){
				RaycastHit hit;
				if (Physics.Linecast(transform.position+new Vector3(0,1.0f,0), targetAgent.transform.position+new Vector3(0,1.0f,0), out hit)) {
					if (hit.collider.gameObject==targetAgent.gameObject) {
						firingActive = true;
						foreach (AudioController source in audioFire) {
							source.Play();
						}
						
						if (stateAdditiveFiring.Length > 1) {
							stateAdditiveFiring[Random.Range(0, stateAdditiveFiring.Length)].StartCoroutine(stateAdditiveFiringMethod);
						}
						else if (stateAdditiveFiring.Length > 0) {
							stateAdditiveFiring[0].StartCoroutine(stateAdditiveFiringMethod);
						}
					}
				}
			}
			
			if (navGoal!=Vector3.zero) {
				nav.SetDestination(navGoal);
			}
			
			ManageAnimation();
		}
	}
	
	public enum Team {
		Humans,
		Federation,
		Kareenok
	}
	
	public enum State {
		NoTarget,
		ApproachTarget,
		FindTarget
	}
}
