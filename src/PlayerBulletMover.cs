/*
 * Moves a player bullet the same way as the missile. Every enemy type takes the damage field
 * instead of a fixed amount. A hit on the player deals enemyDamage times ten. Particle hits route
 * Enemy tags to ZombieAI. No impact effect is spawned, and the bullet is destroyed on any contact.
 */
using UnityEngine;

public class PlayerBulletMover : MonoBehaviour {

	public int Lifetime;
	public float Speed = 80.0f;
	public float damage = 10.0f;
	/// <summary>
	/// Scaled by 10 when hitting the player, so the default 0.5 removes 5 health.
	/// </summary>
	public float enemyDamage=0.5f;


	void Start(){
		Destroy (gameObject, Lifetime);
		GetComponent<Rigidbody> ().AddForce (transform.forward * Speed,ForceMode.Impulse);
	}

	void OnCollisionEnter(Collision other){
		if (other.transform.CompareTag ("Enemy")) {
			if (other.gameObject.GetComponent<EnemyFireGroundedRobot> ()) {
				other.gameObject.GetComponent<EnemyFireGroundedRobot> ().ReduceEnemyHealth (damage);
			}
		} else if (other.transform.CompareTag ("RobotEnemy")) {
			// The robot component is looked up on the parents of the hit collider.
			other.gameObject.GetComponentInParent<EnemyFireGroundedRobot> ().ReduceEnemyHealth (damage);
		} else if (other.transform.CompareTag ("TrafficCar")) {
			// Traffic cars take damage through CarDamageNew, for particle hits too.
			other.gameObject.GetComponent<CarDamageNew>().ReduceEnemyHealth(damage);
		} else if (other.transform.CompareTag ("EnemyTank")) {
			// Shoves the tank with an impulse of 15 along the bullet's forward direction before
			// applying damage.
			other.gameObject.GetComponent<Rigidbody>().AddForce (transform.forward * 15,ForceMode.Impulse);
			other.gameObject.GetComponent<EnemyTank>().ReduceEnemyHealth(damage);
		} else if (other.transform.CompareTag ("Civilian")) {
			other.gameObject.GetComponent<CiviliansAI>().GetDamage();
		}else if (other.transform.CompareTag ("Player")) {
			GameManager.instance.ReducePlayerHealth (enemyDamage*10);
		}

		Destroy (gameObject);
    }

	/// <summary>
	/// Enemy-tagged objects here are damaged through ZombieAI rather than the robot component.
	/// Civilians and the player are ignored.
	/// </summary>
	void OnParticleCollision(GameObject other){
		if (other.transform.CompareTag ("Enemy")) {
			other.gameObject.GetComponent<ZombieAI>().ReduceEnemyHealth(damage);
		} else if (other.transform.CompareTag ("TrafficCar")) {
			other.gameObject.GetComponent<CarDamageNew>().ReduceEnemyHealth(damage);
		} else if (other.transform.CompareTag ("EnemyTank")) {
			other.gameObject.GetComponent<EnemyTank>().ReduceEnemyHealth(damage);
		} 
		// The bullet is destroyed on any particle contact, matched or not.
		Destroy (gameObject);
    }
}
