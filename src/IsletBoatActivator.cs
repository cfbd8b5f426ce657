/*
 * When a Player-tagged collider enters this trigger, it unlocks the boat's trip from the islet to
 * the rocks through ActivateIsletBoat and swaps the torches, turning one on and hiding the other.
 * Each reference is optional and is skipped if unassigned.
 */
using UnityEngine;

public class IsletBoatActivator : MonoBehaviour
{
    [Header("Referencia al bote")]
    public BoatController boatController;

    [Header("Antorchas (opcional)")]
    [Tooltip("Antorcha de Girly que se encenderá/activará")]
    [SerializeField] private GameObject torchGirly;
    
    [Tooltip("Antorcha encendida del pedestal que se apagará/desactivará")]
    [SerializeField] private GameObject torchPedestal;

    void OnTriggerEnter(Collider other)
    {
        // Nothing here disables the trigger, so re-entering repeats all three steps;
        // ActivateIsletBoat only sets a flag to true, so repeating it changes nothing.
        if (other.CompareTag("Player"))
        {
            if (boatController != null)
            {
                boatController.ActivateIsletBoat();
                Debug.Log("🏝️ Islote activado por la concha. El bote puede viajar a las rocas.");
            }
            
            if (torchGirly != null)
            {
                torchGirly.SetActive(true);
                Debug.Log("🔥 Antorcha de Girly encendida");
            }
            
            if (torchPedestal != null)
            {
                torchPedestal.SetActive(false);
                Debug.Log("💡 Antorcha de la concha apagada/oculta");
            }
        }
    }
}
