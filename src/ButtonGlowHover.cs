using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Each instance clones its own material, so changing the glow on one button never affects other
/// texts that share the font material.
/// </summary>
public class ButtonGlowHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Materiales")]
    [SerializeField] private Material baseMaterial;

    [Header("Configuración del Glow")]
    [SerializeField] private float glowIntensity = 0.6f;
    [SerializeField] private float enterSpeed = 8f;
    [SerializeField] private float exitSpeed = 12f;

    private TextMeshProUGUI textMesh;
    private Material materialInstance;
    private float currentGlow = 0f;
    private float targetGlow = 0f;
    private bool isHovering = false;

    void Start()
    {
        textMesh = GetComponent<TextMeshProUGUI>();
        if (textMesh == null)
        {
            Debug.LogWarning("ButtonGlowHover: No se encontró TextMeshProUGUI.");
            return;
        }
        // Crear instancia del material para poder modificar sus propiedades en tiempo de ejecución.
        // Si hay un baseMaterial asignado, lo usamos; si no, clonamos el que tiene el botón ahora (estado por defecto = sin glow).
        if (baseMaterial != null)
        {
            materialInstance = new Material(baseMaterial);
        }
        else
        {
            materialInstance = new Material(textMesh.fontMaterial);
        }
        textMesh.fontMaterial = materialInstance;

        currentGlow = 0f;
        targetGlow = 0f;
        // Assumes the shader exposes a "_GlowPower" property; without it SetFloat has no visible
        // effect.
        materialInstance.SetFloat("_GlowPower", currentGlow);
    }

    void Update()
    {
        if (materialInstance == null)
            return;

        // Interpolar el valor del glow suavemente
        float speed = targetGlow > 0 ? enterSpeed : exitSpeed;
        // Exponential approach: with exitSpeed 12 at 60 fps each frame removes about 20% of the
        // remaining glow, so it never reaches the target exactly.
        currentGlow = Mathf.Lerp(currentGlow, targetGlow, Time.deltaTime * speed);

        // Asegurarse de que llega a cero
        if (Mathf.Abs(currentGlow) < 0.001f)
        {
            currentGlow = 0f;
        }

        // Aplicar el valor al material
        materialInstance.SetFloat("_GlowPower", currentGlow);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovering = true;
        targetGlow = glowIntensity;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovering = false;
        targetGlow = 0f;
    }

    /// <summary>
    /// Clears the glow instantly, for use when the button is hidden while still hovered and no exit
    /// event will arrive.
    /// </summary>
    public void ResetGlow()
    {
        targetGlow = 0f;
        currentGlow = 0f;
        isHovering = false;
        if (materialInstance != null)
        {
            materialInstance.SetFloat("_GlowPower", 0f);
        }
    }

    // The cloned material belongs to this button alone.
    void OnDestroy()
    {
        if (materialInstance != null)
            Destroy(materialInstance);
    }
}
