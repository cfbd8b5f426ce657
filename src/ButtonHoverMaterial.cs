/*
 * Swaps the TextMeshPro font material on this GameObject between two assigned materials as the
 * pointer enters and leaves. Start applies the normal material first, and the two pointer handlers
 * then switch between the materials.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class ButtonHoverMaterial : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Materiales")]
    [SerializeField] private Material normalMaterial;
    [SerializeField] private Material hoverMaterial;

    private TextMeshProUGUI textMesh;

    void Start()
    {
        textMesh = GetComponent<TextMeshProUGUI>();
        if (textMesh == null)
        {
            Debug.LogWarning("ButtonHoverMaterial: No se encontró TextMeshProUGUI en " + gameObject.name);
            return;
        }

        // Asegurarse de que empieza con el material normal asignado
        if (normalMaterial != null)
        {
            textMesh.fontMaterial = normalMaterial;
        }
    }

    /// <summary>
    /// This does nothing if Start found no text component or no hover material was assigned, so a
    /// missing reference leaves the current look unchanged.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (textMesh != null && hoverMaterial != null)
        {
            textMesh.fontMaterial = hoverMaterial;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (textMesh != null && normalMaterial != null)
        {
            textMesh.fontMaterial = normalMaterial;
        }
    }
}
