using UnityEngine;

/// <summary>
/// Starts the music silently on Start and only fades volume, so playback position keeps running
/// while the boat is outside the zone.
/// </summary>
public class ZoneMusicTrigger : MonoBehaviour
{
    [Header("Audio Source de la música")]
    public AudioSource musicSource;

    [Header("Referencia al bote")]
    public GameObject boatObject;

    [Header("Fundido")]
    public float fadeInTime = 1.5f;
    public float fadeOutTime = 1.5f;

    private float originalVolume;

    void Start()
    {
        if (musicSource == null)
            return;

        // Guardar el volumen original configurado en el inspector
        originalVolume = musicSource.volume;

        // Silenciar y arrancar la música
        musicSource.volume = 0f;
        musicSource.loop = true;
        musicSource.Play();
    }

    void OnTriggerEnter(Collider other)
    {
        // Subir la música al entrar en la zona si es el bote
        if (other.transform.root.gameObject == boatObject)
        {
            // Stops any running fade first so enter and exit fades never fight over the volume;
            // the new fade starts from whatever volume was reached.
            StopAllCoroutines();
            StartCoroutine(FadeVolume(originalVolume, fadeInTime));
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Bajar la música al salir del trigger si es el bote
        if (other.transform.root.gameObject == boatObject)
        {
            StopAllCoroutines();
            StartCoroutine(FadeVolume(0f, fadeOutTime));
        }
    }

    System.Collections.IEnumerator FadeVolume(float targetVolume, float duration)
    {
        float startVolume = musicSource.volume;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            // A duration of zero or less skips the loop and jumps straight to the target volume.
            elapsed += Time.deltaTime;
            // Interpolar suavemente el volumen
            musicSource.volume = Mathf.Lerp(startVolume, targetVolume, elapsed / duration);
            yield return null;
        }

        // Asegurar el valor final exacto
        musicSource.volume = targetVolume;
    }
}
