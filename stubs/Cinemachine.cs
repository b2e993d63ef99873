// Stand-in for Cinemachine: virtual cameras with a priority and target groups with their targets.
using System;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int Priority;
    }

    public class CinemachineTargetGroup : MonoBehaviour
    {
        [Serializable]
        public struct Target
        {
            public Transform target;
            public float weight;
            public float radius;
        }

        public Target[] m_Targets = new Target[0];
    }
}
