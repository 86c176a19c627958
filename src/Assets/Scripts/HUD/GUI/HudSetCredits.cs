/*
 * Eases a TextMesh number toward a credit target each physics step. The target comes from the
 * level controller when useLevelCredits is set and one exists, otherwise from parentDisplay.
 */
using UnityEngine;

public class HudSetCredits : MonoBehaviour {

	public bool useLevelCredits=false;
	public HudCreditsDisplay parentDisplay;
	[HideInInspector]
	public int currentCreditCount=0;
	
	void FixedUpdate () {
		int target;
		if(useLevelCredits && Global.levelController) {
			target = Global.levelController.levelCredits;
		} else {
			target = parentDisplay.targetCredits;
		}
		// Steps by 100, 50 or 10 while far off and snaps once close; going up the snap zone is 50,
		// so 0 toward 75 goes 10, 20, 30, then 75. The text is rewritten only on steps that change
		// the count.
		if(currentCreditCount!=target) {
			if(currentCreditCount > target+1000) currentCreditCount-=100;
			else if(currentCreditCount > target+100) currentCreditCount-=50;
			else if(currentCreditCount > target+10) currentCreditCount-=10;
			else if(currentCreditCount > target) currentCreditCount=target;
			else if(currentCreditCount < target-1000) currentCreditCount+=100;
			else if(currentCreditCount < target-100) currentCreditCount+=50;
			else if(currentCreditCount < target-50) currentCreditCount+=10;
			else if(currentCreditCount < target) currentCreditCount=target;
			GetComponent<TextMesh>().text = currentCreditCount.ToString();
		}
	}
}
