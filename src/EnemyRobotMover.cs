/*
 * Holds the enemy robot's Animator, which EnemyFireGroundedRobot triggers on death.
 */
using UnityEngine;

public class EnemyRobotMover : MonoBehaviour
{
    public Animator animator;
}
