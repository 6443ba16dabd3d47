/*
 * When something enters the trigger, waits for the car that has reserved the starting lane point,
 * disables its AI and holds it braked for stopTime, then re-enables its AI and clears the
 * reference; isTriggered blocks a second start.
 */
using System.Collections;

public class TSEventTriggerSuddenBrake : TSEventTrigger
{
    public float stopTime = 10f;

    private UnityEngine.WaitForSeconds brakeWait;

    private IEnumerator CheckForPointsCarReference()
    {
        isTriggered = true;
        // Polls once per frame, so a car already held in tAI skips the wait.
        while (tAI == null)
        {
            if (this.manager.lanes[this.startingPoint.lane].points[this.startingPoint.point].carwhoReserved != null)
            {
                tAI = manager.lanes[startingPoint.lane].points[startingPoint.point].carwhoReserved;
                nav = tAI.GetComponent<TSNavigation>();
                break;
            }
            yield return (null);
        }
        DisableCarAI();
        this.tAI.GetComponent<TSSimpleCar>().OnAIUpdate(0, 1, 0, false);

        yield return (this.brakeWait);
        this.EnableCarAI();
        this.tAI = null;
    }

    public override void Awake()
    {
        base.Awake();
        // Built once so each brake reuses the same wait object.
        this.brakeWait = new UnityEngine.WaitForSeconds(this.stopTime);
    }

    public override void InitializeMe()
    {
        // This event acts on a passing car instead of spawning one at its starting point.
        base.spawnCarOnStartingPoint = false;
    }

    private void OnTriggerEnter()
    {
        if (!base.isTriggered)
        {
            base.StartCoroutine(this.CheckForPointsCarReference());
        }
    }
}
