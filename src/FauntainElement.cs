/*
 * Compares a set of tap states against a target pattern. SetTap stores states by index, and
 * CheckCondition fires onWinCondition when every entry matches.
 */
using UnityEngine;
using UnityEngine.Events;

public class FauntainElement : MonoBehaviour
{
    public bool[] winCondition;
    private bool[] currentCondition;

    public UnityEvent onWinCondition;






    private void Awake()
    {
        // Sized once in Awake from winCondition, so the pattern length is fixed after that.
        currentCondition = new bool[winCondition.Length];
    }

    /// <summary>
    /// Clears all taps so the pattern starts from all-false each time the object is enabled again.
    /// </summary>
    private void OnDisable()
    {
        for (int i = 0; i < currentCondition.Length; i++)
        {
            currentCondition[i] = false;
        }
    }

    /// <summary>
    /// idx must lie within winCondition's length, or the array access throws.
    /// </summary>
    public void SetTap(int idx, bool value)
    {
        currentCondition[idx] = value;
    }

    public void CheckCondition()
    {
        for (int i = 0; i < winCondition.Length; i++)
        {
            if (winCondition[i] != currentCondition[i])
                return;
        }

        if(onWinCondition != null)
        {
            onWinCondition.Invoke();
        }
    }
}
