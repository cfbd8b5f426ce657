// Stand-in for the engine's camera package: virtual cameras with a priority, no blending or rendering.
using UnityEngine;

namespace Cinemachine
{
    public struct AxisState
    {
        public string m_InputAxisName;
        public bool m_InvertInput;
        public float m_MaxSpeed;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int Priority { get; set; } = 10;
    }

    public class CinemachineFreeLook : MonoBehaviour
    {
        public int Priority { get; set; } = 10;
        public AxisState m_XAxis;
        public AxisState m_YAxis;
    }
}
