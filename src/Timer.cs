/*
 * Counts down from the time given to StartTimer, mirroring the remaining seconds on a slider, and
 * calls UIManager's LoseDelay when time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Slider timeSlider;
    private float minutes, seconds;
    private string minuteText, secondsText;
    private float totalTime;
    public float timeLeft = 1000f;
    public bool stop = true;
    bool callOnce = true;
    public void StartTimer(float from)
    {
        stop = false;
        timeLeft = from;
        totalTime = from;
        timeSlider.maxValue = from;
    }

    // Update is called once per frame
    void Update()
    {
        if (stop)
            return;
        timeLeft -= Time.deltaTime;
        minutes = Mathf.Floor(timeLeft / 60);
        seconds = Mathf.Floor(timeLeft % 60);
        if (seconds > 59) seconds = 59;
        // Minutes goes negative only once timeLeft drops below zero, e.g. -0.01 / 60 floors to -1;
        // stop is set in the same frame, so LoseDelay is called once.
        if (minutes < 0)
        {
            stop = true;
            minutes = 0;
            seconds = 0;
            UIManager.instance.LoseDelay();
        }
        if (minutes < 10) minuteText = "0" + minutes;
        else minuteText = minutes.ToString();
        if (seconds < 10) secondsText = "0" + seconds;
        else secondsText = seconds.ToString();
        timeSlider.value = timeLeft;
    }
}
