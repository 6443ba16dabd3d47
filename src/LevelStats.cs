/*
 * Per-level time limit and points to win, read by GameManager.StartLevel.
 */
using UnityEngine;

public class LevelStats : MonoBehaviour
{
    public float time;
    public int pointsToWin;
}
