/*
 * Runs a four-tube mixing puzzle shown through a UIZoomer, keeping its progress as special states
 * in SceneStateManager. Each colour's TubeReady method records that colour's state and then calls
 * CheckPuzzleReady, which activates the zoomer with its reset and info objects only once all four
 * states are set. OnEnable restores that UI from the stored states. CheckWinCondition compares the
 * four tube images' fill amounts with winCondition. The Fill methods pour colours into one glass:
 * the first colour poured is remembered, and a different second colour fades it out and brings in
 * the mixed glass.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ChemicalPuzzleElement : MonoBehaviour
{
    public GameObject[] refObjs;

    public UIZoomer uiZoomer;
    public string puzzleSolvedCode;

    public UnityEvent onCheckZoomer;

    [Space(10)]
    public string redReadyCode;
    public string greenReadyCode;
    public string purpleReadyCode;
    public string blueReadyCode;
    public string puzzleReadyCode;

    [Space(10)]
    public Image redTubeImage;
    public Image greenTubeImage;
    public Image purbleTubeImage;
    public Image blueTubeImage;

    [Space(10)]
    public GameObject redGlassObj;
    public GameObject greenGlassObj;
    public GameObject purpleGlassObj;
    public GameObject blueGlassObj;
    public GameObject mixGlassObj;
    public GameObject yellowGlassObj;
    public GameObject emptyGlassObj;

    /// <summary>
    /// First glass shown by a Fill method; null until the first pour, and no code here sets it back
    /// to null.
    /// </summary>
    private GameObject firstGlassObj = null;

    [Header("Message key for text that shoud be shown.")]
    public string[] messageKeys;
    /// <summary>
    /// Counter used by ShowPuzzleNotReadyText to cycle through messageKeys; it only advances when
    /// there is more than one key.
    /// </summary>
    private int lastKeyIdx = 0;


    [Space(10)]
    [Tooltip("Red, Green, Purple, Blue")]
    public float[] winCondition;
    /// <summary>
    /// Allowed absolute difference per tube, with the bound itself accepted; e.g. a target of 0.5
    /// and a delta of 0.05 accept fills from 0.45 to 0.55.
    /// </summary>
    public float errorDelta;

    [Space(10)]
    public UnityEvent onWinCondition;

    [Space(10)]
    public GameObject uiZoomerResetObj;
    public GameObject uiZoomerInfoObj;

    void OnEnable()
    {
        // Solved is checked before ready, so a solved puzzle stays inactive even though its ready
        // state is also set; with neither state set the UI is left as it is.
        if (SceneStateManager.Instance.GetSpecialState(puzzleSolvedCode) == true)
        {
            uiZoomer.SetPuzzleInactive();
            uiZoomerResetObj.SetActive(false);
            uiZoomerInfoObj.SetActive(false);

            return;
        }

        if (SceneStateManager.Instance.GetSpecialState(puzzleReadyCode) == true)
        {
            uiZoomer.SetPuzzleActive();
            uiZoomerResetObj.SetActive(true);
            uiZoomerInfoObj.SetActive(true);

            return;
        }
    }

    public void CheckWinCondition()
    {
        // The tubes are tested in order and the first one outside its tolerance ends the check, so
        // onWinCondition needs all four to match.
        if (Mathf.Abs(redTubeImage.fillAmount - winCondition[0]) > errorDelta)
        {
            return;
        }
        if (Mathf.Abs(greenTubeImage.fillAmount - winCondition[1]) > errorDelta)
        {
            return;
        }
        if (Mathf.Abs(purbleTubeImage.fillAmount - winCondition[2]) > errorDelta)
        {
            return;
        }
        if (Mathf.Abs(blueTubeImage.fillAmount - winCondition[3]) > errorDelta)
        {
            return;
        }

        if (onWinCondition != null)
        {
            onWinCondition.Invoke();
        }

        // The zoomer is made inactive after the win event, so the tubes cannot be changed any
        // further.
        uiZoomer.SetPuzzleInactive();
    }

    public void ShowPuzzleNotReadyText()
    {
        int keyIdx = 0;
        // With one key the index stays 0; with three keys successive calls show keys 0, 1, 2, 0,
        // and so on.
        if (messageKeys.Length > 1)
        {
            keyIdx = lastKeyIdx % messageKeys.Length;
            ++lastKeyIdx;
        }

        SceneUIManager.Instance.ShowInfoPopUp(messageKeys[keyIdx]);
    }

    public void RedTubeReady()
    {
        SceneStateManager.Instance.SetSpecialState(redReadyCode);
        CheckPuzzleReady();
    }

    public void GreenTubeReady()
    {
        SceneStateManager.Instance.SetSpecialState(greenReadyCode);
        CheckPuzzleReady();
    }

    public void PurpleTubeReady()
    {
        SceneStateManager.Instance.SetSpecialState(purpleReadyCode);
        CheckPuzzleReady();
    }

    public void BlueTubeReady()
    {
        SceneStateManager.Instance.SetSpecialState(blueReadyCode);
        CheckPuzzleReady();
    }

    void CheckPuzzleReady()
    {
        // All four colour states must be set; the tube marked ready last is the one whose call
        // reaches the activation below.
        if (SceneStateManager.Instance.GetSpecialState(redReadyCode) == false)
        {
            return;
        }
        
        if (SceneStateManager.Instance.GetSpecialState(greenReadyCode) == false)
        {
            return;
        }

        if (SceneStateManager.Instance.GetSpecialState(purpleReadyCode) == false)
        {
            return;
        }

        if (SceneStateManager.Instance.GetSpecialState(blueReadyCode) == false)
        {
            return;
        }

        SceneStateManager.Instance.SetSpecialState(puzzleReadyCode);
        uiZoomer.SetPuzzleActive();
        uiZoomerResetObj.SetActive(true);
        uiZoomerInfoObj.SetActive(true);
    }

    public void FillRed()
    {
        // Once the mixed glass is showing, further pours are ignored.
        if (mixGlassObj.activeInHierarchy == true)
        {
            return;
        }
        
        if (firstGlassObj == null)
        {
            redGlassObj.SetActive(true);
            redGlassObj.GetComponent<CanvasGroupFadeInTween>().Run();
            firstGlassObj = redGlassObj;
        }
        else
        {
            // Pouring the same colour a second time changes nothing.
            if (firstGlassObj == redGlassObj)
            {
                return;
            }

            // The first glass is only faded out here, not deactivated; the mixed glass is
            // activated before its fade-in runs.
            firstGlassObj.GetComponent<CanvasGroupFadeOutTween>().Run();
            mixGlassObj.SetActive(true);
            mixGlassObj.GetComponent<CanvasGroupFadeInTween>().Run();
        }
    }

    public void FillGreen()
    {
        if (mixGlassObj.activeInHierarchy == true)
        {
            return;
        }
        
        if (firstGlassObj == null)
        {
            greenGlassObj.SetActive(true);
            greenGlassObj.GetComponent<CanvasGroupFadeInTween>().Run();
            firstGlassObj = greenGlassObj;
        }
        else
        {
            if (firstGlassObj == greenGlassObj)
            {
                return;
            }

            firstGlassObj.GetComponent<CanvasGroupFadeOutTween>().Run();
            mixGlassObj.SetActive(true);
            mixGlassObj.GetComponent<CanvasGroupFadeInTween>().Run();
        }
    }

    public void FillPurple()
    {
        if (mixGlassObj.activeInHierarchy == true)
        {
            return;
        }
        
        if (firstGlassObj == null)
        {
            purpleGlassObj.SetActive(true);
            purpleGlassObj.GetComponent<CanvasGroupFadeInTween>().Run();
            firstGlassObj = purpleGlassObj;
        }
        else
        {
            if (firstGlassObj == purpleGlassObj)
            {
                return;
            }

            firstGlassObj.GetComponent<CanvasGroupFadeOutTween>().Run();
            mixGlassObj.SetActive(true);
            mixGlassObj.GetComponent<CanvasGroupFadeInTween>().Run();
        }
    }

    public void FillBlue()
    {
        if (mixGlassObj.activeInHierarchy == true)
        {
            return;
        }
        
        if (firstGlassObj == null)
        {
            blueGlassObj.SetActive(true);
            blueGlassObj.GetComponent<CanvasGroupFadeInTween>().Run();
            firstGlassObj = blueGlassObj;
        }
        else
        {
            if (firstGlassObj == blueGlassObj)
            {
                return;
            }

            firstGlassObj.GetComponent<CanvasGroupFadeOutTween>().Run();
            mixGlassObj.SetActive(true);
            mixGlassObj.GetComponent<CanvasGroupFadeInTween>().Run();
        }
    }

    public void CheckZoomer()
    {
        // Needs at least two entries in refObjs; onCheckZoomer fires only when both are inactive
        // and the puzzle is solved.
        if (refObjs[0].activeSelf == true || refObjs[1].activeSelf == true)
        {
            return;
        }

        if (SceneStateManager.Instance.GetSpecialState(puzzleSolvedCode) == false)
        {
            return;
        }

        if (onCheckZoomer != null)
        {
            onCheckZoomer.Invoke();
        }
    }

    public void ResetPuzzle()
    {
        // Fill amount 1 is a full tube, so a reset refills every tube to full.
        redTubeImage.fillAmount = 1;
        greenTubeImage.fillAmount = 1;
        purbleTubeImage.fillAmount = 1;
        blueTubeImage.fillAmount = 1;
    }
}
