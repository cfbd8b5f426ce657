/*
 * Takes a snapshot of five sliders' values in Awake and restores them when its Button is clicked
 * or ResetAll is called. Awake runs before other components' Start methods, so the snapshot holds
 * the values set in the scene, before any Start loads mixer levels into the sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSliderReset : MonoBehaviour
{
    [Header("Referencias a los sliders")]
    public Slider sliderMaster;
    public Slider sliderAmbient;
    public Slider sliderFX;
    public Slider sliderCharacter;
    public Slider sliderMusic;

    [Header("Valores iniciales")]
    private float defaultValueMaster;
    private float defaultValueAmbient;
    private float defaultValueFX;
    private float defaultValueCharacter;
    private float defaultValueMusic;

    private void Awake()
    {
        // All five sliders must be assigned, or this line and ResetAll throw.
        defaultValueMaster = sliderMaster.value;
        defaultValueAmbient = sliderAmbient.value;
        defaultValueFX = sliderFX.value;
        defaultValueCharacter = sliderCharacter.value;
        defaultValueMusic = sliderMusic.value;
    }

    private void Start()
    {
        Button btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(ResetAll);
        }
    }

    public void ResetAll()
    {
        sliderMaster.value = defaultValueMaster;
        sliderAmbient.value = defaultValueAmbient;
        sliderFX.value = defaultValueFX;
        sliderCharacter.value = defaultValueCharacter;
        sliderMusic.value = defaultValueMusic;
    }
}
