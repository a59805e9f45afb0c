/*
 * Raises a configurable event whenever it is enabled, and can load a scene by name.
 */
using UnityEngine;
using UnityEngine.Events;

public class UISplash : MonoBehaviour
{
    public string levelName;

    public UnityEvent onEnable;

    private void OnEnable()
    {
        if(onEnable != null)
        {
            onEnable.Invoke();
        }
    }

    public void LoadLevel()
    {
        Application.LoadLevel(levelName);
    }
}
