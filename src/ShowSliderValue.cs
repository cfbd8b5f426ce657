/*
 * Formats a slider value from 0 to 1 as a whole percentage on the attached Text, so 0.756 shows as
 * 76%.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour
{
    public void UpdateLabel(float value)
    {
        Text text = GetComponent<Text>();
        if (text != null)
        {
            int percent = Mathf.RoundToInt(value * 100f);
            text.text = percent + "%";
        }
    }
}
