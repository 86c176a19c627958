/*
 * Requests a Google Play login through GooglePlayController, passing itself, and then fires the
 * success or failure trigger lists. Success starts every success behaviour's Trigger at once. Fail
 * waits half a second and fires the failure list only if no success was recorded in the meantime.
 */
using UnityEngine;
using System.Collections;

public class MenuGooglePlayLogin : MonoBehaviour {

    public MonoBehaviour[] triggerOnSuccess;
    public MonoBehaviour[] triggerOnFailure;
    public bool loginOnStart;

    bool wasSuccessful;

    void Start()
    {
        // Login on start waits one second here and one more inside Trigger, two seconds in all.
        if (loginOnStart)
            StartCoroutine(DelayTrigger());
    }

    public IEnumerator DelayTrigger()
    {
        yield return new WaitForSeconds(1);
        StartCoroutine(Trigger());
    }

    public IEnumerator Trigger()
    {
        // Clears the flag so a result left over from an earlier attempt does not block the failure
        // list.
        wasSuccessful = false;
        yield return new WaitForSeconds(1);
        GooglePlayController.Instance().RequestLogin(this);
    }
    
    void Success()
    {   
        Debug.Log("Google Play login successful!");
        wasSuccessful = true;
        foreach (MonoBehaviour behaviour in triggerOnSuccess)
            behaviour.StartCoroutine("Trigger");
    }

    IEnumerator Fail()
    {
        yield return new WaitForSeconds(0.5f);
        Debug.Log("Google Play login failed!");
        // A success that arrives during the half-second wait cancels the failure triggers.
        if (!wasSuccessful)
            foreach (MonoBehaviour behaviour in triggerOnFailure)
                behaviour.StartCoroutine("Trigger");
    }
}
