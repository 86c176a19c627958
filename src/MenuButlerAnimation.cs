/*
 * Runs an endless chain of butler animations, each a coroutine that plays one named clip, polls
 * until it stops, then starts the next state. Some states have a fixed successor. Others pick a
 * random name from their matching Post array and start it by string, so each entry must name a
 * coroutine in this class. Start begins the chain at Comp, and only one state runs at a time
 * because each starts its successor only after finishing.
 */
using UnityEngine;
using System.Collections;

public class MenuButlerAnimation : MonoBehaviour
{
    public Animation animationMesh;

    public string[] compPost;
    public string[] oilSlipPost;
    public string[] skipPost;
    public string[] compToShipPost;
    public string[] skipToShipPost;
    public string[] oilToShipPost;
    public string[] lookAtShipPost;
    public string[] lookUnderShipPost;
    public string[] useToolPost;

    private IEnumerator Comp()
    {
        animationMesh.Play("comp_type");
        // Polls isPlaying once a frame until the clip ends.
        while (animationMesh.isPlaying)
            yield return null;
        // Random.Range with integers excludes the upper bound, so a three-entry array gives index
        // 0 to 2. An empty array yields index 0, which does not exist, so each Post array needs at
        // least one entry.
        StartCoroutine(compPost[Random.Range(0, compPost.Length)]);
    }
    private IEnumerator CompToSkip()
    {
        animationMesh.Play("comp_to_skip");
        while (animationMesh.isPlaying)
            yield return null;
        // Fixed successor with no random choice.
        StartCoroutine(Skip());
    }
    private IEnumerator CompToOil()
    {
        animationMesh.Play("comp_to_oil");
        while (animationMesh.isPlaying)
            yield return null;
        StartCoroutine(OilSlip());
    }
    private IEnumerator OilSlip()
    {
        animationMesh.Play("oilSlip");
        while (animationMesh.isPlaying)
            yield return null;
        // The next state comes from the oilSlipPost names entered in the inspector.
        StartCoroutine(oilSlipPost[Random.Range(0, oilSlipPost.Length)]);
    }
    private IEnumerator Skip()
    {
        animationMesh.Play("skip");
        while (animationMesh.isPlaying)
            yield return null;
        StartCoroutine(skipPost[Random.Range(0, skipPost.Length)]);
    }
    private IEnumerator SkipToComp()
    {
        animationMesh.Play("skip_to_comp");
        while (animationMesh.isPlaying)
            yield return null;
        StartCoroutine(Comp());
    }
    private IEnumerator CompToShip()
    {
        animationMesh.Play("comp_to_ship");
        while (animationMesh.isPlaying)
            yield return null;
        // compToShipPost entries start by name, so a name that matches no coroutine breaks the
        // chain here.
        StartCoroutine(compToShipPost[Random.Range(0, compToShipPost.Length)]);
    }
    private IEnumerator SkipToShip()
    {
        animationMesh.Play("skip_to_ship");
        while (animationMesh.isPlaying)
            yield return null;
        StartCoroutine(skipToShipPost[Random.Range(0, skipToShipPost.Length)]);
    }
    private IEnumerator OilToShip()
    {
        animationMesh.Play("oil_to_ship");
        while (animationMesh.isPlaying)
            yield return null;
        StartCoroutine(oilToShipPost[Random.Range(0, oilToShipPost.Length)]);
    }
    private IEnumerator LookAtShip()
    {
        animationMesh.Play("lookAtShip");
        while (animationMesh.isPlaying)
            yield return null;
        StartCoroutine(lookAtShipPost[Random.Range(0, lookAtShipPost.Length)]);
    }
    private IEnumerator LookUnderShip()
    {
        animationMesh.Play("lookUnderShip");
        while (animationMesh.isPlaying)
            yield return null;
        StartCoroutine(lookUnderShipPost[Random.Range(0, lookUnderShipPost.Length)]);
    }
    private IEnumerator UseTool()
    {
        animationMesh.Play("useTool");
        while (animationMesh.isPlaying)
            yield return null;
        StartCoroutine(useToolPost[Random.Range(0, useToolPost.Length)]);
    }
    private IEnumerator ShipToSkip()
    {
        animationMesh.Play("ship_to_skip");
        while (animationMesh.isPlaying)
            yield return null;
        // Ship-to-skip and ship-to-comp lead back into the looping skip and comp states.
        StartCoroutine(Skip());
    }
    private IEnumerator ShipToComp()
    {
        animationMesh.Play("ship_to_comp");
        while (animationMesh.isPlaying)
            yield return null;
        StartCoroutine(Comp());
    }
    void Start()
    {
        // Comp is the entry point for the whole chain.
        StartCoroutine(Comp());
    }
}
