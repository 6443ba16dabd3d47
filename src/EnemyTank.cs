/*
 * Runs a stationary enemy tank that turns toward the active player each frame and fires rockets at
 * a fixed interval while the player is in range. ReduceEnemyHealth is its damage entry point: it
 * updates the health bar and, at zero, reports points, spawns blast and wreck objects, removes the
 * minimap icon and destroys the tank. Start prepares the damaged material set that is applied on
 * destruction.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyTank : MonoBehaviour
{
    public GameObject rocket;
    public GameObject[] WeaponsPivot;

    /// <summary>
    /// Compared against the squared distance, so it is a squared range: 2500 means 50 units.
    /// </summary>
    public float maxRange;

    public float tankHealth;
    public GameObject mainCanvas;
    public Slider healthSlider;

    public Transform target;

    public GameObject blast;

    Transform pivot;
    GameObject _heli;

    private Vector3 playerPos;

    public float fireRate;
    private bool _rightRocketSide = true;
    private bool dead;
    private float nextFireTime;
    private float _curRocketReload;
    private bool isInRange;
    public int destroyPoints;

    public Material[] tankMaterials;
    public Material[] damageMat;
    public GameObject destroyedMesh;

    void Start()
    {
        // Renderer.materials returns a copy, so replacing slot 0 leaves the live renderer
        // unchanged until DestroyedMeshColor assigns the array.
        tankMaterials = transform.GetChild(0).GetComponent<MeshRenderer>().materials;
        tankMaterials[0] = damageMat[0];
    }

    void Update()
    {
        if (GameManager.instance.activePlayer == null)
            return;
        if (GameManager.instance.activePlayer.activeInHierarchy)
        {
            target = GameManager.instance.activePlayer.transform;
            transform.LookAt(target);
            playerPos = target.position - transform.position;
            if (_curRocketReload > 0)
            {
                _curRocketReload -= Time.deltaTime;
            }

            if (playerPos.sqrMagnitude < maxRange)
            {
                isInRange = true;
            }
            else
            {
                isInRange = false;
            }
            // Resetting nextFireTime to now before adding fireRate spaces shots fireRate seconds
            // apart: with fireRate 2, a shot at 10 s allows the next one after 12 s.
            if (isInRange && Time.time > nextFireTime)
            {
                nextFireTime = Time.time;
                if (!dead)
                {
                    // Only the first weapon pivot fires.
                    Instantiate(rocket, WeaponsPivot[0].transform.position, WeaponsPivot[0].transform.rotation);
                }
                nextFireTime += fireRate;
            }
        }
    }

    public void ReduceEnemyHealth(float damage)
    {
        tankHealth -= damage;
        healthSlider.value = tankHealth;
        // Points are reported once, with this tank's spawn index. GameManager.num is decremented
        // to keep its live enemy count before the object is destroyed.
        if (tankHealth <= 0 && !dead)
        {
            UIManager.instance.AddToReward(destroyPoints, GetComponent<SpawnLocation>().GetIndex());
            GameObject blastGo = Instantiate(blast, transform.position, transform.rotation);
            Destroy(blastGo, 2f);
            dead = true;
            tankHealth = 0;
            DestroyedMeshColor();
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            Instantiate(destroyedMesh, transform.position, transform.rotation);
            GameManager.instance.num--;
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Applies the damaged materials to the tank hierarchy: child 0, both children of child 1, and
    /// the first seven children of each of children 2 through 5. That layout must exist or GetChild
    /// throws.
    /// </summary>
    void DestroyedMeshColor()
    {
        transform.GetChild(0).GetComponent<MeshRenderer>().materials = tankMaterials;
        transform.GetChild(1).GetChild(0).GetComponent<MeshRenderer>().materials = tankMaterials;
        transform.GetChild(1).GetChild(1).GetComponent<MeshRenderer>().materials = tankMaterials;
        for (int i = 0; i < 7; i++)
        {
            transform.GetChild(2).GetChild(i).GetComponent<MeshRenderer>().materials = tankMaterials;
            transform.GetChild(3).GetChild(i).GetComponent<MeshRenderer>().materials = tankMaterials;
            transform.GetChild(4).GetChild(i).GetComponent<MeshRenderer>().materials = tankMaterials;
            transform.GetChild(5).GetChild(i).GetComponent<MeshRenderer>().materials = tankMaterials;
        }
    }
}
