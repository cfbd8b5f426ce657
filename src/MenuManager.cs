/*
 * Drives the switch between the start menu and gameplay. StartGame and ReturnToMenu each start one
 * coroutine that calls FadeController to fade out, then swaps the camera priorities, canvas,
 * cursor, audio listener mode and menu music, waits, and fades back in. isTransitioning stops a
 * second transition from starting while one runs. isGameActive, which other components read
 * through IsGameActive, tells them whether gameplay input should be live.
 */
using UnityEngine;
using Cinemachine;
using System.Collections;

public class MenuManager : MonoBehaviour
{
    [Header("Cámaras")]
    [SerializeField] private CinemachineVirtualCamera menuCamera;
    [SerializeField] private CinemachineFreeLook gameplayCamera;
    
    [Header("UI")]
    [SerializeField] private GameObject menuCanvas;
    
    /// <summary>
    /// With the defaults, entering gameplay takes 3 + 1 + 3 + 1 = 8 seconds before the player can
    /// move, and returning to the menu takes 3 + 1 + 3 = 7 seconds, because controlDelay is used
    /// only on the way in.
    /// </summary>
    [Header("Transición - TIEMPOS SEPARADOS")]
    [SerializeField] private float fadeOutDuration = 3f;       // ⏱️ Tiempo del fade out (antes del cambio de cámara)
    [SerializeField] private float cameraSwitchDelay = 1f;     // ⏱️ Tiempo con pantalla en negro (entre fade out y fade in)
    [SerializeField] private float fadeInDuration = 3f;        // ⏱️ Tiempo del fade in (después del cambio de cámara)
    [SerializeField] private float controlDelay = 1f;          // ⏱️ Tiempo antes de activar controles (después del fade in)
    
    [Header("Jugador")]
    [SerializeField] private MonoBehaviour playerMovementScript;
    
    [Header("Audio Listener")]
    [SerializeField] private AudioListenerManager audioListenerManager;
    
    [Header("Música del menú")]
    [SerializeField] private MenuMusicController menuMusicController;

    /// <summary>
    /// isTransitioning is set at the start of each coroutine and cleared only at its very end, so
    /// StartGame and ReturnToMenu are ignored for the whole sequence.
    /// </summary>
    private bool isTransitioning = false;
    private bool isGameActive = false;

    /// <summary>
    /// Start puts the scene into the menu state at once, with no fade: the menu camera wins on
    /// priority, the canvas shows, movement is off and the cursor is free.
    /// </summary>
    void Start()
    {
        if (menuCamera != null)
            menuCamera.Priority = 10;
        
        if (gameplayCamera != null)
            gameplayCamera.Priority = 0;
        
        if (menuCanvas != null)
            menuCanvas.SetActive(true);
        
        if (playerMovementScript != null)
            playerMovementScript.enabled = false;
        
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        
        isGameActive = false;
        
        Debug.Log("🎮 Menú de inicio cargado.");
    }

    public void StartGame()
    {
        if (isTransitioning) return;
        StartCoroutine(TransitionToGameplay());
    }

    public void QuitGame()
    {
        Debug.Log("👋 Saliendo...");
        Application.Quit();
    }

    public void ReturnToMenu()
    {
        // ReturnToMenu also needs isGameActive, so it does nothing on the menu or during the trip
        // into gameplay, which sets that flag only in its last phase.
        if (isTransitioning || !isGameActive) return;
        StartCoroutine(TransitionToMenu());
    }

    IEnumerator TransitionToGameplay()
    {
        isTransitioning = true;
        
        Debug.Log("🎬 Transición al gameplay...");
        
        // ============================================
        // FASE 1: FADE OUT (duración configurable)
        // ============================================
        Debug.Log($"⏳ FASE 1: Fade Out durante {fadeOutDuration} segundos...");
        // The coroutine waits exactly the duration it handed to FadeOut before changing anything,
        // so the swaps below start only after that time has passed.
        FadeController.Instance.FadeOut(fadeOutDuration);
        yield return new WaitForSeconds(fadeOutDuration);
        Debug.Log("✅ FASE 1: Fade OUT completado.");
        
        // ============================================
        // FASE 2: CAMBIO DE CÁMARA + ESPERA (duración configurable)
        // ============================================
        Debug.Log($"⏳ FASE 2: Cambio de cámara durante {cameraSwitchDelay} segundos...");
        
        // The cameras swap only after the fade-out wait, so the Cinemachine cut happens after the
        // fade has had its full duration.
        if (menuCamera != null)
            menuCamera.Priority = 0;
        
        if (gameplayCamera != null)
            gameplayCamera.Priority = 10;
        
        if (menuCanvas != null)
            menuCanvas.SetActive(false);
        
        // The cursor locks now, but movement stays disabled; it is enabled only in phase 4, after
        // the fade-in and controlDelay.
        if (playerMovementScript != null)
            playerMovementScript.enabled = false;
        
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        
        Debug.Log("✅ FASE 2: Cámara cambiada en negro.");
        
        // Cambiar el AudioListener al modo juego
        if (audioListenerManager != null)
        {
            audioListenerManager.SetGameMode();
            Debug.Log("✅ FASE 2.5: AudioListener en modo JUEGO.");
        }
        
        // 🎵 DETENER MÚSICA DEL MENÚ
        if (menuMusicController != null)
        {
            menuMusicController.OnGameStart();
            Debug.Log("✅ FASE 2.5: Música del menú detenida.");
        }
        
        // ⏱️ ESPERAR en negro (totalmente sólo, sin nada más)
        yield return new WaitForSeconds(cameraSwitchDelay);
        Debug.Log("✅ FASE 2: Espera completada.");
        
        // ============================================
        // FASE 3: FADE IN (duración configurable)
        // ============================================
        Debug.Log($"⏳ FASE 3: Fade In durante {fadeInDuration} segundos...");
        FadeController.Instance.FadeIn(fadeInDuration);
        yield return new WaitForSeconds(fadeInDuration);
        Debug.Log("✅ FASE 3: Fade IN completado.");
        
        // ============================================
        // FASE 4: CONTROL DEL JUGADOR (retardo configurable)
        // ============================================
        Debug.Log($"⏳ FASE 4: Espera de {controlDelay} segundos antes del control...");
        // WaitForSeconds uses scaled time, so every delay in these coroutines stretches if
        // Time.timeScale is lowered and never finishes while it is zero.
        yield return new WaitForSeconds(controlDelay);
        
        if (playerMovementScript != null)
            playerMovementScript.enabled = true;
        
        // Set only once control is given, so MenuInputBlocker and PauseMenuManager cannot turn
        // movement on during the black screen and fade in.
        isGameActive = true;
        
        Debug.Log("✅ FASE 4: Control del jugador activado.");
        Debug.Log("✅ Juego iniciado correctamente.");
        
        // isTransitioning is cleared last, after isGameActive, so a ReturnToMenu call is accepted
        // only from this point on.
        isTransitioning = false;
    }

    IEnumerator TransitionToMenu()
    {
        isTransitioning = true;
        
        Debug.Log("🎬 Transición al menú...");
        
        // ============================================
        // FASE 1: FADE OUT (duración configurable)
        // ============================================
        Debug.Log($"⏳ FASE 1: Fade Out durante {fadeOutDuration} segundos...");
        FadeController.Instance.FadeOut(fadeOutDuration);
        yield return new WaitForSeconds(fadeOutDuration);
        Debug.Log("✅ FASE 1: Fade OUT completado.");
        
        // ============================================
        // FASE 2: CAMBIO DE CÁMARA + ESPERA (duración configurable)
        // ============================================
        Debug.Log($"⏳ FASE 2: Cambio de cámara durante {cameraSwitchDelay} segundos...");
        
        if (menuCamera != null)
            menuCamera.Priority = 10;
        
        if (gameplayCamera != null)
            gameplayCamera.Priority = 0;
        
        if (menuCanvas != null)
            menuCanvas.SetActive(true);
        
        if (playerMovementScript != null)
            playerMovementScript.enabled = false;
        
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        
        // On the way back, isGameActive drops before the fade-in, so from here on MenuInputBlocker
        // blocks controls and PauseMenuManager ignores Escape.
        isGameActive = false;
        
        Debug.Log("✅ FASE 2: Cámara cambiada en negro.");
        
        // Cambiar el AudioListener al modo menú
        if (audioListenerManager != null)
        {
            audioListenerManager.SetMenuMode();
            Debug.Log("✅ FASE 2.5: AudioListener en modo MENÚ.");
        }
        
        // 🎵 REANUDAR MÚSICA DEL MENÚ
        if (menuMusicController != null)
        {
            menuMusicController.OnReturnToMenu();
            Debug.Log("✅ FASE 2.5: Música del menú reanudada.");
        }
        
        // ⏱️ ESPERAR en negro (totalmente sólo, sin nada más)
        yield return new WaitForSeconds(cameraSwitchDelay);
        Debug.Log("✅ FASE 2: Espera completada.");
        
        // ============================================
        // FASE 3: FADE IN (duración configurable)
        // ============================================
        Debug.Log($"⏳ FASE 3: Fade In durante {fadeInDuration} segundos...");
        // There is no controlDelay on this path; StartGame is accepted as soon as this fade-in
        // wait ends and isTransitioning clears.
        FadeController.Instance.FadeIn(fadeInDuration);
        yield return new WaitForSeconds(fadeInDuration);
        Debug.Log("✅ FASE 3: Fade IN completado.");
        Debug.Log("✅ Vuelta al menú correctamente.");
        
        isTransitioning = false;
    }
    
    // Método público para saber si el juego está activo
    public bool IsGameActive()
    {
        // Read every frame by MenuInputBlocker and PauseMenuManager. It turns true only at the end
        // of TransitionToGameplay, and false in Start and midway through TransitionToMenu.
        return isGameActive;
    }
}
