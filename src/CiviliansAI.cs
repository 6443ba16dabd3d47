/*
 * Plays the Death trigger on first damage only, removing the object three seconds later.
 */
using UnityEngine;

public class CiviliansAI : MonoBehaviour
{
    private bool dead;

    public void GetDamage()
    {
        if (dead)
            return;
        dead = true;
        GetComponent<Animator>().SetTrigger("Death");
        Destroy(gameObject, 3f);
    }
}
