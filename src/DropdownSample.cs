/*
 * Writes the selected indices of two TextMeshPro dropdowns into a text field when a button is
 * clicked.
 */
using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI text = default;
	[SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder = default;
	[SerializeField] private TMP_Dropdown dropdownWithPlaceholder = default;

	public void OnButtonClick()
	{
		// Only the placeholder dropdown is checked, and -1 there gives the error; otherwise, e.g.,
		// values 2 and 0 show "2 - 0".
		text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:" + "\n" + dropdownWithoutPlaceholder.value + " - " +  dropdownWithPlaceholder.value : "Error: Please make a selection";
	}
}
