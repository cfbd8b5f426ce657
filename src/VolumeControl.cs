/*
 * Connects five UI sliders to exposed parameters of an audio mixer. At start it hides the volume
 * panel and reads each parameter's current decibel level into its slider. It then listens for
 * slider changes, turns each 0–1 value back into decibels, writes that to the mixer and saves the
 * slider value in PlayerPrefs under the parameter name. The show and hide methods switch the
 * panel's visibility and input together through its CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumeControl : MonoBehaviour
{
    [Header("Audio Mixer")]
    public AudioMixer audioMixer;

    [Header("Sliders UI")]
    public Slider sliderMaster;
    public Slider sliderAmbient;
    public Slider sliderFX;
    public Slider sliderCharacter;
    public Slider sliderMusic;

    [Header("Parámetros del Mixer (nombres expuestos)")]
    public string masterParam = "MasterVolume";
    public string ambientParam = "AmbientVolume";
    public string fxParam = "FXVolume";
    public string characterParam = "CharacterVolume";
    public string musicParam = "MusicVolume";

    [Header("Panel de volumen (para ocultar/mostrar)")]
    [SerializeField] private CanvasGroup volumePanelCanvasGroup;

    #region Unity Lifecycle

    private void Start()
    {
        // Without a mixer the method returns at once, so the panel is not hidden, no slider is
        // loaded and none gets a listener.
        if (audioMixer == null)
        {
            Debug.LogError("❌ No hay Audio Mixer asignado");
            return;
        }

        // Ocultar el panel al inicio (si existe)
        if (volumePanelCanvasGroup != null)
        {
            // Setting alpha alone would leave an invisible panel that still takes clicks, so
            // interactable and blocksRaycasts are switched with it.
            volumePanelCanvasGroup.alpha = 0f;
            volumePanelCanvasGroup.interactable = false;
            volumePanelCanvasGroup.blocksRaycasts = false;
        }

        // Cargar valores actuales del mixer en los sliders
        LoadSlider(sliderMaster, masterParam);
        // These loads run before any listener is attached, so the values they set do not go back
        // through SetVolume. Only LoadSlider's fallback writes to the mixer.
        LoadSlider(sliderAmbient, ambientParam);
        LoadSlider(sliderFX, fxParam);
        LoadSlider(sliderCharacter, characterParam);
        LoadSlider(sliderMusic, musicParam);

        // Añadir listeners
        if (sliderMaster != null)
            sliderMaster.onValueChanged.AddListener(value => SetVolume(masterParam, value));
        if (sliderAmbient != null)
            sliderAmbient.onValueChanged.AddListener(value => SetVolume(ambientParam, value));
        if (sliderFX != null)
            sliderFX.onValueChanged.AddListener(value => SetVolume(fxParam, value));
        if (sliderCharacter != null)
            sliderCharacter.onValueChanged.AddListener(value => SetVolume(characterParam, value));
        if (sliderMusic != null)
            sliderMusic.onValueChanged.AddListener(value => SetVolume(musicParam, value));

        Debug.Log("🎚️ VolumeControl iniciado correctamente.");
    }

    #endregion

    #region Helper Methods

    private void LoadSlider(Slider slider, string param)
    {
        if (slider == null) return;

        float currentDB;
        if (audioMixer.GetFloat(param, out currentDB))
        {
            // Maps decibels onto the slider with -80 dB at 0 and +20 dB at 1. For example, 0 dB
            // gives 0.8 and -30 dB gives 0.5, and levels outside that range clamp to the ends.
            float linear = (currentDB + 80f) / 100f;
            linear = Mathf.Clamp01(linear);
            slider.value = linear;
            Debug.Log($"✅ {param} cargado: dB={currentDB}, slider={linear}");
        }
        else
        {
            Debug.LogWarning($"⚠️ No se pudo leer {param}. Usando 0.5");
            slider.value = 0.5f;
            // When the parameter can't be read, the midpoint (-30 dB) is pushed to the mixer
            // directly, because no listener exists yet to do it.
            SetVolume(param, 0.5f);
        }
    }

    public void SetVolume(string param, float linearValue)
    {
        // Reverses LoadSlider's mapping, so 0.8 becomes 0 dB. The clamp keeps the result within
        // -80..20 dB if a slider allows values outside 0..1.
        float dB = -80f + linearValue * 100f;
        dB = Mathf.Clamp(dB, -80f, 20f);
        audioMixer.SetFloat(param, dB);
        // The saved value is the unclamped slider value, not the decibels, stored under the mixer
        // parameter's name.
        PlayerPrefs.SetFloat(param, linearValue);
    }

    #endregion

    #region Public Methods - Show/Hide

    /// <summary>
    /// Muestra el panel de ajustes de volumen
    /// </summary>
    public void ShowVolumePanel()
    {
        if (volumePanelCanvasGroup != null)
        {
            volumePanelCanvasGroup.alpha = 1f;
            volumePanelCanvasGroup.interactable = true;
            volumePanelCanvasGroup.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// Oculta el panel de ajustes de volumen
    /// </summary>
    public void HideVolumePanel()
    {
        if (volumePanelCanvasGroup != null)
        {
            volumePanelCanvasGroup.alpha = 0f;
            volumePanelCanvasGroup.interactable = false;
            volumePanelCanvasGroup.blocksRaycasts = false;
        }
    }

    #endregion
}
