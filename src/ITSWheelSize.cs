/*
 * Draws a yellow editor gizmo sphere sized to this object's WheelCollider radius.
 */
using UnityEngine;

public class ITSWheelSize : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, transform.GetComponent<WheelCollider>().radius);
    }
}
