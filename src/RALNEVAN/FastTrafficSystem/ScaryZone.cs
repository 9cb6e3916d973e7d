/*
 * Zone marker with a scaredTime setting that registers as a GenericObject on Awake; car impostors
 * pass through it without stopping.
 */
using UnityEngine;

namespace RALNEVAN.FastTrafficSystem
{
    public class ScaryZone : MonoBehaviour
    {
        public float scaredTime = 9;

        void Awake()
        {
            gameObject.AddComponent<GenericObject>();
        }
    }
}
