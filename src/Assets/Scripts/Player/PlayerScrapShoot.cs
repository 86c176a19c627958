/*
 * Once enabled, waits a short moment and then spawns scrap prefabs from the named pool at random
 * spots on the ground plane around this object.
 */
using UnityEngine;
using System.Collections;

public class PlayerScrapShoot : MonoBehaviour
{
 
	public	Transform[] scrap;
	public	bool		dropAllScrap;
	public	string		pool = "Inventory";
	public	float		scrapScatter = 15.0f;
	public	int			scrapRepeat = 1;

	void OnEnable() { StartCoroutine("DelayStart"); }

	IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(0.02f);
		DropScrap();
	}

	public void DropScrap()
	{
		if(gameObject.activeSelf)
		{
			int scrapBreakCount;
			if(!dropAllScrap)
				scrapBreakCount = Random.Range(1, scrap.Length + 1);
			else
				scrapBreakCount = scrap.Length;

			for(int i = 0; i < scrapBreakCount; i++)
				for(int j = 0; j < scrapRepeat; j++)
					if(scrap[i] != null)
						PathologicalGames.PoolManager.Pools[pool].Spawn(scrap[i], new Vector3(transform.position.x + Random.Range(-scrapScatter, scrapScatter), 0.0f,transform.position.z + Random.Range(-scrapScatter, scrapScatter)), Quaternion.identity);
		}
	}

}
