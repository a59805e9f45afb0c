/*
 * Relays a call to OnStateEnterLink as the onStateEnter event, so other components can trigger
 * actions wired in the inspector.
 */
using UnityEngine;

public class WaterEnterStateLink : MonoBehaviour {

    public UnityEngine.Events.UnityEvent onStateEnter;

    public void OnStateEnterLink() {

        if (onStateEnter != null) {
            onStateEnter.Invoke();
        }

    }

}
