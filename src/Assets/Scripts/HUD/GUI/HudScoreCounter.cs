/*
 * Renders an integer score as a row of digit meshes, one Transform per decimal place, and shows or
 * hides them as the player becomes active or the "gameStart" level loads. OnEnable, UpdateScore
 * and SubtractScore run the same digit split on different sources: Global.levelScore, the level
 * controller's score, or a value from the caller. Each UpdateScore call and each reveal also
 * starts Punch, which scales the shared scaler along punchCurve.
 */
using UnityEngine;
using System.Collections;

public class HudScoreCounter : MonoBehaviour {

	public Transform[] digits;
	public Mesh[] digitMeshes;
	public AnimationCurve punchCurve;
	public float curveLength;
	/// <summary>
	/// Seconds into the current punch; zero means no punch is running, which Punch uses as its
	/// guard.
	/// </summary>
	float evalTime;
	public Transform scaler;
	Vector3[] digitScale;
	MeshFilter[] digitMeshComps;
	/// <summary>
	/// Whether the digit renderers are shown, so Update only toggles them when that state changes.
	/// </summary>
	bool scoreOnScreen;

	public bool debugMode;
	
	void Awake () {
		// Caches each digit's MeshFilter so later mesh swaps need no lookup; digits and
		// digitMeshComps share indexes.
		Global.hudScoreCounter=this;
		digitScale = new Vector3[digits.Length];
		for(int i = 0; i < digitScale.Length; i++) digitScale[i] = digits[i].localScale;
		digitMeshComps = new MeshFilter[digits.Length];
		for(int i = 0; i < digits.Length; i++) digitMeshComps[i] = digits[i].GetComponent<MeshFilter>();
	}

	public void OnEnable() {
		int curRemainder=Global.levelScore;
		int scoreCount=0;
		int rScale = 10;

		// digits[0] is the ones place. Each pass takes score % 10^(i+1), subtracts the lower
		// places already counted, and divides the rest down to one digit: 347 gives 7, then 40→4,
		// then 300→3, then 0 for any further digit. digitMeshes is indexed by digit value, so it
		// needs entries 0 to 9.
		for(int i = 0; i < digits.Length; i++) {
			int digitValue = ((curRemainder%rScale)-scoreCount);
			scoreCount+=digitValue;
			rScale*=10;
			while(digitValue>=10) digitValue/=10;
			digitMeshComps[i].mesh = digitMeshes[digitValue];
		}
	}

	public void ResetScore() {
		Global.levelScore = 0;
		for(int i = 0; i < digits.Length; i++) {
			int digitValue=0;
			digitMeshComps[i].mesh = digitMeshes[digitValue];
		}
	}

	IEnumerator Punch() {
		// A second start while a punch is running does nothing, because evalTime stays nonzero
		// until that punch ends.
		if(evalTime==0) {
			while(evalTime<curveLength) {
				float currentEval = punchCurve.Evaluate(evalTime);
				
				scaler.localScale = new Vector3(currentEval,currentEval,currentEval);
				evalTime+=Time.deltaTime;
				yield return null;
			}
			
			// Clearing evalTime re-arms Punch, and the scale snaps to 1 in case the curve's last
			// sample was not 1.
			evalTime=0;
			scaler.localScale = new Vector3(1f,1f,1f);
		}
	}

	void OnLevelWasLoaded () {
		if(Application.loadedLevelName=="gameStart") {
			Global.playerIsAlive=false;
			foreach(Transform digit in digits) digit.renderer.enabled=false;
			scoreOnScreen=false;
		}
	}

	void Update () {
		// Shows the digits with a punch once the player is active outside "gameStart"; the else
		// branch hides them when the player goes inactive or "gameStart" is loaded.
		if(!scoreOnScreen && Global.playerActive && Application.loadedLevelName!="gameStart") {
			foreach(Transform digit in digits) digit.renderer.enabled=true;
			scoreOnScreen=true;
			StartCoroutine("Punch");
			} else if(scoreOnScreen && !Global.playerActive || Application.loadedLevelName=="gameStart" && scoreOnScreen) {
			foreach(Transform digit in digits) digit.renderer.enabled=false;
			scoreOnScreen=false;
		}
	}

	IEnumerator DebugMode() {
		while(true) {
			// In debug mode the display refreshes twice a second for as long as the object lives.
			yield return new WaitForSeconds(0.5f);
			UpdateScore();
		}
	}

	void Start () {
		if(debugMode) StartCoroutine(DebugMode());
		UpdateScore();
	}

	public void UpdateScore() {
		StartCoroutine("Punch");
		if(Global.levelController) {
			int curRemainder=Global.levelController.levelScore;
			int scoreCount=0;
			int rScale = 10;

			for(int i = 0; i < digits.Length; i++) {
				int digitValue = ((curRemainder%rScale)-scoreCount);
				scoreCount+=digitValue;
				rScale*=10;
				while(digitValue>=10) digitValue/=10;
				digitMeshComps[i].mesh = digitMeshes[digitValue];
			}
		}
	}

	/// <summary>
	/// The tally calls this with the score still left to count, so the counter runs down while the
	/// tally runs up.
	/// </summary>
	public void SubtractScore(int score) {
		int curRemainder=score;
		int scoreCount=0;
		int rScale = 10;
		for(int i = 0; i < digits.Length; i++) {
			int digitValue = ((curRemainder%rScale)-scoreCount);
			scoreCount+=digitValue;
			rScale*=10;
			while(digitValue>=10) digitValue/=10;
			digitMeshComps[i].mesh = digitMeshes[digitValue];
		}
	}
}
