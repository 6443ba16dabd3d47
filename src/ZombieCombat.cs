using UnityEngine;

public class ZombieCombat : MonoBehaviour
{
    public float damage;

    /// <summary>
    /// Damages the player on each trigger entry, unless its own zombie is dead.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !GetComponentInParent<ZombieAI>().dead)
        {
            GameManager.instance.ReducePlayerHealth(damage);
        }
    }
}
