/*
 * Gives UI events a target for switching the scene's EventSystem off and on through
 * SceneUIManager.
 */
using UnityEngine;

public class UIEnableEventSystem : MonoBehaviour
{
    public void DisabelEventSystem()
    {
        SceneUIManager.Instance.SetActiveEventSystem(false);
    }

    public void EnableEventSystem()
    {
        SceneUIManager.Instance.SetActiveEventSystem(true);

    }
}
