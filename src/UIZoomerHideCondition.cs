using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises onHideZoomer only when every object in dependObj is inactive.
/// </summary>
public class UIZoomerHideCondition : MonoBehaviour
{
    public GameObject[] dependObj;
    public UnityEvent onHideZoomer;
    
    public void HideZoomer()
    {
        for(int i = 0; i < dependObj.Length; i++)
        {
            // The first active dependency stops the check; an empty array lets the event fire.
            if(dependObj[i].activeSelf) return;
        }

        if(onHideZoomer != null)
        {
            onHideZoomer.Invoke();
        }

    }

}
