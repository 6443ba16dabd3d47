using UnityEngine;

/// <summary>
/// Marks the player forms that shoot; GameManager plays their death animation and blast.
/// </summary>
public class PlayerShootingControls : MonoBehaviour
{
}
