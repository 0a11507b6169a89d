/*
 * Hides this object and all its children on Start, then reactivates the whole hierarchy delayTime
 * seconds later via a name-based Invoke.
 */
using UnityEngine;

namespace BRIBETEC
{
    public class Delay : MonoBehaviour
    {
        public float delayTime = 1;

        // Use this for initialization
        void Start()
        {
            gameObject.SetActiveRecursively(false);
            Invoke("DelayFunc", delayTime);
        }

        void DelayFunc()
        {
            gameObject.SetActiveRecursively(true);
        }
    }
}
