/*
 * Spawns a combo effect from a pool. combo indexes both comboFx and pools, so the two must stay
 * aligned: combo 2 spawns comboFx[2] from the pool named pools[2].
 */
using UnityEngine;

public class LevelComboController : MonoBehaviour {
	//put in a singleton
	private static LevelComboController cont;
	
	//kills remaining for each combo
	public int[] enemiesRemaining;
	
	public Transform[] comboFx;
	public string[] pools;
	
	//getters
	public static LevelComboController Instance () {
		if(!cont){
			cont = FindObjectOfType(typeof (LevelComboController)) as LevelComboController;
			if(!cont)
				Debug.LogError ("No script found!");
		}
		return cont;
	}
	
	public void ComboKill(int combo, Vector3 spawnPosition) {
		//spawn effect
		PathologicalGames.PoolManager.Pools[pools[combo]].Spawn(comboFx[combo], spawnPosition, Quaternion.identity);
	}
	
}
