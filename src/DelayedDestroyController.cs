/*
 * Destroys its own GameObject destroyDelay seconds after Start, using a coroutine that waits that
 * long and then calls Destroy once.
 */
using UnityEngine;
using System.Collections;

public class DelayedDestroyController : MonoBehaviour
{
    public float destroyDelay = 2.5f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(DelayedDestroy());
    }

    protected IEnumerator DelayedDestroy()
    {
        yield return new WaitForSeconds(destroyDelay);
        Destroy(gameObject);
    }
}
