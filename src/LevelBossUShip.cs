/*
 * Drives the boss as a coroutine loop that keeps picking a random action whose hand rules fit
 * which hands are still active. For each pick it plays the action's clip, sound, particles and
 * named script coroutines, then waits out the clip. Hurt bumps a shared counter, which makes the
 * running loop quit after its current wait. It then stops all animation and particles, plays the
 * hurt clip and starts a fresh loop. Stop clears the active flag, so any loop ends after its
 * current action, and loops started later never enter.
 */
using UnityEngine;
using System.Collections;

public class LevelBossUShip : MonoBehaviour {

    public BossAction[] bossActions;
    public AnimationClip hurtClip;
    public Animation animationMesh;
    public AudioController audioController;
    public GameObject leftHand;
    public GameObject rightHand;

    //play the animation
    //wait animation length then play the next action

    private int hurtId;
    private int lastAction = 999;
    private bool BossActive = true;

    public void Stop()
    {
        BossActive = false;
    }

    public IEnumerator Trigger()
    {
        // Keeps the counter value seen at start, so the loop can tell after each wait whether Hurt
        // has run since.
        int myHurtId = hurtId;

        while (BossActive)
        {
            int rndAction;
            BossAction ba;
            // Keeps drawing random actions until one qualifies, waiting one frame after each
            // rejected draw. The loop does not end while no action qualifies.
            while (true)
            {
                //get a random action
                rndAction = Random.Range(0, bossActions.Length);
                ba = bossActions[rndAction];
                // Since && binds tighter than ||, each flag is its own case. An action marked
                // leftHandTriggerOnly qualifies while the left hand is active, and
                // doNotUseIfHandsDestroyed needs both hands active. useOnlyIfLeftHandDestroyed
                // needs the left hand inactive with the right active, and the right-hand variant
                // mirrors it.
                if (ba.leftHandTriggerOnly && leftHand.activeSelf || ba.rightHandTriggerOnly && rightHand.activeSelf || ba.doNotUseIfHandsDestroyed && (leftHand.activeSelf && rightHand.activeSelf) || ba.useOnlyIfLeftHandDestroyed && !leftHand.activeSelf && rightHand.activeSelf  || ba.useOnlyIfRightHandDestroyed && leftHand.activeSelf && !rightHand.activeSelf)
                {
                    lastAction = rndAction;
                    break;
                }
                else if (!ba.leftHandTriggerOnly && !ba.rightHandTriggerOnly && !ba.doNotUseIfHandsDestroyed && !ba.useOnlyIfLeftHandDestroyed && !ba.useOnlyIfRightHandDestroyed)
                {
                    lastAction = rndAction;
                    break;
                }
                yield return null;
            }
            //play the animation
            if (ba.animationClip)
            {
                animationMesh.Stop();
            }
            animationMesh.clip = ba.animationClip;
            animationMesh.Play();
            //play the clip if available
            if (ba.clipToPlay)
            {
                audioController.PlayClip(ba.clipToPlay);
            }
            //play all particles
            for (int i = 0; i < ba.particlesToPlay.Length; i++)
            {
                ba.particlesToPlay[i].Play(true);
            }
            for (int i = 0; i < ba.triggerScripts.Length; i++)
            {
                // Each script is started by method name, which is "Trigger" unless the action
                // overrides it.
                ba.triggerScripts[i].StartCoroutine(ba.triggerScriptsMethod);
            }
            //wait for it to end
            yield return new WaitForSeconds(ba.animationClip ? ba.animationClip.length : 0f);
            //if the anim is interrupted stop the next animation from playing
            if (myHurtId != hurtId)
                yield break;
        }
	}

    /// <summary>
    /// Serializable so the action list can be filled in the inspector. Each entry pairs hand rules
    /// with the clip, sound, particles and scripts to fire.
    /// </summary>
    [System.Serializable]
    public class BossAction
    {
        public bool leftHandTriggerOnly;
        public bool rightHandTriggerOnly;
        public bool doNotUseIfHandsDestroyed;
        public bool useOnlyIfLeftHandDestroyed;
        public bool useOnlyIfRightHandDestroyed;
        public AnimationClip animationClip;
        public AudioClip clipToPlay;
        public ParticleSystem[] particlesToPlay;
        public MonoBehaviour[] triggerScripts;
        public string triggerScriptsMethod = "Trigger";
    }

    public IEnumerator Hurt()
    {
        // Bumping the counter makes the Trigger loop started before this call exit after its
        // current wait.
        hurtId++;
        //stop anims
        animationMesh.Stop();
        // Stops the particles of every action, not only the one that was playing.
        for (int i = 0; i < bossActions.Length; i++)
		{
            for (int p = 0; p < bossActions[i].particlesToPlay.Length; p++)
		    {
                bossActions[i].particlesToPlay[p].Stop();
		    }
		}
        //play hurt
        if (hurtClip)
        {
            animationMesh.clip = hurtClip;
            animationMesh.Play();
            yield return new WaitForSeconds(hurtClip.length);
        }
        // Waits one more frame before restarting the action loop, even when there is no hurt clip.
        yield return null;
        StartCoroutine(Trigger());
    }
}
