/*
 * Starts the coroutine named by useFunction on the MenuFirepowerController instance when
 * triggered.
 */
using UnityEngine;

public class MenuFirepowerActivator : MonoBehaviour
{

    public string useFunction;

    public void Trigger()
    {
        MenuFirepowerController.Instance().StartCoroutine(useFunction);
    }
}
