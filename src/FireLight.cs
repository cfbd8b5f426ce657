/*
 * Makes a Light flicker like fire by repeatedly picking random range and intensity targets around
 * the light's starting values and easing towards each one over a random duration. Start records
 * the original values and launches an endless coroutine, which recomputes the bounds from the
 * inspector percentages every cycle so edits take effect at runtime. OnValidate keeps those
 * inspector values within their ranges.
 */
using UnityEngine;

public class FireLight : MonoBehaviour
{
    [Header("Referencias")]
    public Light fireLight;

    [Header("Variación (0 = sin cambio, 100 = máximo)")]
    [Range(0f, 100f)] public float rangeVariation = 30f;
    [Range(0f, 100f)] public float intensityVariation = 30f;

    [Range(0f, 5f)]
    [Header("Intervalos (0 = muy rápido, 5 = muy lento)")]
    public float minChangeInterval = 0.05f;
    [Range(0f, 5f)]
    public float maxChangeInterval = 0.2f;

    private float realRangeVariation;
    private float realIntensityVariation;
    private float realMinInterval;
    private float realMaxInterval;

    private float originalRange;
    private float originalIntensity;

    private float minRange, maxRange;
    private float minIntensity, maxIntensity;

    private float currentRange;
    private float currentIntensity;

    void Start()
    {
        // Falls back to a Light on this GameObject; if none is found, no flicker runs.
        if (fireLight == null)
            fireLight = GetComponent<Light>();

        if (fireLight != null)
        {
            originalRange = fireLight.range;
            originalIntensity = fireLight.intensity;

            UpdateRealValues();

            currentRange = originalRange;
            currentIntensity = originalIntensity;

            StartCoroutine(FireFlicker());
        }
    }

    void UpdateRealValues()
    {
        // E.g. 30% gives ±0.3 range and ±0.15 intensity, so range 10 and intensity 1 give bounds
        // of 9.7–10.3 and 0.85–1.15.
        realRangeVariation = rangeVariation / 100f * 1f;   // ±1m adicional
        realIntensityVariation = intensityVariation / 100f * 0.5f; // ±0.5 adicional

        minRange = Mathf.Max(0.1f, originalRange - realRangeVariation);
        maxRange = originalRange + realRangeVariation;

        minIntensity = Mathf.Max(0f, originalIntensity - realIntensityVariation);
        maxIntensity = originalIntensity + realIntensityVariation;

        // 0 = muy rápido (0.02s), 5 = muy lento (5s)
        realMinInterval = Mathf.Max(0.02f, minChangeInterval);
        // The defaults 0.05 and 0.2 pass unchanged; a zero minimum becomes 0.02, and the maximum
        // stays at least 0.01 above the minimum.
        realMaxInterval = Mathf.Max(realMinInterval + 0.01f, maxChangeInterval);
    }

    System.Collections.IEnumerator FireFlicker()
    {
        while (true)
        {
            UpdateRealValues();

            float targetRange = Random.Range(minRange, maxRange);
            float targetIntensity = Random.Range(minIntensity, maxIntensity);

            float duration = Random.Range(realMinInterval, realMaxInterval);

            float elapsed = 0f;
            // Each segment starts from where the previous one ended, so transitions stay
            // continuous.
            float startRange = currentRange;
            float startIntensity = currentIntensity;

            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float t = elapsed / duration;

                fireLight.range = Mathf.Lerp(startRange, targetRange, t);
                fireLight.intensity = Mathf.Lerp(startIntensity, targetIntensity, t);

                yield return null;
            }

            // Snaps to the exact target, since elapsed rarely lands exactly on duration.
            fireLight.range = targetRange;
            fireLight.intensity = targetIntensity;

            currentRange = targetRange;
            currentIntensity = targetIntensity;
        }
    }

    void OnValidate()
    {
        rangeVariation = Mathf.Clamp(rangeVariation, 0f, 100f);
        intensityVariation = Mathf.Clamp(intensityVariation, 0f, 100f);

        minChangeInterval = Mathf.Clamp(minChangeInterval, 0f, 5f);
        // The maximum interval is clamped so it is never below the minimum.
        maxChangeInterval = Mathf.Clamp(maxChangeInterval, minChangeInterval, 5f);
    }
}
