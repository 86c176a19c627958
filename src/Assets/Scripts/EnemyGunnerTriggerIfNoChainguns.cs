using UnityEngine;

public class EnemyGunnerTriggerIfNoChainguns : MonoBehaviour {
	
	public GameObject[] chainguns;
	
	public MonoBehaviour[] triggerIfHasChainguns;
	public MonoBehaviour[] triggerIfNoChainguns;
	
	public string triggerMethod = "Trigger";
	
	/// <summary>
	/// Any single active chaingun selects the first list. An empty chainguns array counts as none.
	/// </summary>
	public void Trigger () {
		
		// check to see if turrets were active
		bool triggerIfNo = true;
		
		foreach(GameObject chaingun in chainguns) {
			if(chaingun.activeSelf) {
				triggerIfNo = false;
				break;
			}
		}
		
		// If yes, had turrets, trigger the first list
		if(!triggerIfNo) {
			foreach(MonoBehaviour trigger in triggerIfHasChainguns) {
				trigger.StartCoroutine(triggerMethod);
			}
		}
		// If no, didn't have turrets, trigger the second list
		else {
			foreach(MonoBehaviour trigger in triggerIfNoChainguns) {
				trigger.StartCoroutine(triggerMethod);	
			}
		}
	}
	
}
