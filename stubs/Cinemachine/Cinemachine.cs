// Stand-in for Cinemachine 3 (Unity.Cinemachine): a CinemachineCamera holds its lens and follow
// target as data and can be placed by ForceCameraPosition; nothing drives a Unity camera.
using UnityEngine;

namespace Unity.Cinemachine
{
    [System.Serializable]
    public partial struct LensSettings
    {
        public float FieldOfView;
    }

    public partial class CinemachineCamera : MonoBehaviour
    {
        public LensSettings Lens = new LensSettings { FieldOfView = 60f };

        public Transform Follow { get; set; }

        public virtual void ForceCameraPosition(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
        }
    }
}
