/*
 * Sets the colour of the attached Renderer's material, or otherwise the attached Light, either one
 * channel at a time from float inputs or to a random opaque colour on pointer click; a Renderer is
 * used in preference when both exist.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeColor : MonoBehaviour, IPointerClickHandler
{
    public void SetRed(float value) => OnValueChanged(value, 0);
    public void SetGreen(float value) => OnValueChanged(value, 1);
    public void SetBlue(float value) => OnValueChanged(value, 2);

    public void OnValueChanged(float value, int channel)
    {
        Color currentColour = Color.white;

        if (GetComponent<Renderer>() != null)
        {
            currentColour = GetComponent<Renderer>().material.color;
        }

        else if (GetComponent<Light>() != null)
        {
            currentColour = GetComponent<Light>().color;
        }

        // Channels 0, 1 and 2 are red, green and blue; with neither component present, the edit
        // made on white is simply discarded.
        currentColour[channel] = value;

        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().material.color = currentColour;
        }

        else if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().color = currentColour;
        }
    }

    public void OnPointerClick(PointerEventData data)
    {
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().material.color =
            new Color(Random.value, Random.value, Random.value, 1.0f);
        }

        else if (GetComponent<Light>() != null)
        {
            GetComponent<Light>().color =
            new Color(Random.value, Random.value, Random.value, 1.0f);
        }
    }
}
