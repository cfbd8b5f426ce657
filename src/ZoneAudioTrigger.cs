/*
 * Fades a looping zone sound in while an object tagged Player is inside this trigger, and fades it
 * out when the object leaves. The sound starts at volume zero and keeps playing the whole time, so
 * the fades only change its loudness. The volume set in the Inspector is the fade-in target.
 */
using UnityEngine;

public class ZoneAudioTrigger : MonoBehaviour
{
    [Tooltip("Arrastra aquí el Audio Source que quieres activar (ej: Forest1)")]
    [Header("Audio Source de la zona")]
    public AudioSource zoneSound;

    [Tooltip("Tiempo en segundos que tarda en subir o bajar el volumen")]
    [Header("Fundido")]
    public float fadeTime = 1.5f;

    private float originalVolume;

    private void Start()
    {
        if (zoneSound == null) return;

        // Guardar el volumen original
        originalVolume = zoneSound.volume;

        // Silenciar al empezar (pero seguir reproduciendo en segundo plano)
        zoneSound.volume = 0f;

        // Asegurar que el sonido está en bucle y reproduciéndose
        zoneSound.loop = true;
        zoneSound.Play();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && zoneSound != null)
        {
            // Stopping the running fade first keeps two fades from fighting over the volume, and
            // the new fade starts from wherever the old one stopped.
            StopAllCoroutines();
            StartCoroutine(FadeVolume(originalVolume, fadeTime));
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && zoneSound != null)
        {
            StopAllCoroutines();
            StartCoroutine(FadeVolume(0f, fadeTime));
        }
    }

    private System.Collections.IEnumerator FadeVolume(float targetVolume, float duration)
    {
        float startVolume = zoneSound.volume;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // Lerp clamps t at 1, and the assignment after the loop sets the exact target. With a
            // duration of zero or less, the loop is skipped and the volume jumps straight to the
            // target.
            zoneSound.volume = Mathf.Lerp(startVolume, targetVolume, elapsed / duration);
            yield return null;
        }

        zoneSound.volume = targetVolume;
    }
}
