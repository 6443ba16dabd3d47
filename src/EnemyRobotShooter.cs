/*
 * Drives one enemy robot: a timed loop walks it between the scene's spawn points on a NavMeshAgent
 * until a trigger gives it a target. After that, it chases, stops to shoot or stomps, depending on
 * distance. Start copies GameManager.spawnPoints into the waypoint list and schedules
 * WalkingWayPoints, which also ticks the EnemyFireGroundedRobot on each call. OnTriggerEnter sets
 * isTarget and playerTarget, switching the loop to AttackPlayer, while Update keeps playerTarget
 * on the active player form. Flags on the EnemyRobotMover's animator carry the visible state.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyRobotShooter : MonoBehaviour
{
    public Rigidbody rgb;
    [SerializeField]
    public WayPoints wayPoint;

    public GameObject bulletParticle;
    public Transform bulletSpawnPoint;
    public float bulletSpeed;
    public Transform targetOther;
    public Transform playerTarget;
    public bool isShoot;
    public bool isWalker;
    public NavMeshAgent agent;

    public EnemyRobotMover eRM;

    /// <summary>
    /// Index into wayPoint.wP of the current destination; starts at 0.
    /// </summary>
    private int random;
    [HideInInspector]
    public bool isTarget;
    private bool once;

    public EnemyFireGroundedRobot eFG;

    private void Start()
    {
        once = false;
        // Rebuilds the waypoint array from the children of GameManager.spawnPoints, one waypoint
        // per spawn point, replacing anything set in the Inspector.
        wayPoint.wP = new Transform[GameManager.instance.spawnPoints.childCount];
        for (int i = 0; i < wayPoint.wP.Length; i++)
        {
            wayPoint.wP[i] = GameManager.instance.spawnPoints.GetChild(i);
        }
        // once is set true right after the 4-second Invoke, so the second check also passes:
        // WalkingWayPoints runs from the repeating schedule at 1 s, 2 s, 3 s and so on, and
        // additionally at 4 s.
        if (!once)
        {
            Invoke("WalkingWayPoints", 4);
            once = true;
        }
        if (once)
        {
            InvokeRepeating("WalkingWayPoints", 1, 1);
        }
    }

    void Update()
    {
        // Re-resolves only once a target exists. Robot and Rhino use child 4 and PlayerCar uses
        // child 0, matching OnTriggerEnter, so the aim point follows the player through form
        // changes; any other name leaves the target unchanged.
        if (playerTarget)
        {
            switch (GameManager.instance.activePlayer.name)
            {
                case "Robot":
                    playerTarget = GameManager.instance.activePlayer.transform.GetChild(4);
                    break;
                case "Rhino":
                    playerTarget = GameManager.instance.activePlayer.transform.GetChild(4);
                    break;
                case "PlayerCar":
                    playerTarget = GameManager.instance.activePlayer.transform.GetChild(0);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Called from Start's schedule. Wandering needs both isWalker and at least one waypoint;
    /// otherwise the animator is left with walking and shooting off.
    /// </summary>
    public void WalkingWayPoints()
    {
        // The grounded fire component is ticked here, once per call, not every frame.
        eFG.MyUpdate();
        if (agent)
        {
            if (!isTarget)
            {
                eRM.animator.SetBool("Shoot", false);
                eRM.animator.SetBool("StartWalk", false);
                if (wayPoint.wP.Length > 0 && isWalker)
                {
                    // Wander pace is speed 2.5, against 10 when chasing in AttackPlayer.
                    agent.acceleration = 8;
                    eRM.animator.SetBool("StartWalk", true);
                    agent.speed = 2.5f;
                    if(agent.isOnNavMesh)
                        agent.SetDestination(wayPoint.wP[random].position);
                    // Inside 30 units of the current waypoint a new index is drawn. The reroll
                    // loop ends when a different index comes up; a single waypoint is kept.
                    if (Vector3.Distance(transform.position, wayPoint.wP[random].position) < 30f)
                    {
                        int lastIndex = random;
                        random = Random.Range(0, wayPoint.wP.Length);
                        while (random == lastIndex && wayPoint.wP.Length > 1)
                        {
                            random = Random.Range(0, wayPoint.wP.Length);
                        }
                        if (agent.isOnNavMesh)
                            agent.SetDestination(wayPoint.wP[random].position);
                    }
                    else
                    {
                        if (agent.isOnNavMesh)
                            agent.SetDestination(wayPoint.wP[random].position);
                    }
                }
            }
            else
            {
                if (isTarget)
                    AttackPlayer();
            }
        }
    }

    /// <summary>
    /// Distance bands to playerTarget: over 30 units it chases at speed 10; under 30 it stops and,
    /// while health is above 0, faces the target and shoots; at exactly 30 neither branch runs and
    /// the previous flags stay. Independently, under 7 units sets Stomp. Example: at 20 units the
    /// agent stops with Shoot on; at 5 units Shoot and Stomp are both on.
    /// </summary>
    public void AttackPlayer()
    {
        // While the Electricuted flag is set, only shooting is turned off; movement flags keep
        // their values.
        if (!eRM.animator.GetBool("Electricuted"))
        {
            if (playerTarget)
            {
                if (Vector3.Distance(transform.position, playerTarget.position) > 30f)
                {
                    if(agent.isOnNavMesh)
                    {
                        agent.SetDestination(playerTarget.position);
                        agent.isStopped = false;
                    }
                    eRM.animator.SetBool("StartWalk", true);
                    eRM.animator.SetBool("Shoot", false);
                    eRM.animator.SetFloat("Move", 1);
                    agent.speed = 10;
                    agent.acceleration = 8;
                }
                else if (Vector3.Distance(transform.position, playerTarget.position) < 30f)
                {
                    if (agent.isOnNavMesh)
                    {
                        agent.isStopped = true;
                        // The high acceleration makes the stopped agent brake almost at once.
                        agent.acceleration = 100;
                    }
                    if (eFG.enemyHealth > 0)
                    {
                        eRM.animator.SetBool("StartWalk", false);
                        eRM.animator.SetFloat("Move", 0);
                        eRM.animator.SetBool("Shoot", true);
                        agent.transform.LookAt(playerTarget.transform);
                    }
                }
                if (Vector3.Distance(transform.position, playerTarget.position) < 7f)
                {
                    eRM.animator.SetBool("Stomp", true);
                }
                else if (Vector3.Distance(transform.position, playerTarget.position) > 7f)
                {
                    eRM.animator.SetBool("Stomp", false);
                }
                // Checked last so it overrides the Shoot flag set above when the game is over.
                if (GameManager.instance.gameOver)
                {
                    eRM.animator.SetBool("Shoot", false);
                }
            }
        }
        else
            eRM.animator.SetBool("Shoot", false);
    }

    /// <summary>
    /// The player's first entry locks it in as the target and disables the SphereCollider, so later
    /// entries no longer arrive here. Any other collider counts only when targetOther is assigned.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            isTarget = true;
            if (other.name == "PlayerCar")
            {
                playerTarget = other.transform.GetChild(0);
            }
            else
            {
                playerTarget = other.transform.GetChild(4);
            }
            isWalker = true;
            GetComponent<SphereCollider>().enabled = false;
        }
        else if (targetOther)
        {
            playerTarget = targetOther;
            isTarget = true;
        }
    }

    /// <summary>
    /// Spawns a bullet with identity rotation and gives its Rigidbody a velocity of bulletSpeed
    /// along the spawn point's forward axis; the prefab needs a Rigidbody.
    /// </summary>
    public void EnemyShoot()
    {
        GameObject go = Instantiate(bulletParticle, bulletSpawnPoint.position, Quaternion.identity);
        go.GetComponent<Rigidbody>().velocity = bulletSpawnPoint.forward * bulletSpeed;
    }

   /// <summary>
   /// Disables the NavMeshAgent and makes the Rigidbody non-kinematic so physics moves the body,
   /// applies impulses of 5 backward and 5 upward, then deals 500 damage through
   /// EnemyFireGroundedRobot.
   /// </summary>
   public void DisableThings()
    {
        agent.enabled = false;
        rgb.isKinematic = false;
        rgb.AddForce(-transform.forward * 5, ForceMode.Impulse); 
        rgb.AddForce(transform.up * 5, ForceMode.Impulse);
        eFG.ReduceEnemyHealth(500);
    }

    /// <summary>
    /// Serializable wrapper so the waypoint array appears in the Inspector; Start overwrites its
    /// contents.
    /// </summary>
    [System.Serializable]
    public class WayPoints
    {
        public Transform[] wP;
    }
}
