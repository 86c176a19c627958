/*
 * Fires an instant ray that damages the first EnemyController it meets within 100 units ahead. It
 * then shows itself briefly by stretching its z scale to the hit distance. Awake sets z scale to
 * 0, so it stays invisible until a shot.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class ProjectileHitscanController : MonoBehaviour {

	public float damage = 0.5f;
	public float offsetSpawnBySpot = 0.05f;
	public bool randomDisplay = true;
	public float revealTime = 0.03f;

	void Awake() {
		transform.localScale = new Vector3(1,1,0);
	}

		public IEnumerator ActivateHitscan(float offset, GameObject sender) {
				if(offsetSpawnBySpot != 0) {
						// The delay scales with the offset. An offset of 3 with 0.05 waits 0.15
						// seconds.
						yield return new WaitForSeconds(offsetSpawnBySpot * offset);
				}
				RaycastHit rhit = new RaycastHit();
				float hitDistance = 100f;
				
				Debug.DrawLine(transform.position, transform.position + transform.TransformDirection(Vector3.forward * 100f), Color.red);
				if(Physics.Linecast(transform.position, transform.position + transform.TransformDirection(Vector3.forward*100f), out rhit, 2048)) { 
						hitDistance = rhit.distance;
						
						var getController = rhit.collider.GetComponent<EnemyController>();
						if(getController) {
							getController.Damage(damage, sender);
						}
				}
		
				// Random.Range(0,2) returns 0 or 1, so about half of the shots are drawn when
				// randomDisplay is on.
				if(randomDisplay == false || Random.Range(0,2) == 1) {
					// z becomes the hit distance, or stays 100 on a miss.
					transform.localScale = new Vector3(1,3,hitDistance);
					yield return new WaitForSeconds(revealTime);
					transform.localScale = new Vector3(1,3,0);
				}
		}

}
