/*
 * Clears hintKey while this object is enabled and sets it again when disabled.
 */
using UnityEngine;

public class PencilHintElement : MonoBehaviour
{
    public string hintKey;

    void OnEnable()
    {
        SceneStateManager.Instance.RemoveSpecialState(hintKey);
    }

    void OnDisable()
    {
        SceneStateManager.Instance.SetSpecialState(hintKey);
    }
}
