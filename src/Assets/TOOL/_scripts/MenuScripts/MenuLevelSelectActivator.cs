/*
 * Starts the coroutine named useFunction on the level select controller, passing passInt.
 */
using UnityEngine;

public class MenuLevelSelectActivator : MonoBehaviour
{
    public string useFunction;
    public int passInt = 0;

    public void Trigger()
    {
        MenuLevelSelectController.Instance().StartCoroutine(useFunction, passInt);
    }
}
