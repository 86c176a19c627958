/*
 * Changes a named special on the level controller whenever Trigger is called.
 */
using UnityEngine;

public class LevelModifySpecial : MonoBehaviour
{
	public string specialName;
	public bool add;
	public bool subtract;
	public bool set;
	public int value;
	
	
	public void Trigger()
	{
		if (add)
		{
			Global.levelController.AddToValue(specialName, value);
		}
		
		if (subtract)
		{
			Global.levelController.SubtractFromValue(specialName, value);
		}
		
		// The flags are independent, so several may run in the order add, subtract, set, and set
		// then decides the final value.
		if (set)
		{
			Global.levelController.SetValue(specialName, value);
		}
	}
}
