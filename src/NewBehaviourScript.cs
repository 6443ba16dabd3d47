using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {
    public float speed;
	// Update is called once per frame
	void Update () {
        // Moves along local X at speed units per second, independent of frame rate.
        transform.Translate(Vector3.right * speed * Time.deltaTime);
    }
}
