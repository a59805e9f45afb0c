/*
 * Relays this object's enable and disable callbacks to two inspector-wired events, so other
 * objects can react when it is shown or hidden.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnableElement : MonoBehaviour
{
    public UnityEvent onEnableElement;
    public UnityEvent onDisableElement;

    private void OnEnable()
    {
        if (onEnableElement != null)
            onEnableElement.Invoke();
    }

    private void OnDisable()
    {
        if (onDisableElement != null)
            onDisableElement.Invoke();
    }
}
