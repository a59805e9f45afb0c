/*
 * Shows a localized info popup the first time this object is enabled while the special state key
 * is unset, then sets that key.
 */
using UnityEngine;

public class UIShowMessageOnce : MonoBehaviour
{
    public string messageKey;
    public string specialKey;

    void OnEnable()
    {
        if(!SceneStateManager.Instance.GetSpecialState(specialKey))
        {
            SceneUIManager.Instance.ShowInfoPopUp(messageKey);
            SceneStateManager.Instance.SetSpecialState(specialKey);
        }
    }
}
