/*
 * Credits panel that slides in and out and tracks the saved credit total. ingameDisplay chooses
 * whether it registers as the menu or the in-game display. SyncCredits and SyncWithoutAnim copy
 * the saved credits into targetCredits, and SyncWithoutAnim also sets the HudSetCredits count
 * directly. SetAvailableCredits and RestoreAvailableCredits preview a purchase by adding fake
 * credits and later writing the real total back. Pop and the minus display use counters so that
 * only the latest timer acts.
 */
using UnityEngine;
using System.Collections;

public class HudCreditsDisplay : MonoBehaviour {
	
	public Transform mover;
	public bool ingameDisplay;
	
	public TextMesh textDisplay;
	public int targetCredits;
	
	public HudSetCredits setCredits;
	public GameObject availableCreditsDisplay;
	
	public AudioController audioPop;
	
	public GameObject[] visibleTransforms;
	
	private int popId;
	private int negId;
	private int preAvailableCredits;
	
	public TextMesh negDisplay;
	
	void Awake() {
		if (!ingameDisplay) {
			Global.hudCreditsDisplay = this;
		} else {
			Global.hudCreditsDisplayIngame = this;
		}
	}
	
	/// <summary>
	/// Unlike SyncCredits, this also overwrites the HudSetCredits current count, not only the
	/// target.
	/// </summary>
	public void SyncWithoutAnim() {
		setCredits.currentCreditCount = GameUserState.Instance().SavedCredits;
		SyncCredits();
	}
	
	public void SyncCredits() {
		targetCredits = GameUserState.Instance().SavedCredits;	
	}
	
	void Start() {
		Hide();
		HideVisibility();
		targetCredits = GameUserState.Instance().SavedCredits;
	}
	
	public void PopAudio() {
		audioPop.Play();
	}
	
	public void RevealVisibility() {
		foreach (GameObject g in visibleTransforms) {
			g.gameObject.SetActive(true);
		}
	}
	
	public void HideVisibility() {
		foreach (GameObject g in visibleTransforms) {
			g.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each call takes a new id, and only the most recent one hides the panel. A pop at 0 s
	/// followed by one at 1 s hides at 3.5 s, not 2.5 s.
	/// </summary>
	public IEnumerator Pop() {
		popId++;
		int myId = popId;
		Reveal();
		yield return new WaitForSeconds(2.5f);
		if (popId == myId)
			Hide();
	}
	
	/// <summary>
	/// t rises by 3×deltaTime, so the slide takes about a third of a second. The position is then
	/// snapped exactly to end.
	/// </summary>
	private IEnumerator LerpTo(float start, float end) {
		float t = 0f;
		while (t < 1f) {
			if (mover) {
				mover.transform.localPosition = new Vector3(Mathf.Lerp(start, end, t), 0f, 0f);
			}
			t += Time.deltaTime * 3f;
			yield return null;
		}
		if (mover) {
			mover.transform.localPosition = new Vector3(end, 0f, 0f);
		}
	}
	
	public void Reveal() {
		StartCoroutine(LerpTo(-5f, 0f));
	}
	
	public void Hide() {
		StartCoroutine(LerpTo(0f, -5f));
	}
	
	private IEnumerator HideDelay() {
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(LerpTo(0f, -5f));
	}
	
	public void SetAvailableCredits(int increase) {
		// Saves the real total before adding the fake credits. RestoreAvailableCredits writes it
		// back unless it is called with displayOnly.
		preAvailableCredits = GameUserState.Instance().SavedCredits;
		GameUserState.Instance().AddFakeCredits(increase);
		availableCreditsDisplay.SetActive(true);
		SyncCredits();
	}
	
	public void RestoreAvailableCredits(bool displayOnly) {
		if (!displayOnly) {
			GameUserState.Instance().SetSavedCredits(preAvailableCredits);
		}
		availableCreditsDisplay.SetActive(false);
		SyncCredits();
	}
	
	public void ShowMinusCredits(int amount) {
		negDisplay.text = "-" + amount.ToString();
		StartCoroutine(DelayHideNegDisplay());
	}
	
	private IEnumerator DelayHideNegDisplay() {
		// Uses the same latest-call-wins counter as Pop, so a newer minus amount is not cleared by
		// an older timer.
		negId++;
		int myId = negId;
		yield return new WaitForSeconds(2f);
		if (negId == myId)
			negDisplay.text = string.Empty;
	}
}
