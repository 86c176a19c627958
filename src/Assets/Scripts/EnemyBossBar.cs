/*
 * Shows boss health as the X scale of healthJoint. It registers itself as Global.bossBar on
 * enable. After Trigger, each physics step it reads up to two controllers and eases the bar toward
 * current over start health.
 */
using UnityEngine;

public class EnemyBossBar : MonoBehaviour {

	public Transform healthJoint;
	public float startHealth;
	public CommonAnimate hideAnimation;
	
	public EnemyController useEnemyController;
	public EnemyController useEnemyController2;
	
	float currentHealth;
	
	bool activated;
	
	/// <summary>
	/// Only affects the bar when no controller is assigned, since FixedUpdate overwrites
	/// currentHealth from the controllers.
	/// </summary>
	public void Subtract (float amount) {
		currentHealth -= amount;	
	}
	
	public void OnEnable () {
		Global.bossBar = this;
		if(!useEnemyController) {
			currentHealth = startHealth;
			return;
		}
		
		currentHealth = useEnemyController.startHealth;
		if(useEnemyController2) {
			currentHealth += useEnemyController2.startHealth;
		}
		
	}
	
	public void Trigger () {
		activated = true;	
	}
	
	void FixedUpdate () {
		if(activated) {
			if(useEnemyController) {
				currentHealth = useEnemyController.currentHealth;
				startHealth = useEnemyController.startHealth;
			}
			if(useEnemyController2) {
				currentHealth += useEnemyController2.currentHealth;
				startHealth += useEnemyController2.startHealth;
			}
			// Example: current 30 of 60 gives a target of 0.5, approached at a rate of deltaTime
			// times 5.
			healthJoint.localScale = new Vector3(Mathf.Lerp(healthJoint.localScale.x, currentHealth / startHealth, Time.deltaTime * 5), 1, 1);
			if(healthJoint.localScale.x < 0) healthJoint.localScale = new Vector3(0, 1, 1);
		}
	}
	
	public void HideBossBar () {
		hideAnimation.StartCoroutine("Trigger");
		Global.bossBar = null;
	}
}
