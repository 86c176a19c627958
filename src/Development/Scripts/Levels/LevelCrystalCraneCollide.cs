/*
 * Passes player projectile hits on one side of the crane to LevelCrystalCrane.Damage and nudges
 * the crane's spin.
 */
using UnityEngine;

public class LevelCrystalCraneCollide : MonoBehaviour
{
	public LevelCrystalCrane craneController;
	public bool isFront;
	public float rotationVector;

	void OnTriggerEnter( Collider collider )
	{
		if (craneController && collider.tag == "ProjectilePlayer")
		{
			ProjectileController tProjectile = collider.GetComponent<ProjectileController>();
			if (tProjectile)
			{
				craneController.Damage( tProjectile.damage, isFront );
			}
			
			// The spin nudge applies to every player projectile, even one without a
			// ProjectileController; the crane clamps the result to ±50.
			craneController.rotationVelocity += rotationVector;
		}
		else if (!craneController)
		{
			
			Debug.Log("Error on " + transform.name + " with the crystal controller" );
			Debug.Log( craneController );
		}
	}
}
