/*
 * Varies a Light's intensity every frame between two limits using Perlin noise.
 */
using UnityEngine;

public class FireLightScript : MonoBehaviour
{
    public Light fireLight;   
    [Header("Light")]
    public float minIntensity = 2f;  
    public float maxIntensity = 3f;

    float random;

    private void Update()
    {
        random = UnityEngine.Random.Range(0f, 150f);

        // Lerp clamps the noise value, which is roughly 0 to 1, so intensity stays between
        // minIntensity and maxIntensity.
        float noise = Mathf.PerlinNoise(random, Time.time);

        fireLight.intensity = Mathf.Lerp(minIntensity,
                                         maxIntensity,
                                         noise);
    }
}
