/*
 * Fires paired bullets and muzzle effects from the first two spawn points every 0.3 seconds while
 * isFire holds. It swaps the car for a wreck once the shared player health reaches zero.
 */
using UnityEngine;
using System.Collections;

public class PlayerCarController : MonoBehaviour {

	public GameObject player_Bullet;
	public GameObject bulletEffect;
	public Transform[] bullets_spawnPoints;
	public bool isFire;
	public GameObject deadPlayer;

	/// <summary>
	/// The coroutine is started and stopped by name, so StopCoroutine("Firing") can cancel the
	/// running volley wait.
	/// </summary>
	public void FireBullet(bool val){
		isFire = val;
		if (val) {
			StartCoroutine ("Firing");
		} else if(!val) {
			StopCoroutine ("Firing");
		}
	}

	IEnumerator Firing(){
		Instantiate (player_Bullet,bullets_spawnPoints [0].position, bullets_spawnPoints [0].rotation);
		Instantiate (player_Bullet,bullets_spawnPoints[1].position, bullets_spawnPoints[1].rotation);
		GameObject effect = Instantiate (bulletEffect, bullets_spawnPoints [0].position, bullets_spawnPoints [0].rotation);
		Destroy (effect, 1.0f);
		GameObject effect1 = Instantiate (bulletEffect, bullets_spawnPoints [1].position, bullets_spawnPoints [1].rotation);
		Destroy (effect1, 1.0f);
		// Each pass schedules the next one, giving roughly 3.3 volleys per second until isFire
		// turns false.
		yield return new WaitForSeconds (0.3f);
		if (isFire) { StartCoroutine ("Firing");
		}
	}

	void Update(){
		// Checked every frame. Destroying the car stops later checks, so the wreck is spawned
		// once.
		if (GameManager.instance.playerHealth > 0) {
			return;
		} else if (GameManager.instance.playerHealth <= 0) {
			Instantiate (deadPlayer, transform.position, transform.rotation);
			Destroy (gameObject);
		}
	}
}
