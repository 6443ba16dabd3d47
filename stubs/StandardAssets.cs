// Stand-in for Unity's Standard Assets utility camera: SmoothFollow keeps only its target.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public Transform target;
    }
}
