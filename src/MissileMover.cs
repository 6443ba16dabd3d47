/*
 * Drives a projectile that gets one push at spawn and dies after Lifetime seconds. On its first
 * collision or trigger contact it damages the other object according to its tag, spawns a
 * one-second effect and destroys itself. Enemy and RobotEnemy targets take a fixed 1000. Cars and
 * tanks take the damage field. Only the collision path also shoves tanks and hurts civilians and
 * the player.
 */
using UnityEngine;

public class MissileMover : MonoBehaviour {

	public int Lifetime;
	public float Speed = 80.0f;
	public float damage = 10.0f;
	public GameObject collisionEffect;

	void Start(){
		// Lifetime is whole seconds, so a value of 5 removes an unhit missile after 5 seconds.
		Destroy (gameObject, Lifetime);
		// A single impulse changes velocity by Speed divided by mass, so 80 on a mass of 1 gives
		// 80 units per second. No further force is added.
		GetComponent<Rigidbody> ().AddForce (transform.forward * Speed,ForceMode.Impulse);
	}

	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "Enemy") {
			// Enemy-tagged objects without this component take no damage, though the missile still
			// explodes.
			if (other.gameObject.GetComponent<EnemyFireGroundedRobot> ()) {
				other.gameObject.GetComponent<EnemyFireGroundedRobot> ().ReduceEnemyHealth (1000);
			}
		} else if (other.gameObject.tag == "RobotEnemy") {
			// The hit collider may sit on a child, so the component is searched for up the parent
			// chain.
			other.gameObject.GetComponentInParent<EnemyFireGroundedRobot> ().ReduceEnemyHealth (1000);
		} else if (other.transform.CompareTag ("TrafficCar")) {
			other.gameObject.GetComponent<CarDamageNew>().ReduceEnemyHealth(damage);
		} else if (other.transform.CompareTag ("EnemyTank")) {
			// Pushes the tank with a fixed impulse of 15 along the missile's forward direction
			// before damaging it.
			other.gameObject.GetComponent<Rigidbody>().AddForce (transform.forward * 15,ForceMode.Impulse);
			other.gameObject.GetComponent<EnemyTank>().ReduceEnemyHealth(damage);
		} else if (other.transform.CompareTag ("Civilian")) {
			other.gameObject.GetComponent<CiviliansAI>().GetDamage();
		}else if (other.transform.CompareTag ("Player")) {
			GameManager.instance.ReducePlayerHealth (damage);
		}


		if (collisionEffect) {
			GameObject o = Instantiate (collisionEffect, transform.position, transform.rotation);
				Destroy (o, 1);
        }
		// Runs for every contact, whether or not any tag matched.
		Destroy (gameObject);
	}

	/// <summary>
	/// Trigger contacts follow the collision rules but skip the tank push, civilians and the
	/// player.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "Enemy") {
			if (other.gameObject.GetComponent<EnemyFireGroundedRobot> ()) {
				other.gameObject.GetComponent<EnemyFireGroundedRobot> ().ReduceEnemyHealth (1000);
			}
		} else if (other.gameObject.tag == "RobotEnemy") {
			other.GetComponentInParent<EnemyFireGroundedRobot> ().ReduceEnemyHealth (1000);
		} else if (other.transform.CompareTag ("TrafficCar")) {
			other.gameObject.GetComponent<CarDamageNew>().ReduceEnemyHealth(damage);
		} else if (other.transform.CompareTag ("EnemyTank")) {
			other.gameObject.GetComponent<EnemyTank>().ReduceEnemyHealth(damage);
		} 

		if (collisionEffect) {
			GameObject o = Instantiate (collisionEffect, transform.position, transform.rotation);
			Destroy (o, 1);
		}
		Destroy (gameObject);
	}
}
