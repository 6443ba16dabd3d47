/*
 * Moves a zombie toward GameManager's active player with a NavMeshAgent while the player is within
 * range and not touching it. A collision with the player stops the chase and triggers the attack
 * animation. Damage from ReduceEnemyHealth plays hit effects until health falls to zero or below.
 * It then reports points and its spawn index to UIManager and removes itself after 3 s.
 */
using UnityEngine;
using UnityEngine.AI;

public class ZombieAI : MonoBehaviour {

    public NavMeshAgent agent;
    public Animator anim;
    public GameObject bloodeffect;
    public bool isInRange = true;
    public Transform target;
    public float enemyHealth;
    public float maxRange;
    private Vector3 playerPos;
    public bool continousAttack;
    public int destroyPoints;
    public bool dead;
    public static ZombieAI instance;

    void Start () {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        instance = this;
	}


    void Update()
    {
        target = GameManager.instance.activePlayer.transform;
        
        playerPos = target.position - transform.position;
        // maxRange is compared against a squared distance: a maxRange of 100 means chasing within
        // 10 units.
        if (playerPos.sqrMagnitude < maxRange && isInRange && !dead)
        {
            anim.SetBool("Walk", true);
            agent.SetDestination(target.position);
        }
        else if (!continousAttack && !dead)
        {
            anim.SetBool("Walk", false);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Player"))
        {
            isInRange = false;
            anim.SetBool("Walk", false);
            if (!dead)
            anim.SetTrigger("Attack");
        }
    }
    
    private void OnCollisionExit(Collision other)
    {
        if (other.collider.CompareTag("Player"))
        {
            isInRange = true;
            anim.SetBool("Walk", true);
        }
    }

    public void ReduceEnemyHealth(float damage)
    {
        enemyHealth -= damage;
        // Example: health 100 and damage 30 give 70, so the blood effect plays at child 2 and Hit
        // fires. Values between 0 and 1 match neither branch.
        if (enemyHealth <= 5000 && enemyHealth >= 1)
        {
            GameObject blood = Instantiate(bloodeffect, transform.GetChild(2).position, transform.GetChild(2).rotation);
            Destroy(blood, 2f);
            anim.SetTrigger("Hit");
        }
        else if (enemyHealth <= 0 && !dead)
        {
            dead = true;
            UIManager.instance.AddToReward(destroyPoints, GetComponent<SpawnLocation>().GetIndex());
            anim.SetTrigger("Death");
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            // The 3 s delay lets the death animation play before removal.
            Destroy(gameObject, 3f);
        }
    }
}
