using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Collections;

/// <summary>
/// Menú de créditos que se despliega desde la izquierda
/// Se cierra automáticamente al hacer clic fuera del panel
/// </summary>
public class CreditsMenu : MonoBehaviour, IPointerDownHandler
{
    [Header("Contenedor (panel + botón)")]
    [SerializeField] private RectTransform creditsContainer;

    [Header("Botón")]
    [SerializeField] private Button creditsButton;

    [Header("ClickCatcher")]
    [SerializeField] private GameObject clickCatcher;

    [Header("Configuración")]
    [SerializeField] private float slideDuration = 0.4f;
    [SerializeField] private float slideOffsetX = -400f;

    [Header("Curva de animación")]
    [SerializeField]
    private AnimationCurve slideCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    [Header("Referencia al Text del panel")]
    [SerializeField] private TextMeshProUGUI creditsTextComponent;

    [Header("Contenido")]
    [TextArea(10, 30)]
    [SerializeField] private string creditsText =
        "══════════════════════════════════════════════════════════════════════\n" +
        "                          CREDITS\n" +
        "══════════════════════════════════════════════════════════════════════\n" +
        "\n" +
        "CHARACTERS\n" +
        "  All Star Characters · Pxltiger · Mixamo\n" +
        "\n" +
        "ENVIRONMENT & PROPS\n" +
        "  Kuzkay · N-Gon Forge · Gabro Media · Anni\n" +
        "\n" +
        "NATURE & SKY\n" +
        "  rpgwhitelock · Aliosa · Triplebrick · Baldinoboy\n" +
        "  DigitalAntichrist · MysticForge · Anas · Bauervision\n" +
        "  Pixel Games · ALIyerEdon · Nobiax / Yughues\n" +
        "\n" +
        "──────────────────────────────────────────────────────────────────────\n" +
        "\n" +
        "Game Design & Narrative    Alex Rivera\n" +
        "Development                Alex Rivera\n" +
        "Made with                  Unity 2020.3.49f1\n" +
        "Year                       2026\n" +
        "\n" +
        "© 2026 Alex Rivera / galdaZo\n" +
        "══════════════════════════════════════════════════════════════════════";

    private Vector2 closedPosition;
    private Vector2 openPosition;
    private bool isOpen = false;
    private Coroutine currentAnimation = null;

    void Start()
    {
        // Configurar el texto
        if (creditsTextComponent != null)
        {
            creditsTextComponent.text = creditsText;
        }

        // Posición inicial = posición actual de la escena
        if (creditsContainer != null)
        {
            // The scene position is taken as the closed state; opening moves it by slideOffsetX,
            // e.g. -400 shifts it 400 units left.
            closedPosition = creditsContainer.anchoredPosition;
            openPosition = closedPosition + new Vector2(slideOffsetX, 0f);
            creditsContainer.anchoredPosition = closedPosition;
        }

        // Asignar click del botón al script
        if (creditsButton != null)
        {
            // Clears inspector-assigned listeners so a click cannot toggle twice.
            creditsButton.onClick.RemoveAllListeners();
            creditsButton.onClick.AddListener(ToggleCredits);
        }

        // Asegurarse de que el ClickCatcher empieza desactivado
        if (clickCatcher != null)
        {
            clickCatcher.SetActive(false);
        }
    }

    /// <summary>
    /// Alterna entre abrir y cerrar el menú
    /// </summary>
    public void ToggleCredits()
    {
        // Clicks during a slide are ignored; the animation must finish and clear currentAnimation
        // before another toggle.
        if (currentAnimation != null)
            return;

        if (isOpen)
        {
            // The click catcher is switched at the start of the slide, not the end, so outside
            // clicks are blocked or released immediately.
            currentAnimation = StartCoroutine(SlideTo(openPosition, closedPosition));

            // Desactivar el ClickCatcher al cerrar
            if (clickCatcher != null)
                clickCatcher.SetActive(false);
        }
        else
        {
            currentAnimation = StartCoroutine(SlideTo(closedPosition, openPosition));

            // Activar el ClickCatcher al abrir
            if (clickCatcher != null)
                clickCatcher.SetActive(true);
        }
    }

    private IEnumerator SlideTo(Vector2 from, Vector2 to)
    {
        // isOpen flips at the start of the slide, so IsOpen reports the destination state while
        // the panel is still moving.
        isOpen = !isOpen;

        float elapsed = 0f;
        while (elapsed < slideDuration)
        {
            elapsed += Time.deltaTime;
            // t passes 1 on the last frame; the final assignment after the loop lands the panel
            // exactly on the target.
            float t = elapsed / slideDuration;
            float curveValue = slideCurve.Evaluate(t);

            if (creditsContainer != null)
                creditsContainer.anchoredPosition = Vector2.Lerp(from, to, curveValue);

            yield return null;
        }

        if (creditsContainer != null)
            creditsContainer.anchoredPosition = to;

        // Clearing this is what allows the next toggle, so the coroutine must not be stopped
        // externally without resetting it.
        currentAnimation = null;
    }

    /// <summary>
    /// Receives presses that reach this object, typically through the click catcher; clicks on the
    /// button or panel are filtered out below.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Solo actuar si el menú está abierto
        if (!isOpen)
            return;

        // Si el clic es sobre el botón o sobre el panel/texto, no hacer nada
        if (creditsButton != null)
        {
            // The object under the pointer; pointerPress is not yet set while pointer-down runs.
            GameObject hitObject = eventData.pointerCurrentRaycast.gameObject;
            if (hitObject != null)
            {
                // Clic sobre el botón (o uno de sus hijos)
                if (hitObject == creditsButton.gameObject ||
                    hitObject.transform.IsChildOf(creditsButton.transform))
                    return;

                // Clic sobre el contenedor (panel + texto)
                if (creditsContainer != null &&
                    hitObject.transform.IsChildOf(creditsContainer.transform))
                    return;
            }
        }

        // En cualquier otro caso (ClickCatcher, fondo negro, etc.) → cerrar
        ToggleCredits();
    }

    // Métodos públicos adicionales para control externo
    public void OpenCredits()
    {
        if (!isOpen && currentAnimation == null)
            ToggleCredits();
    }

    public void CloseCredits()
    {
        if (isOpen && currentAnimation == null)
            ToggleCredits();
    }

    public bool IsOpen() => isOpen;
}
