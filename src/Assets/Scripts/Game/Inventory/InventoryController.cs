using UnityEngine;
using System.Collections;

public class InventoryController : MonoBehaviour {
	//trigger when we collect any ingame items
	public MonoBehaviour[] triggerOnCollectionIngame;
	public string triggerOnCollectionIngameMethod = "Trigger";
	//name
	public string itemName;
	//description
	public string itemDescription;
	//cost value
	public int itemValue;
    //icon
    public Texture icon;
    //hud icon
    public Texture hudIcon;
    //some items are 'none' 
    public bool isNoneItem;

	//collect ingame
	public IEnumerator CollectIngame() {
		for(int i = 0; i < triggerOnCollectionIngame.Length; i ++) {
			triggerOnCollectionIngame[i].StartCoroutine(triggerOnCollectionIngameMethod);
		}
		yield return null;
		PathologicalGames.PoolManager.Pools["Inventory"].Despawn(transform);
	}
}
