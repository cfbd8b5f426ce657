using UnityEngine;

/// <summary>
/// Tank-style movement: vertical input moves along facing, horizontal input turns in place.
/// </summary>
public class PlayerMovement_v1 : MonoBehaviour
{
    [Header("Movimiento - Velocidades")]
    [Tooltip("Velocidad al caminar (unidades por segundo)")]
    [SerializeField] private float walkSpeed = 3.0f;
    
    [Tooltip("Velocidad al correr (unidades por segundo)")]
    [SerializeField] private float runSpeed = 6.0f;
    
    [Tooltip("Velocidad de giro (grados por segundo)")]
    [SerializeField] private float rotateSpeed = 120.0f;
    
    [Header("Referencias")]
    [Tooltip("Componente Character Controller (asignado automáticamente)")]
    private CharacterController characterController;
    
    [Tooltip("Componente Animator para controlar las animaciones")]
    [SerializeField] private Animator animator;
    
    // Velocidad actual calculada (no visible en Inspector)
    private float currentSpeed;
    
    // Variables de input
    private float verticalInput;
    private float horizontalInput;
    private bool isRunning;

    void Start()
    {
        // Obtener el componente Character Controller
        characterController = GetComponent<CharacterController>();
        
        // Verificar que el Character Controller existe
        if (characterController == null)
        {
            Debug.LogError("PlayerMovement_v1: No se encuentra el componente Character Controller. Añádelo al GameObject.");
        }
        
        // Verificar que el Animator está asignado (opcional, pero recomendado)
        if (animator == null)
        {
            Debug.LogWarning("PlayerMovement_v1: El Animator no está asignado en el Inspector. Las animaciones no se sincronizarán.");
        }
    }

    void Update()
    {
        GetInput();
        HandleMovement();
        UpdateAnimator();
    }
    
    void GetInput()
    {
        // Input de movimiento (-1 a 1 con smoothing automático)
        verticalInput = Input.GetAxis("Vertical");
        horizontalInput = Input.GetAxis("Horizontal");
        
        // Detectar si Shift está presionado
        isRunning = Input.GetKey(KeyCode.LeftShift);
    }
    
    void HandleMovement()
    {
        // Determinar la velocidad actual según si corre o camina
        if (isRunning && verticalInput > 0) // Solo puede correr hacia adelante
        {
            currentSpeed = runSpeed;
        }
        else
        {
            currentSpeed = walkSpeed;
        }
        
        // === MOVIMIENTO HACIA ADELANTE/ATRÁS ===
        // Calcular la dirección en la que está mirando el personaje
        Vector3 moveDirection = transform.TransformDirection(Vector3.forward);
        
        // Mover el Character Controller en la dirección calculada
        // SimpleMove aplica gravedad automáticamente
        characterController.SimpleMove(moveDirection * verticalInput * currentSpeed);
        
        // === ROTACIÓN (GIRO) ===
        // Rotar el personaje sobre el eje Y según el input horizontal
        // Independiente de los FPS
        transform.Rotate(0, horizontalInput * rotateSpeed * Time.deltaTime, 0);
    }
    
    // Actualiza el parámetro Speed en el Animator
    void UpdateAnimator()
    {
        // Si no hay Animator asignado, salir
        if (animator == null)
        {
            return;
        }
        
        // Calcular el valor de Speed (0 a 1)
        // 0 = quieto, 0.5 = caminando, 1 = corriendo
        float animatorSpeed = 0f;
        
        // GetAxis smooths, so any nonzero input, even small, reports full walk 0.5 or run 1.0
        // rather than a ramp: 3 / 6 = 0.5, 6 / 6 = 1.0.
        if (verticalInput != 0)
        {
            // Relación entre la velocidad actual y runSpeed
            // Si caminas: 3/6 = 0.5
            // Si corres: 6/6 = 1.0
            animatorSpeed = currentSpeed / runSpeed;
        }
        
        // Asignar el valor al parámetro Speed del Animator
        animator.SetFloat("Speed", animatorSpeed);
    }
}
