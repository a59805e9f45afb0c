/*
 * Raises onTriggerEnter a set number of seconds after a collider enters this trigger. Unity runs
 * OnTriggerEnter as a coroutine, so each entering collider starts its own wait and its own invoke.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TriggerElement : MonoBehaviour
{
    public UnityEvent onTriggerEnter;
    public float delay = 1.0f;





    IEnumerator OnTriggerEnter(Collider other)
    {
        // A delay of zero or less skips the wait and invokes in the same frame.
        if (delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
        }
        if (onTriggerEnter != null)
        {
            onTriggerEnter.Invoke();
        }

        yield return null;
    }
}
