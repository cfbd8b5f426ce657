/*
 * Runs one volume slider's labels and records the slider's starting mixer level as its default. At
 * start it names the label from the GameObject and finds the mixer through VolumeControl if none
 * is assigned. It then reads the parameter, sets the slider and the percentage text, places a
 * marker at the default, and hooks up the reset button and slider changes. It never writes to the
 * mixer itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class VolumeSliderInfo : MonoBehaviour
{
    public Slider slider;
    public Text labelText;
    public Text valueText;
    public AudioMixer audioMixer;

    public string mixerParameter = "MasterVolume";

    [Header("Referencia")]
    public Button resetButton;
    public RectTransform defaultMarker;
    private float defaultValue;

    private void Start()
    {
        if (slider == null)
            slider = GetComponent<Slider>();

        // Solo cambiar el texto del label, no desactivarlo
        if (labelText != null)
        {
            string cleanName = gameObject.name;
            // A GameObject named Slider_Music gives the label MUSIC, since 7 is the prefix's
            // length.
            if (cleanName.StartsWith("Slider_"))
                cleanName = cleanName.Substring(7);
            labelText.text = cleanName.ToUpper();
        }

        if (audioMixer == null)
        {
            VolumeControl vc = FindObjectOfType<VolumeControl>();
            if (vc != null)
                audioMixer = vc.audioMixer;
        }

        float currentDB;
        if (audioMixer != null && audioMixer.GetFloat(mixerParameter, out currentDB))
        {
            defaultValue = (currentDB + 80f) / 100f;
            defaultValue = Mathf.Clamp01(defaultValue);
            slider.value = defaultValue;
            UpdateValueText(currentDB);
        }
        else
        {
            defaultValue = 0.5f;
            slider.value = 0.5f;
            UpdateValueText(-30f); // 0.5 on the slider is -30 dB
        }

        if (defaultMarker != null)
        {
            PositionMarker(defaultValue);
        }

        if (resetButton != null)
        {
            resetButton.onClick.AddListener(ResetToDefault);
        }

        slider.onValueChanged.AddListener(OnSliderChanged);
    }

    private void OnSliderChanged(float linearValue)
    {
        float dB = -80f + linearValue * 100f;
        UpdateValueText(dB);
    }

    private void UpdateValueText(float dB)
    {
        if (valueText != null)
        {
            // Turns decibels into a percentage where -80 dB is 0%, 0 dB is 100% and +20 dB is
            // 125%.
            float percent = (dB + 80f) * 1.25f;
            percent = Mathf.Clamp(percent, 0f, 125f);
            valueText.text = percent.ToString("F0") + "%";
        }
    }

    private void PositionMarker(float linearValue)
    {
        if (defaultMarker == null || slider == null) return;

        float sliderWidth = slider.GetComponent<RectTransform>().rect.width;
        // Offset from the slider's middle: a default of 0.8 on a slider 200 units wide gives x =
        // 60.
        float xPos = (linearValue - 0.5f) * sliderWidth;
        defaultMarker.anchoredPosition = new Vector2(xPos, defaultMarker.anchoredPosition.y);
    }

    private void ResetToDefault()
    {
        // Changing the value fires onValueChanged, which refreshes the percentage text and runs
        // any other listeners on the slider.
        slider.value = defaultValue;
    }

    public float GetDefaultValue() => defaultValue;
}
