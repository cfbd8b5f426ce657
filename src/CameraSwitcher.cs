/*
 * Holding aimKey hands the view from the free-look camera to the aim camera by swapping their
 * Cinemachine priorities, and releasing the key swaps them back.
 */
using UnityEngine;
using Cinemachine;

public class CameraSwitcher : MonoBehaviour
{
    [Header("Cámaras")]
    [SerializeField] private CinemachineFreeLook thirdPersonCamera;
    [SerializeField] private CinemachineVirtualCamera aimCamera;
    
    [Header("Configuración")]
    [Tooltip("Tecla para apuntar (mantener pulsado)")]
    [SerializeField] private KeyCode aimKey = KeyCode.LeftControl;
    
    private bool isAiming = false;

    void Update()
    {
        // isAiming makes this edge-triggered, so priorities are written only on the frame the key
        // state changes, not every frame.
        bool isActiveKey = Input.GetKey(aimKey);
        
        if (isActiveKey && !isAiming)
        {
            isAiming = true;
            thirdPersonCamera.Priority = 0;
            aimCamera.Priority = 10;
        }
        else if (!isActiveKey && isAiming)
        {
            isAiming = false;
            thirdPersonCamera.Priority = 10;
            aimCamera.Priority = 0;
        }
    }
}
