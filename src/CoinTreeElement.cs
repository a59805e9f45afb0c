/*
 * Runs one coin puzzle: it switches the puzzle between an info screen and play, checks the coins
 * against a target pattern, and restores a start pattern. coinElements[i] is paired by index with
 * startCondition[i] and winCondition[i], so coinElements must be at least as long as either array.
 */
using UnityEngine;
using UnityEngine.Events;

public class CoinTreeElement : MonoBehaviour
{
    public UIZoomer uiZoomer;
    public GameObject uiZoomerResetButtonObj;
    public GameObject uiZoomerInfoButtonObj;

    public GameObject infoObj;
    public JournalItemType journalType;

    /// <summary>
    /// Static, so a single flag is shared by every instance; CoinElement reads it to decide whether
    /// clicks count.
    /// </summary>
    public static bool isReady = false;
    public void SetReady(bool value)
    {
        isReady = value;

        // The info object is hidden only when value is true and the journal already has the item.
        // Examples: value false gives info shown, puzzle inactive; value true with the item gives
        // info hidden, puzzle active.
        infoObj.SetActive(!(SceneUIManager.Instance.JournalHasItem(journalType) && value));

        if (infoObj.activeSelf)
        {
            uiZoomer.SetPuzzleInactive();
            uiZoomerResetButtonObj.SetActive(false);
            uiZoomerInfoButtonObj.SetActive(false);
        }
        else
        {
            uiZoomer.SetPuzzleActive();
            uiZoomerResetButtonObj.SetActive(true);
            uiZoomerInfoButtonObj.SetActive(true);
        }
    }


    public bool[] startCondition;
    public bool[] winCondition;
    public CoinElement[] coinElements;

    public UnityEvent onWinCondition;





    /// <summary>
    /// Returns at the first index that differs from its coin's side, so onWinCondition fires only
    /// when every entry matches.
    /// </summary>
    public void CheckWinCondition()
    {
        for (int i = 0; i < winCondition.Length; i++)
        {
            if (winCondition[i] != coinElements[i].isSideB)
                return;
        }

        if(onWinCondition != null)
        {
            onWinCondition.Invoke();
        }
    }

    public void ResetPuzzle()
    {
        for (int i = 0; i < startCondition.Length; i++)
        {
            coinElements[i].isSideB = startCondition[i];
            // Init replays the side at its end frame, so a reset shows no flip animation and plays
            // no sound.
            coinElements[i].Init();
        }
    }
}
