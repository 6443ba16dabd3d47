/*
 * Tracks a car's health and, once hits drive it to zero, pays the reward, spawns a wreck prefab
 * and recycles the car by moving it to an unused-car position with health restored. Start adds a
 * box collider that turns into a trigger two seconds later, and polls for a child named Player
 * Sensor to push forward.
 */
using CnControls;
using UnityEngine;

public class CarDamageNew : MonoBehaviour
{
    public float health = 40f;

    public GameObject destroyedCar;

    public Rigidbody rgb;

    public bl_MiniMapItem mini_Map;
    public GameObject blast;
    public Material[] damageMat;

    private bool dead;

    public Material[] carMaterials;

    public Material[] tempMaterial;

    public bool useAnimation = true;

    public TSSimpleCar_Wheel[] wheelScript;

    public int destroyPoints;

    public TSTrafficSpawner g;

    Transform playerSensor;
    public bool isWS;

    public Transform wsSP;
    public bool isSimpleCar;

    Material[] materials;

    private void Start()
    {
        gameObject.AddComponent<BoxCollider>();
        g = GameManager.instance.g;
        Invoke("SetTrigger", 2f);
        InvokeRepeating("PlayerSensor", 0.5f, 1.5f);
    }

    void PlayerSensor()
    {
        if (!playerSensor)
        {
            playerSensor = transform.Find("Player Sensor");
        }
        else if (playerSensor)
        {
            playerSensor.localPosition += new Vector3(0, 0, 4.5f);
            // CancelInvoke with no argument stops every pending Invoke on this component, not just
            // this repeating poll.
            CancelInvoke();
        }
    }
    public void SetTrigger()
    {
        GetComponent<BoxCollider>().isTrigger = true;
    }
    public void ReduceEnemyHealth(float damage)
    {
        health = health - damage;

        if (health <= 0f)
        {
            // The dead flag stops later hits from paying twice; for example, 40 health taking 15,
            // 15 and 15 reaches -5 on the third hit and pays once.
            if (!dead)
            {
                rgb.isKinematic = true;
                g = FindObjectOfType<TSTrafficSpawner>();
                UIManager.instance.AddToReward(destroyPoints);
                dead = true;
                if (mini_Map)
                {
                    mini_Map.HideItem();
                }

                // Deferred through Invoke, so the wreck below spawns at the car's current spot
                // before the car moves.
                Invoke("ChangePosition", 0.0f);
                Instantiate(destroyedCar, transform.position, transform.rotation);
            }
        }
    }

    void ChangePosition()
    {
        rgb.isKinematic = false;
        if (g)
        {
            gameObject.transform.position = g.unusedCarsPosition;
        }
        else
        {
            gameObject.transform.position = GameManager.instance.unusedCar;
        }

        health = 40f;
        dead = false;
    }
}
