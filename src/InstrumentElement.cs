/*
 * Matches key presses against winCondition in order, with wIdx as the next expected entry.
 * SetPuzzleActive activates the zoomer and sets the special state only when the first two parts
 * are active.
 */
using UnityEngine;
using UnityEngine.Events;

public class InstrumentElement : MonoBehaviour
{
    public int[] winCondition;
    public UnityEvent onWinCondition;

    private int wIdx = 0;

    [Space(10)]
    public GameObject[] partsObj;
    public UIZoomer uiZoomer;
    public string specStatusCode;

    public void CheckWinCondition(int idx)
    {
        // With {2,0,3}, the presses 2, 0, 3 raise onWinCondition, while 2 then 1 drops back to the
        // first entry.
        if (winCondition[wIdx] != idx)
        {
            wIdx = 0;
            return;
        }

        if (wIdx == winCondition.Length - 1)
        {
            if (onWinCondition != null)
                onWinCondition.Invoke();
        }
    
        // After a win progress starts again from the first entry.
        wIdx = (wIdx + 1) % winCondition.Length;
    }

    public void SetPuzzleActive()
    {
        if (partsObj[0].activeSelf && partsObj[1].activeSelf)
        {
            uiZoomer.SetPuzzleActive();
            SceneStateManager.Instance.SetSpecialState(specStatusCode);
        }
    }
}
