using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a looping 2D menu track with a delayed fade-in and can fade it out. isPlaying becomes true
/// as soon as the fade-in coroutine starts, before anything is audible, and stays true until the
/// fade-out finishes.
/// </summary>
public class MenuMusicController : MonoBehaviour
{
    [Header("Audio Source")]
    [SerializeField] private AudioSource audioSource;

    [Header("Configuración de la música")]
    [SerializeField] private AudioClip menuMusicClip;
    [SerializeField] private float startDelay = 1f;          // Espera inicial
    [SerializeField] private float fadeInDuration = 2f;      // Transición de entrada
    [SerializeField] private float fadeOutDuration = 1.5f;   // Transición de salida
    [SerializeField] private float musicVolume = 0.8f;       // Volumen máximo

    [Header("Comportamiento")]
    [SerializeField] private bool stopOnGameStart = true;    // Parar al iniciar juego
    [SerializeField] private bool resumeOnMenuReturn = true; // Volver a sonar al salir del juego

    private bool isPlaying = false;
    private bool isFadingOut = false;
    private bool isFadingIn = false;
    private Coroutine currentCoroutine;

    #region Unity Lifecycle

    private void Start()
    {
        // Configurar AudioSource
        if (audioSource == null)
            audioSource = GetComponent<AudioSource>();

        if (audioSource == null)
        {
            Debug.LogError("❌ MenuMusicController: No se encontró AudioSource.");
            // Setup ends here. The other methods use audioSource without checking it for null.
            return;
        }

        // Configuración inicial del AudioSource
        audioSource.clip = menuMusicClip;
        audioSource.loop = true;           // ¡Importante! Música en bucle
        audioSource.volume = 0f;           // Empieza en silencio
        audioSource.playOnAwake = false;   // No hacer sonar al inicio
        audioSource.spatialBlend = 0f;     // 2D (no posicional)

        // With no clip assigned, nothing is started here.
        if (menuMusicClip != null)
        {
            StartMusic();
        }
        else
        {
            Debug.LogWarning("⚠️ MenuMusicController: No hay AudioClip asignado.");
        }
    }

    #endregion

    #region Public Methods - Control de música

    /// <summary>
    /// Inicia la reproducción de música del menú con fade in
    /// </summary>
    public void StartMusic()
    {
        // Ignored while isPlaying is true. That includes the start delay and a fade-out still in
        // progress, so StartMusic does nothing until the fade-out completes.
        if (isPlaying) return;

        // Only one fade coroutine runs at a time.
        if (currentCoroutine != null) StopCoroutine(currentCoroutine);
        currentCoroutine = StartCoroutine(FadeInMusic());
    }

    /// <summary>
    /// Detiene la música del menú con fade out
    /// </summary>
    /// <param name="fadeOut">True para fade, false para corte inmediato</param>
    public void StopMusic(bool fadeOut = true)
    {
        // Does nothing unless a fade-in has already been started.
        if (!isPlaying) return;

        if (fadeOut)
        {
            if (currentCoroutine != null) StopCoroutine(currentCoroutine);
            currentCoroutine = StartCoroutine(FadeOutAndStop());
        }
        else
        {
            // Immediate cut: stops any fade, stops playback, silences the source and clears the
            // flags in one step.
            if (currentCoroutine != null) StopCoroutine(currentCoroutine);
            audioSource.Stop();
            audioSource.volume = 0f;
            isPlaying = false;
            isFadingOut = false;
        }
    }

    /// <summary>
    /// Ajusta el volumen máximo de la música
    /// </summary>
    public void SetVolume(float volume)
    {
        musicVolume = Mathf.Clamp01(volume);
        
        // While a fade runs, the coroutine owns the volume. A running fade-in reads musicVolume
        // every frame, so the new maximum still applies at its end.
        if (isPlaying && !isFadingOut && !isFadingIn)
        {
            audioSource.volume = musicVolume;
        }
    }

    /// <summary>
    /// Se llama cuando el juego realmente comienza
    /// </summary>
    public void OnGameStart()
    {
        if (stopOnGameStart)
        {
            StopMusic(fadeOut: true);
            Debug.Log("🎵 Música del menú: fade out por inicio de juego.");
        }
    }

    /// <summary>
    /// Se llama cuando se vuelve al menú desde el juego
    /// </summary>
    public void OnReturnToMenu()
    {
        if (resumeOnMenuReturn)
        {
            StartMusic();
            Debug.Log("🎵 Música del menú: reanudada al volver al menú.");
        }
    }

    #endregion

    #region Coroutines

    /// <summary>
    /// The source stays silent and unplayed for startDelay. After that, the volume rises linearly
    /// from 0 to musicVolume; e.g. a 2 s fade to 0.8 reaches 0.4 after 1 s.
    /// </summary>
    private IEnumerator FadeInMusic()
    {
        Debug.Log("🎵 Iniciando música del menú...");
        isPlaying = true;
        isFadingOut = false;
        isFadingIn = true;
        
        // Espera inicial
        yield return new WaitForSeconds(startDelay);
        
        // Empezar reproducción
        audioSource.Play();
        
        // Fade in
        float elapsed = 0f;
        while (elapsed < fadeInDuration)
        {
            elapsed += Time.deltaTime;
            // t can pass 1 on the last frame. Lerp clamps it, and the assignment after the loop
            // sets the exact target.
            float t = elapsed / fadeInDuration;
            audioSource.volume = Mathf.Lerp(0f, musicVolume, t);
            yield return null;
        }
        
        audioSource.volume = musicVolume;
        isFadingIn = false;
        Debug.Log("🎵 Música del menú completamente activa.");
        currentCoroutine = null;
    }

    private IEnumerator FadeOutAndStop()
    {
        // Solo verificar que el AudioSource exista y esté reproduciendo
        if (audioSource == null || !audioSource.isPlaying)
        {
            isPlaying = false;
            isFadingOut = false;
            currentCoroutine = null;
            yield break;
        }
        
        Debug.Log($"🎵 Fade out de música del menú durante {fadeOutDuration} segundos...");
        isFadingOut = true;
        
        // Fades from the current level, so stopping halfway through a fade-in starts from that
        // partial volume.
        float startVolume = audioSource.volume;
        float elapsed = 0f;
        
        while (elapsed < fadeOutDuration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / fadeOutDuration;
            audioSource.volume = Mathf.Lerp(startVolume, 0f, t);
            yield return null;
        }
        
        // Detener completamente
        audioSource.Stop();
        audioSource.volume = 0f;
        isPlaying = false;
        isFadingOut = false;
        currentCoroutine = null;
        
        Debug.Log("🎵 Música del menú detenida completamente.");
    }

    #endregion

    #region Getters

    public bool IsPlaying() => isPlaying;
    public bool IsFadingOut() => isFadingOut;
    public float GetCurrentVolume() => audioSource.volume;

    #endregion

    #region Cambiar música en runtime

    /// <summary>
    /// Cambia el AudioClip de la música del menú en tiempo de ejecución
    /// </summary>
    public void SetClip(AudioClip newClip)
    {
        menuMusicClip = newClip;
        
        // While playing, the music is cut without a fade, the clip is swapped, and playback
        // restarts with the full startDelay and fade-in.
        if (isPlaying)
        {
            StopMusic(fadeOut: false);
            audioSource.clip = newClip;
            StartMusic();
        }
        else
        {
            audioSource.clip = newClip;
        }
    }

    #endregion
}
