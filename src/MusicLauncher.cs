using UnityEngine;

/// <summary>
/// Plays musicSource when a collider tagged "Player", or the direct child of one, enters this
/// trigger.
/// </summary>
public class MusicLauncher : MonoBehaviour
{
    [Header("Audio Source de la música")]
    public AudioSource musicSource;

    [Header("Opciones")]
    public bool playOnlyOnce = true; // si es true, solo sonará la primera vez
    public bool loop = false; // si es true, se reproducirá en bucle

    private bool hasPlayed = false;

    private void OnTriggerEnter(Collider other)
    {
        // Detectamos a Girly por su Tag, no por layer
        if (!(other.CompareTag("Player") || 
            (other.transform.parent != null && other.transform.parent.CompareTag("Player"))))
            return;

        // hasPlayed is set only after Play, so a missing source doesn't use up the single play.
        if (playOnlyOnce && hasPlayed) return;

        if (musicSource != null)
        {
            // Si quieres que se reproduzca en bucle
            if (loop)
            {
                // loop is only ever switched on here. A false flag keeps the source's own loop
                // setting.
                musicSource.loop = true;
                musicSource.Play();
                hasPlayed = true;
                Debug.Log("🎵 Música en bucle activada");
            }
            else
            {
                musicSource.Play();
                hasPlayed = true;
                Debug.Log("🎵 Música reproducida (una vez)");
            }
        }
    }
}
