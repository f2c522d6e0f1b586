using System.Collections;
using UnityEngine;

public class UiFadeController : MonoBehaviour
{
    // Seconds a fade takes
    [SerializeField]
    private float fadeDuration = 0.5f;

    // Seconds the UI stays shown before a fade out starts (each FadeOut restarts it)
    [SerializeField]
    private float fadeOutDelay = 1f;

    private Coroutine fadeRoutine;

    public void FadeIn()
    {
        FadeTo(1f);
    }

    public void FadeOut()
    {
        FadeTo(0f, fadeOutDelay);
    }

    //Makes the UI fully visible at once
    public void EstablishUiVisible()
    {
        StopFade();
        GetComponent<CanvasGroup>().alpha = 1f;
    }

    private void FadeTo(float targetAlpha, float delay = 0f)
    {
        StopFade();
        if (!gameObject.activeInHierarchy)
        {
            //no coroutines on an inactive object: apply the end state at once
            GetComponent<CanvasGroup>().alpha = targetAlpha;
            return;
        }
        fadeRoutine = StartCoroutine(Fade(GetComponent<CanvasGroup>(), targetAlpha, delay));
    }

    private void StopFade()
    {
        if (fadeRoutine != null)
        {
            StopCoroutine(fadeRoutine);
            fadeRoutine = null;
        }
    }

    private IEnumerator Fade(CanvasGroup canvasGroup, float targetAlpha, float delay)
    {
        if (delay > 0f) yield return new WaitForSeconds(delay);
        float startAlpha = canvasGroup.alpha;
        float time = 0f;
        while (time < fadeDuration)
        {
            yield return null;
            time += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, time / fadeDuration);
        }
        canvasGroup.alpha = targetAlpha;
        fadeRoutine = null;
    }
}
