/*
 * Watches the player zone, and the first time it comes within triggerOffset behind this object it
 * starts a coroutine that drives the scene fog end distance along a curve.
 */
using UnityEngine;
using System.Collections;

public class LevelFxSetFog : MonoBehaviour
{
    private bool triggered;
    public float triggerOffset = 300; 
    public AnimationCurve fogEndDistanceCurve;

    private Transform cachedTransform;
    void Awake()
    {
        cachedTransform = transform;
    }

    void Start()
    {
        Debug.Log("HEY IM HERE TOO: " + transform.name);
    }

    /// <summary>
    /// The editor icon shows whether this trigger has already fired.
    /// </summary>
    void OnDrawGizmos()
    {
        if (!triggered)
        {
            Gizmos.DrawIcon(transform.position, "gizmos_tex_levelTriggerEnabled.tif", false);
        }
        else
        {
            Gizmos.DrawIcon(transform.position, "gizmos_tex_levelTriggerDisabled.tif", false);
        }
    }

    void Update()
	{
        if (!triggered)
        {
            // With the player zone at Z 1000 and an offset of 300, this fires once this object's Z
            // is below 1300. The flag keeps it to a single firing.
            if (cachedTransform.position.z < Global.playerZone.position.z + triggerOffset)
            {
                triggered = true;
                StartCoroutine("SetFog");
            }
        }
	}

	public IEnumerator SetFog()
    {
        // The phase runs from 0 toward 1 over about one second of frame time, sampling the curve
        // each frame. The last value set is sampled just below 1.
        float currentPhase = 0;
        while (currentPhase < 1)
        {
            RenderSettings.fogEndDistance = fogEndDistanceCurve.Evaluate(currentPhase);
            currentPhase += Time.deltaTime;
            yield return null;
        }
    }
}
