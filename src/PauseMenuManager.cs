/*
 * Opens and closes an in-game pause panel with Escape or the resume button, and sends the player
 * back to the start menu through MenuManager. Pausing shows the CanvasGroup, calls
 * ShowVolumePanel, frees the cursor, disables the movement component and zeroes the free-look
 * camera's axis speeds. Resuming undoes each step and restores the speeds from the stored values.
 * Time.timeScale is never changed here, so the world keeps running while paused. isProcessing is
 * cleared 0.1 seconds after each toggle or quit, and requests in that window are dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class PauseMenuManager : MonoBehaviour
{
    [Header("Referencias")]
    [SerializeField] private CanvasGroup pauseCanvasGroup;
    [SerializeField] private MenuManager menuManager;
    [SerializeField] private MonoBehaviour playerMovementScript;
    [SerializeField] private CinemachineFreeLook thirdPersonCamera;
    [SerializeField] private VolumeControl volumeControl;
    
    [Header("Botones")]
    [SerializeField] private Button resumeButton;
    [SerializeField] private Button quitButton;
    
    [Header("Glow Reset")]
    [SerializeField] private ButtonGlowHover resumeGlow;
    
    private bool isPaused = false;
    private bool isProcessing = false;
    
    // Guardar valores originales de la cámara
    private float originalXSpeed = 80f;
    /// <summary>
    /// Both speed fields are fixed values, not read from the camera. Start writes the same 80 and
    /// 0.2 to the camera and to these fields, so every restore puts back exactly those speeds.
    /// </summary>
    private float originalYSpeed = 0.2f;

    void Start()
    {
        // Ocultar panel al inicio
        if (pauseCanvasGroup != null)
        {
            // Hiding needs all three CanvasGroup settings, because alpha alone would leave the
            // invisible buttons clickable and blocking raycasts.
            pauseCanvasGroup.alpha = 0f;
            pauseCanvasGroup.interactable = false;
            pauseCanvasGroup.blocksRaycasts = false;
        }
        
        // Suscribir eventos a botones
        if (resumeButton != null)
            resumeButton.onClick.AddListener(TogglePause);
        
        if (quitButton != null)
            quitButton.onClick.AddListener(QuitToMenu);
        
        // ✅ FORZAR CONFIGURACIÓN DE CÁMARA DESDE EL PRINCIPIO
        if (thirdPersonCamera != null)
        {
            // Configurar sensibilidad
            thirdPersonCamera.m_XAxis.m_InputAxisName = "Mouse X";
            // These axis names, the inversion and the speeds overwrite whatever the Inspector
            // holds for them each time the scene starts.
            thirdPersonCamera.m_YAxis.m_InputAxisName = "Mouse Y";
            thirdPersonCamera.m_YAxis.m_InvertInput = true;
            
            // ✅ FORZAR VELOCIDADES EXACTAS
            thirdPersonCamera.m_XAxis.m_MaxSpeed = 80f;      // X = 80
            thirdPersonCamera.m_YAxis.m_MaxSpeed = 0.2f;     // Y = 0.2
            
            // Guardar valores originales
            originalXSpeed = 80f;
            originalYSpeed = 0.2f;
            
            Debug.Log("🎥 Cámara FORZADA a X=80, Y=0.2");
        }
        else
        {
            Debug.LogWarning("⚠️ No se encontró ThirdPersonCamera.");
        }
        
        Debug.Log("🎮 PauseMenuManager iniciado correctamente.");
    }

    void Update()
    {
        if (isProcessing)
            return;
        
        // Escape is ignored on the start menu and during the transition to gameplay, until
        // MenuManager reports gameplay active once control is given.
        if (menuManager != null && !menuManager.IsGameActive())
            return;
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePause();
        }
    }

    /// <summary>
    /// Escape and the resume button share this method, and each call flips isPaused; the resume
    /// button can be clicked only while paused, so a click always unpauses.
    /// </summary>
    public void TogglePause()
    {
        if (isProcessing)
            return;
        
        isProcessing = true;
        
        isPaused = !isPaused;
        
        if (isPaused)
        {
            // ===== PAUSAR JUEGO =====
            
            if (pauseCanvasGroup != null)
            {
                pauseCanvasGroup.alpha = 1f;
                pauseCanvasGroup.interactable = true;
                pauseCanvasGroup.blocksRaycasts = true;
            }
            
            if (volumeControl != null)
                volumeControl.ShowVolumePanel();
            
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            
            // Bloquear movimiento del jugador y cámara
            if (playerMovementScript != null)
                playerMovementScript.enabled = false;
            
            if (thirdPersonCamera != null)
            {
                // Zeroing m_MaxSpeed freezes mouse look without changing the camera's priority, so
                // it stays the active view behind the panel.
                thirdPersonCamera.m_XAxis.m_MaxSpeed = 0f;
                thirdPersonCamera.m_YAxis.m_MaxSpeed = 0f;
            }
            
            // Reset glow del botón al abrir el menú
            if (resumeGlow != null)
                resumeGlow.ResetGlow();
            
            Debug.Log("⏸️ Juego pausado.");
        }
        else
        {
            // ===== REANUDAR JUEGO =====
            
            if (pauseCanvasGroup != null)
            {
                pauseCanvasGroup.alpha = 0f;
                pauseCanvasGroup.interactable = false;
                pauseCanvasGroup.blocksRaycasts = false;
            }
            
            if (volumeControl != null)
                volumeControl.HideVolumePanel();
            
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            
            // Reactivar movimiento del jugador
            if (playerMovementScript != null)
                playerMovementScript.enabled = true;
            
            // ✅ REACTIVAR CÁMARA CON VALORES EXACTOS
            if (thirdPersonCamera != null)
            {
                thirdPersonCamera.m_XAxis.m_MaxSpeed = originalXSpeed;   // Siempre X = 80
                thirdPersonCamera.m_YAxis.m_MaxSpeed = originalYSpeed;   // Siempre Y = 0.2
                
                Debug.Log("🎥 Cámara reactivada: X=80, Y=0.2");
            }
            
            Debug.Log("▶️ Juego reanudado.");
        }
        
        // isProcessing is cleared on a timer, so a second Escape press or click within the next
        // 0.1 seconds is dropped.
        Invoke(nameof(ResetProcessing), 0.1f);
    }

    void ResetProcessing()
    {
        isProcessing = false;
    }

    public void QuitToMenu()
    {
        if (isProcessing)
            return;
        
        isProcessing = true;
        
        // Restaurar movimiento si estaba pausado
        if (isPaused)
        {
            // Quitting from the paused state undoes the pause by hand instead of calling
            // TogglePause, which would reject the call because isProcessing is already true.
            if (pauseCanvasGroup != null)
            {
                pauseCanvasGroup.alpha = 0f;
                pauseCanvasGroup.interactable = false;
                pauseCanvasGroup.blocksRaycasts = false;
            }
            
            // Movement is re-enabled here and stays on until TransitionToMenu disables it after
            // its fade-out wait; if a transition is already running, ReturnToMenu ignores the
            // call.
            if (playerMovementScript != null)
                playerMovementScript.enabled = true;
            
            // ✅ Restaurar cámara con valores EXACTOS
            if (thirdPersonCamera != null)
            {
                thirdPersonCamera.m_XAxis.m_MaxSpeed = originalXSpeed;   // Siempre X = 80
                thirdPersonCamera.m_YAxis.m_MaxSpeed = originalYSpeed;   // Siempre Y = 0.2
            }
            
            if (volumeControl != null)
                volumeControl.HideVolumePanel();
            
            isPaused = false;
        }
        
        // Volver al menú
        if (menuManager != null)
            menuManager.ReturnToMenu();
        
        Invoke(nameof(ResetProcessing), 0.1f);
    }

    /// <summary>
    /// QuitGame checks isProcessing but never sets it. It restores movement and camera speeds
    /// before Application.Quit, which has no effect in the Unity Editor, so there the panel and
    /// isPaused stay as they were.
    /// </summary>
    public void QuitGame()
    {
        if (isProcessing)
            return;
        
        // Restaurar movimiento y cámara
        if (playerMovementScript != null)
            playerMovementScript.enabled = true;
        
        if (thirdPersonCamera != null)
        {
            thirdPersonCamera.m_XAxis.m_MaxSpeed = originalXSpeed;   // X = 80
            thirdPersonCamera.m_YAxis.m_MaxSpeed = originalYSpeed;   // Y = 0.2
        }
        
        Debug.Log("👋 Saliendo...");
        Application.Quit();
    }
    
    // Método para saber si está pausado
    public bool IsPaused()
    {
        // isPaused changes only in TogglePause and is cleared by QuitToMenu; QuitGame leaves it as
        // it is.
        return isPaused;
    }
}
