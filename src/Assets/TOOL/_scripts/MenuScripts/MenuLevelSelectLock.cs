/*
 * Holds the padlock object that level select hides on unlocked levels.
 */
using UnityEngine;

public class MenuLevelSelectLock : MonoBehaviour
{
    public GameObject padlockObject;
}
