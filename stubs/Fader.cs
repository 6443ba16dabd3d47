// Stand-in for the screen fader asset: moves the alpha of a full-screen Image to 1 (FadeIn) or
// 0 (FadeOut) over the given seconds; StopAllFadings stops the fade and clears the screen.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public static Fader Instance;
    public Image fadeImage;

    void Awake()
    {
        Instance = this;
    }

    public void FadeIn(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(1, seconds));
    }

    public void FadeOut(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(0, seconds));
    }

    /// <summary>
    /// Stops the fade and clears the screen.
    /// </summary>
    public void StopAllFadings()
    {
        StopAllCoroutines();
        Color c = fadeImage.color;
        c.a = 0;
        fadeImage.color = c;
    }

    IEnumerator Fade(float alpha, float seconds)
    {
        Color c = fadeImage.color;
        float from = c.a;
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            c.a = from + (alpha - from) * t / seconds;
            fadeImage.color = c;
            yield return null;
        }
        c.a = alpha;
        fadeImage.color = c;
    }
}
