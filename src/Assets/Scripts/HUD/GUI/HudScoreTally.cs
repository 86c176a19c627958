/*
 * After a one-second pause, counts the finished level score up on newScoreDisplay while the global
 * score counter counts the remainder down. A score above the stored best is saved to PlayerPrefs
 * first; afterwards Global.levelScore is zeroed and the new-record marker is shown.
 */
using UnityEngine;
using System.Collections;

public class HudScoreTally : MonoBehaviour {

	public TextMesh topScoreDisplay;
	public TextMesh newScoreDisplay;
	public Renderer newRecord;
	
	public IEnumerator Trigger() {
		newRecord.renderer.enabled = false;
		yield return new WaitForSeconds(1f);
		if(!string.IsNullOrEmpty(Global.currentLevel)) {
			// GetInt returns 0 when this level has no stored best.
			int topScore = PlayerPrefs.GetInt("MAP_SCORE_"+Global.currentLevel);
			topScoreDisplay.text = topScore.ToString();
			int getScore = Global.levelScore;
			int scoreCount=0;
			if(getScore>topScore) {
				PlayerPrefs.SetInt("MAP_SCORE_"+Global.currentLevel, getScore);
				PlayerPrefs.Save();
			}
			while(scoreCount<getScore) {
				// When more than 500 remain, both ifs fire for a step of 110; more than 100 remain
				// gives 10, otherwise 1, so the count lands exactly on getScore. A score of 50
				// takes 50 steps, about one second.
				if(scoreCount < (getScore-500)) scoreCount+=100;
				if(scoreCount < (getScore-100)) scoreCount+=10;
				else scoreCount+=1;
				Global.hudScoreCounter.SubtractScore(getScore-scoreCount);
				newScoreDisplay.text = scoreCount.ToString();
				yield return new WaitForSeconds(0.02f);
			}
			newScoreDisplay.text = Global.levelScore.ToString();
			Global.levelScore=0;
			if(getScore>topScore) {
				topScoreDisplay.text = newScoreDisplay.text;
				newRecord.renderer.enabled = true;
			}
		}
	}
}
