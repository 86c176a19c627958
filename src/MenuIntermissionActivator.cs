/*
 * Starts the coroutine named by useFunction on the MenuIntermissionController instance when
 * triggered.
 */
using UnityEngine;

public class MenuIntermissionActivator : MonoBehaviour 
{

    public string useFunction;

    public void Trigger()
    {
        MenuIntermissionController.Instance().StartCoroutine(useFunction);
    }
}
