/*
 * Dial puzzle: winCondition lists the wanted idx of each handle in order, and CheckWinCondition
 * fires onWinCondition when every one matches. On enable it marks the zoomer as a puzzle unless
 * puzzleState is already set.
 */
using UnityEngine;

public class SeifElement : MonoBehaviour
{
    public int[] winCondition;
    public HandleElement[] handles;

    [Space(10)]
    public UnityEngine.Events.UnityEvent onWinCondition;

    [Space(10)]
    public string puzzleState;
    public UIZoomer uiZoomer;

    private void OnEnable()
    {
        if (SceneStateManager.Instance.GetSpecialState(puzzleState))
        {
            uiZoomer.isPuzzle = false;
        }
        else
        {
            uiZoomer.isPuzzle = true;
        }
    }

    public void CheckWinCondition()
    {
        string str = string.Empty;
        // Builds a space-separated list of the current handle indices for the log.
        for (int i = 0; i < winCondition.Length; i++)
        {
            str += " " + handles[i].idx.ToString();
        }
        Debug.Log(str);

        // Only the first winCondition.Length handles are compared, so handles needs at least that
        // many entries.
        for (int i = 0; i < winCondition.Length; i++)
        {
            if (winCondition[i] != handles[i].idx)
            {
                return;
            }
        }

        if (onWinCondition != null) onWinCondition.Invoke();
    }
}
