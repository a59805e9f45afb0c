/*
 * Clears a special state on SceneStateManager, either the configured code or one passed in as an
 * argument.
 */
using UnityEngine;

public class RemoveSpecialStatus : MonoBehaviour
{
    public string specialStateCode;

    public void RemoveSpecialState()
    {
        SceneStateManager.Instance.RemoveSpecialState(specialStateCode);
    }

    public void RemoveSpecialState(string code)
    {
        SceneStateManager.Instance.RemoveSpecialState(code);
    }

}
