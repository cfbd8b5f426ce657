using UnityEngine;

/// <summary>
/// Moves from the dock to the islet, and from the islet to the rocks once activated, carrying the
/// player as a child with the CharacterController off.
/// </summary>
public class BoatController : MonoBehaviour
{
    [Header("Puntos")]
    public Transform startPoint;
    public Transform destinoIslote;
    public Transform destinoRocas;

    [Header("Velocidades")]
    public float moveSpeed = 2f;
    public float rotationSpeed = 90f;

    [Header("Tiempo de espera")]
    public float waitTime = 3f;

    [Header("Referencias")]
    public Transform player;

    private enum Estado { EnMuelle, EnIslote, EnRocas }
    private Estado estadoActual;
    private bool isMoving;
    private bool isBoarding;
    private bool isPlayerOnBoat;
    private Transform currentDestination;
    private CharacterController playerController;
    private bool isletActivated;

    void Start()
    {
        if (player != null)
        {
            playerController = player.GetComponent<CharacterController>();
        }

        // Needs startPoint assigned; the boat always begins at the dock, matching estadoActual's
        // default EnMuelle.
        transform.position = startPoint.position;
    }

    void Update()
    {
        if (!isMoving) return;

        Vector3 direccion = currentDestination.position - transform.position;
        if (direccion != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(direccion);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
        }

        // Mover en su forward (girando hacia el destino)
        transform.position += transform.forward * moveSpeed * Time.deltaTime;

        // Within 0.5 units it snaps onto the target; at moveSpeed 2 one frame travels far less
        // than this, so the threshold is not overshot at normal frame rates.
        if (Vector3.Distance(transform.position, currentDestination.position) < 0.5f)
        {
            transform.position = currentDestination.position;
            isMoving = false;

            if (isPlayerOnBoat && playerController != null)
            {
                // Re-enables the CharacterController only after arrival, since while enabled it
                // would fight the parent's movement.
                playerController.enabled = true;
                player.SetParent(null);
                isPlayerOnBoat = false;
            }

            if (currentDestination == destinoIslote)
            {
                estadoActual = Estado.EnIslote;
            }
            else if (currentDestination == destinoRocas)
            {
                estadoActual = Estado.EnRocas;
            }
        }
    }

    /// <summary>
    /// Activar el bote del islote (llamado automáticamente al tocar el pedestal)
    /// </summary>
    public void ActivateIsletBoat()
    {
        isletActivated = true;
    }

    void OnTriggerEnter(Collider other)
    {
        // Verificar tag
        if (!other.CompareTag("Player")) return;

        // Si ya está en el bote no hacer nada
        if (isPlayerOnBoat) return;

        // Si está en movimiento o esperando para zarpar no hacer nada
        if (isMoving || isBoarding) return;

        // Bote en muelle hacia islote
        if (estadoActual == Estado.EnMuelle)
        {
            currentDestination = destinoIslote;
            StartCoroutine(BoardAndGo(other.transform));
        }
        // Bote en islote hacia rocas (solo si el islote está activado)
        else if (estadoActual == Estado.EnIslote && isletActivated)
        {
            currentDestination = destinoRocas;
            StartCoroutine(BoardAndGo(other.transform));
        }
    }

    /// <summary>
    /// Waits waitTime seconds first so the player can step onto the deck before being parented; if
    /// the player leaves the trigger meanwhile, they are still parented.
    /// </summary>
    System.Collections.IEnumerator BoardAndGo(Transform girly)
    {
        // Esperar en el muelle mientras el jugador sigue el bote
        isBoarding = true;
        float elapsed = 0f;
        while (elapsed < waitTime)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Subir al bote
        girly.SetParent(transform);
        isPlayerOnBoat = true;

        if (playerController != null)
        {
            playerController.enabled = false;
        }

        // Zarpar en el forward
        isBoarding = false;
        isMoving = true;
    }
}
