/*
 * Puts five volume sliders and their mixer parameters back to the defaults recorded by their
 * VolumeSliderInfo components. At start it finds a VolumeControl in the scene and makes its own
 * Button, if there is one, run the restore.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeOriginalMix : MonoBehaviour
{
    [Header("Referencias a los VolumeSliderInfo (arrastra cada uno)")]
    [SerializeField] private VolumeSliderInfo infoMaster;
    [SerializeField] private VolumeSliderInfo infoAmbient;
    [SerializeField] private VolumeSliderInfo infoFX;
    [SerializeField] private VolumeSliderInfo infoCharacter;
    [SerializeField] private VolumeSliderInfo infoMusic;

    [Header("Referencias a los sliders (opcional)")]
    [SerializeField] private Slider sliderMaster;
    [SerializeField] private Slider sliderAmbient;
    [SerializeField] private Slider sliderFX;
    [SerializeField] private Slider sliderCharacter;
    [SerializeField] private Slider sliderMusic;

    private VolumeControl volumeControl;

    private void Start()
    {
        volumeControl = FindObjectOfType<VolumeControl>();

        Button btn = GetComponent<Button>();
        if (btn != null)
        {
            // Clearing the listeners first means a click runs only the restore, and any handlers
            // set in the Inspector are dropped.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(RecoverOriginalMix);
        }
    }

    public void RecoverOriginalMix()
    {
        RestoreFromInfo(infoMaster, sliderMaster);
        RestoreFromInfo(infoAmbient, sliderAmbient);
        RestoreFromInfo(infoFX, sliderFX);
        RestoreFromInfo(infoCharacter, sliderCharacter);
        RestoreFromInfo(infoMusic, sliderMusic);
    }

    private void RestoreFromInfo(VolumeSliderInfo info, Slider slider)
    {
        // A missing info skips that channel completely. A missing slider or VolumeControl skips
        // only its own half, so the mixer and the slider can end up out of step.
        if (info == null) return;
        float defaultValue = info.GetDefaultValue();
        if (slider != null)
            slider.value = defaultValue;
        // The mixer is written directly rather than only through the slider, so it still changes
        // when no slider is assigned.
        if (volumeControl != null)
            volumeControl.SetVolume(info.mixerParameter, defaultValue);
    }
}
