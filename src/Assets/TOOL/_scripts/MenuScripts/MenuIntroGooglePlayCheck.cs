/*
 * Instantiates the Google Play prompt and waits until it is destroyed. It then starts the Trigger
 * coroutine on each listed behaviour.
 */
using UnityEngine;
using System.Collections;

public class MenuIntroGooglePlayCheck : MonoBehaviour
{
    public MonoBehaviour[] triggerPostGooglePlay;
    public Transform googlePlayPrompt;
    private Transform prompt;

    public IEnumerator Trigger()
    {
        prompt = (Transform)Instantiate(googlePlayPrompt, Vector3.zero, Quaternion.identity);

        while (prompt)
        {
            yield return null;
        }

        foreach (MonoBehaviour s in triggerPostGooglePlay)
        {
            s.StartCoroutine("Trigger");
        }
    }
}
