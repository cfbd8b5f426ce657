/*
 * Keeps one persistent screen fader that drives a CanvasGroup's alpha over time: FadeOut raises it
 * to 1 and FadeIn lowers it to 0. The first instance survives scene loads and any later copy
 * destroys itself. Start falls back to a CanvasGroup on the same object and begins fully
 * transparent.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class FadeController : MonoBehaviour
{
    public static FadeController Instance { get; private set; }

    [SerializeField] private CanvasGroup fadeGroup;
    [SerializeField] private float defaultDuration = 1.5f;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (fadeGroup == null)
        {
            fadeGroup = GetComponent<CanvasGroup>();
        }
        
        if (fadeGroup != null)
        {
            fadeGroup.alpha = 0f;
        }
    }

    public void FadeTo(float targetAlpha, float duration)
    {
        StartCoroutine(FadeCoroutine(targetAlpha, duration));
    }

    public void FadeIn(float duration = -1f)
    {
        // Any negative duration, including the default argument -1, means defaultDuration.
        if (duration < 0f) duration = defaultDuration;
        StartCoroutine(FadeCoroutine(0f, duration));
    }

    public void FadeOut(float duration = -1f)
    {
        if (duration < 0f) duration = defaultDuration;
        StartCoroutine(FadeCoroutine(1f, duration));
    }

    private IEnumerator FadeCoroutine(float targetAlpha, float duration)
    {
        if (fadeGroup == null) yield break;

        float startAlpha = fadeGroup.alpha;
        float elapsed = 0f;

        // With a duration of zero or less the loop is skipped and alpha jumps straight to the
        // target; Lerp clamps t, so last-frame overshoot stays at the target.
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / duration;
            
            fadeGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, t);
            
            yield return null;
        }

        fadeGroup.alpha = targetAlpha;
    }
}
