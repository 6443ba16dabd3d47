using UnityEngine;

public class ZombieCombat : MonoBehaviour
{
    public float damage;

    /// <summary>
    /// Damages the player on each trigger entry, unless the zombie in ZombieAI.instance is dead.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !ZombieAI.instance.dead)
        {
            GameManager.instance.ReducePlayerHealth(damage);
        }
    }
}
