/*
 * Spins a two-sided crane about the Y axis and swaps each side through a sequence of damage models
 * as that side's health drops below successive thresholds. LevelCrystalCraneCollide calls Damage
 * and pushes rotationVelocity, and each model swap starts a named coroutine on every listed
 * target.
 */
using UnityEngine;

public class LevelCrystalCrane : MonoBehaviour
{
	public float rotationVelocity;
	public float[] modelSwitchHealthThreshold;
	public Renderer[] frontModels;
	public Renderer[] backModels;
	public MonoBehaviour[] triggerOnPartDestruction;
	public string triggerOnPartDestructionMethod = "Trigger";
	public float frontHealth = 500;
	public float backHealth = 500;

	private float currentRotation;
	private int currentModelFront;
	private int currentModelBack;
	private Renderer currentRendererFront;
	private Renderer currentRendererBack;
	
	void Awake()
	{
		// The first model on each side is the one showing at start, so both arrays need at least
		// one entry.
		currentRendererFront = frontModels[0];
		currentRendererBack = backModels[0];
	}

	void FixedUpdate()
	{
		transform.eulerAngles = new Vector3( 0, currentRotation, 0 );
		// In FixedUpdate, Time.deltaTime is the fixed step, so the angle advances by degrees per
		// second times that step; the speed is then clamped to ±50.
		currentRotation += rotationVelocity * Time.deltaTime;
		
		if (rotationVelocity > 50.0f){rotationVelocity = 50;}
		else if (rotationVelocity < -50.0f){rotationVelocity = -50;}
	}

	void TriggerDestruction()
	{
		for (int i = 0; i < triggerOnPartDestruction.Length; i++)
		{
			triggerOnPartDestruction[i].StartCoroutine(triggerOnPartDestructionMethod);
		}
	}
	
	public void Damage(float damageAmount, bool isFront)
	{
		if (isFront)
		{
			frontHealth -= damageAmount;
			// Stages advance in order because a switch needs currentModel == i, and one big hit
			// can cross several. Example: thresholds {400, 200}, health 500 and 350 damage leave
			// 150, so the model goes 0→1 at i=0 and 1→2 at i=1, firing TriggerDestruction twice.
			for ( int i = 0; i < modelSwitchHealthThreshold.Length; i++)
			{
				if (i+1 < frontModels.Length && currentModelFront == i && frontHealth < modelSwitchHealthThreshold[i])
				{
					currentRendererFront.enabled = false;
					currentRendererFront = frontModels[i+1];
					currentRendererFront.enabled = true;
					currentModelFront++;
					TriggerDestruction();
				}
			}
		}
		else
		{
			backHealth -= damageAmount;
			for (int i = 0; i < modelSwitchHealthThreshold.Length; i++)
			{
				if (i+1 < backModels.Length && currentModelBack == i && backHealth < modelSwitchHealthThreshold[i])
				{
					currentRendererBack.enabled = false;
					currentRendererBack = backModels[i+1];
					currentRendererBack.enabled = true;
					currentModelBack++;
					TriggerDestruction();
				}
			}
		}
	}
}
