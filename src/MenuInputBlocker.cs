/*
 * Keeps the camera-switcher object and the player movement component off whenever MenuManager
 * reports that gameplay isn't active, and turns them back on when it is. Start fills any
 * unassigned reference by searching the scene. Update then polls IsGameActive every frame and acts
 * only when it disagrees with wasBlocked, so blocking and unblocking happen once per change.
 * ForceBlock and ForceUnblock set the state directly, but the next Update reverts it if it
 * disagrees with MenuManager.
 */
using UnityEngine;

public class MenuInputBlocker : MonoBehaviour
{
    [Header("Referencias")]
    [SerializeField] private GameObject cameraSwitcherObject;
    [SerializeField] private MonoBehaviour playerMovementScript;
    
    [Header("Referencia al MenuManager")]
    [SerializeField] private MenuManager menuManager;
    
    /// <summary>
    /// wasBlocked records whether BlockControls was last applied by Update or the Force methods.
    /// Start blocks without setting it, so the first Update on the menu blocks again and then
    /// records true.
    /// </summary>
    private bool wasBlocked = false;

    void Start()
    {
        // Buscar automáticamente si no están asignados
        if (cameraSwitcherObject == null)
        {
            CameraSwitcher switcher = FindObjectOfType<CameraSwitcher>();
            if (switcher != null)
            {
                cameraSwitcherObject = switcher.gameObject;
            }
        }
        
        if (playerMovementScript == null)
        {
            // Intenta encontrar PlayerMovement_v1
            PlayerMovement_v1 playerMovement = FindObjectOfType<PlayerMovement_v1>();
            if (playerMovement != null)
            {
                playerMovementScript = playerMovement;
            }
        }
        
        // Buscar MenuManager si no está asignado
        if (menuManager == null)
        {
            menuManager = FindObjectOfType<MenuManager>();
        }
        
        // Bloquear controles al inicio si estamos en el menú
        if (menuManager != null && !menuManager.IsGameActive())
        {
            BlockControls();
        }
    }

    void Update()
    {
        // Without a MenuManager, Update never changes anything, and only the Force methods act.
        if (menuManager == null)
            return;
        
        bool shouldBeActive = menuManager.IsGameActive();
        
        // Si el juego está activo y estaban bloqueados, desbloquear
        if (shouldBeActive && wasBlocked)
        {
            UnblockControls();
            wasBlocked = false;
        }
        // Si estamos en el menú y no están bloqueados, bloquear
        else if (!shouldBeActive && !wasBlocked)
        {
            BlockControls();
            wasBlocked = true;
        }
    }

    void BlockControls()
    {
        Debug.Log("🔒 Bloqueando controles en el menú...");
        
        if (cameraSwitcherObject != null)
        {
            // Deactivating the whole GameObject stops CameraSwitcher's Update, so the aim key
            // can't change camera priorities while the menu is up.
            cameraSwitcherObject.SetActive(false);
            Debug.Log("   - CameraSwitcher desactivado");
        }
        
        if (playerMovementScript != null)
        {
            playerMovementScript.enabled = false;
            Debug.Log("   - PlayerMovement desactivado");
        }
    }

    void UnblockControls()
    {
        Debug.Log("🔓 Desbloqueando controles en el juego...");
        
        if (cameraSwitcherObject != null)
        {
            cameraSwitcherObject.SetActive(true);
            Debug.Log("   - CameraSwitcher reactivado");
        }
        
        if (playerMovementScript != null)
        {
            playerMovementScript.enabled = true;
            Debug.Log("   - PlayerMovement reactivado");
        }
    }
    
    // Método público para forzar el bloqueo
    public void ForceBlock()
    {
        BlockControls();
        wasBlocked = true;
    }
    
    // Método público para forzar el desbloqueo
    public void ForceUnblock()
    {
        UnblockControls();
        wasBlocked = false;
    }
}
