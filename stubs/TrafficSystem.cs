// Stand-in for the traffic system asset: lanes of points that cars reserve, the car's AI parts
// that an event trigger switches off and on, and the spawner's parking spot for unused cars.
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
    public Vector3 unusedCarsPosition;
}

public class TSSimpleCar_Wheel : MonoBehaviour { }

public class TSTrafficAI : MonoBehaviour { }

public class TSNavigation : MonoBehaviour { }

public class TSSimpleCar : MonoBehaviour
{
    public float steering, brake, throttle;
    public bool reversing;

    public void OnAIUpdate(float steering, float brake, float throttle, bool reversing)
    {
        this.steering = steering;
        this.brake = brake;
        this.throttle = throttle;
        this.reversing = reversing;
    }
}

public class TSMainManager : MonoBehaviour
{
    public TSLane[] lanes;
}

[System.Serializable]
public class TSLane
{
    public TSPoint[] points;
}

[System.Serializable]
public class TSPoint
{
    public TSTrafficAI carwhoReserved;
}

[System.Serializable]
public class TSPointReference
{
    public int lane;
    public int point;
}

public class TSEventTrigger : MonoBehaviour
{
    public TSMainManager manager;
    public TSPointReference startingPoint;
    public bool spawnCarOnStartingPoint = true;
    public bool isTriggered;
    public TSTrafficAI tAI;
    public TSNavigation nav;

    public virtual void Awake()
    {
        InitializeMe();
    }

    public virtual void InitializeMe() { }

    public void DisableCarAI()
    {
        tAI.enabled = false;
        if (nav)
            nav.enabled = false;
    }

    public void EnableCarAI()
    {
        tAI.enabled = true;
        if (nav)
            nav.enabled = true;
    }
}
