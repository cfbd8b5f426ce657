using UnityEngine;
using Cinemachine;

/// <summary>
/// Keeps this object's AudioListener as the one that hears the scene. Each LateUpdate it moves the
/// listener onto the menu camera or onto the player, depending on IsGameMode.
/// </summary>
public class AudioListenerManager : MonoBehaviour
{
    [Header("Referencias")]
    [SerializeField] private Transform girlyTarget;       // Se asigna en Start o mediante SetGirlyTarget
    [SerializeField] private Transform menuCameraTarget;  // Cámara del menú (se busca automáticamente)
    
    [Header("Volumen del menú")]
    [SerializeField] private float menuVolumeBoost = 1.5f; // 50% más volumen en el menú
    private float originalMenuVolume = 1f;

    private AudioListener currentListener;
    private AudioSource menuAudioSource;

    /// <summary>
    /// True si estamos siguiendo a la niña, false si estamos siguiendo la cámara del menú.
    /// </summary>
    public bool IsGameMode { get; private set; }

    private void Start()
    {
        // 1. Buscar un target de la niña automáticamente si no se asignó en el Inspector
        if (girlyTarget == null)
        {
            // This is the fallback target: the first object tagged "Player". If there is none, it
            // stays null, and game mode then leaves the listener where it is.
            GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
            if (playerObj != null)
                girlyTarget = playerObj.transform;
        }

        // 2. Buscar cámara del menú (con Cinemachine)
        if (menuCameraTarget == null)
        {
            // Uses whichever virtual camera FindObjectOfType returns first.
            CinemachineVirtualCamera cam = FindObjectOfType<CinemachineVirtualCamera>();
            if (cam != null)
                menuCameraTarget = cam.transform;
        }

        // 3. Destruir todos los AudioListener excepto el de este gameObject
        AudioListener[] allListeners = FindObjectsOfType<AudioListener>();
        foreach (var listener in allListeners)
        {
            if (listener.gameObject != this.gameObject)
            {
                // Unity expects a single active AudioListener. Listeners on other objects are
                // removed immediately, before ours is added, so they never overlap within this
                // frame.
                DestroyImmediate(listener);
            }
        }
        
        // 4. Añadir AudioListener al objeto
        currentListener = gameObject.AddComponent<AudioListener>();
        currentListener.enabled = true;

        // 4.5. Buscar la música del menú (AudioSource en el canvas)
        AudioSource[] allSources = FindObjectsOfType<AudioSource>();
        foreach (var source in allSources)
        {
            // Verificar si el AudioSource está en un objeto con Canvas
            if (source.gameObject.GetComponentInParent<Canvas>() != null)
            {
                // The first AudioSource under any Canvas is taken as the menu music. Its volume is
                // saved before the boost, e.g. 0.6 stored, then 0.6 × 1.5 = 0.9 applied.
                menuAudioSource = source;
                originalMenuVolume = source.volume;
                // Subimos el volumen de la música del menú
                source.volume = originalMenuVolume * menuVolumeBoost;
                Debug.Log($"🎵 Música del menú encontrada. Boost x{menuVolumeBoost}");
                // Stops at the first match, so any other audio sources under a Canvas keep their
                // own volume.
                break;
            }
        }

        // 5. Empezar en modo MENÚ (sigue a la cámara)
        if (menuCameraTarget != null)
        {
            // Places the listener on the menu camera at once, so the first frame isn't heard from
            // this object's scene position.
            transform.position = menuCameraTarget.position;
            transform.rotation = menuCameraTarget.rotation;
            Debug.Log("🎧 AudioListener posicionado en la cámara del menú.");
        }
        else
        {
            Debug.LogWarning("⚠️ No se encontró cámara del menú. El AudioListener no se posicionará correctamente.");
        }

        Debug.Log("🎧 AudioListenerManager iniciado.");
    }

    /// <summary>
    /// Runs in LateUpdate, so it copies the pose after the targets have moved in Update. If the
    /// current mode's target is null, the listener stays where it was.
    /// </summary>
    private void LateUpdate()
    {
        // Modo menú: sigue la cámara del menú
        if (!IsGameMode && menuCameraTarget != null)
        {
            transform.position = menuCameraTarget.position;
            transform.rotation = menuCameraTarget.rotation;
        }
        // Modo juego: sigue a la niña
        else if (IsGameMode && girlyTarget != null)
        {
            transform.position = girlyTarget.position;
            transform.rotation = girlyTarget.rotation;
        }
    }

    // --- Métodos públicos ---

    /// <summary>
    /// Cambia el AudioListener a modo MENÚ (sigue la cámara del menú).
    /// </summary>
    public void SetMenuMode()
    {
        IsGameMode = false;
        
        // Posicionar inmediatamente en la cámara del menú al iniciar modo menú
        if (menuCameraTarget != null)
        {
            transform.position = menuCameraTarget.position;
            transform.rotation = menuCameraTarget.rotation;
        }
        
        // Restaurar el volumen de la música del menú (por si acaso)
        if (menuAudioSource != null)
        {
            // Recomputes the boost from the saved original, so calling SetMenuMode repeatedly
            // never compounds it.
            menuAudioSource.volume = originalMenuVolume * menuVolumeBoost;
            Debug.Log($"🎵 Volumen de música del menú boosteado x{menuVolumeBoost}");
        }
        
        Debug.Log("🎧 AudioListener en modo MENÚ.");
    }

    /// <summary>
    /// Cambia el AudioListener a modo JUEGO (sigue a la niña).
    /// </summary>
    public void SetGameMode()
    {
        IsGameMode = true;

        // Posicionar inmediatamente en la niña al iniciar modo juego
        if (girlyTarget != null)
        {
            transform.position = girlyTarget.position;
            transform.rotation = girlyTarget.rotation;
        }
        
        // Restaurar el volumen original de la música del menú
        if (menuAudioSource != null)
        {
            // Returns the menu source to the volume it had before Start boosted it.
            menuAudioSource.volume = originalMenuVolume;
            Debug.Log("🎵 Volumen de música del menú restaurado.");
        }
        
        Debug.Log("🎧 AudioListener en modo JUEGO (sigue a Girly).");
    }

    /// <summary>
    /// Permite asignar manualmente el target de la niña (útil si se spawnea en runtime).
    /// </summary>
    public void SetGirlyTarget(Transform newTarget)
    {
        // Snaps the listener only in game mode. In menu mode, the new target takes effect once
        // SetGameMode is called.
        girlyTarget = newTarget;
        if (IsGameMode && girlyTarget != null)
        {
            transform.position = girlyTarget.position;
            transform.rotation = girlyTarget.rotation;
        }
    }
}
