using UnityEngine;

/// <summary>
/// Enemy robot's health. EnemyRobotShooter ticks MyUpdate once a second, which carries out the
/// death once health reaches zero.
/// </summary>
public class EnemyFireGroundedRobot : MonoBehaviour
{
    public float enemyHealth;
    public int destroyPoints;
    private bool dead;

    public void ReduceEnemyHealth(float damage)
    {
        enemyHealth = Mathf.Clamp(enemyHealth - damage, 0, enemyHealth);
    }

    public void MyUpdate()
    {
        if (enemyHealth > 0 || dead)
            return;
        dead = true;
        GetComponent<EnemyRobotMover>().animator.SetTrigger("Death");
        UIManager.instance.AddToReward(destroyPoints, GetComponent<SpawnLocation>().GetIndex());
        GetComponent<bl_MiniMapItem>().DestroyItem(true);
        GameManager.instance.num--;
        Destroy(gameObject, 3f);
    }
}
