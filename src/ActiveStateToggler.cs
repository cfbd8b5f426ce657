/*
 * Flips its own GameObject between active and inactive on each call.
 */
using UnityEngine;

public class ActiveStateToggler : MonoBehaviour
{
	public void ToggleActive()
	{
		gameObject.SetActive(!gameObject.activeSelf);
	}
}
