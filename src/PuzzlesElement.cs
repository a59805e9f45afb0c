/*
 * Drives the puzzle screen, which hosts a hex puzzle and a cube puzzle. On enable it makes the
 * zoomer inactive and then, from scene special states, starts the hex puzzle or shows the cubes;
 * the first state wins if both are set. Skip, info and reset act on whichever puzzle's root object
 * is active, and would act on both if both were active.
 */
using UnityEngine;
using UnityEngine.Events;

public class PuzzlesElement : MonoBehaviour
{
    public UIZoomer uiZoomer;

    public HexFieldElement hexFieldElement;
    [Space(10)]
    public UnityEvent onSlideEnd;
    [Space(10)]
    public UnityEvent onHexPuzzleSkip;
    [Space(10)]
    public GameObject cubesObject;
    public UnityEvent onCubesPuzzleSkip;
    [Space(10)]
    public string hexInfoKey;
    public string cubeInfoKey;

    public PathElement pathElement;






    private void OnEnable()
    {
        uiZoomer.SetPuzzleInactive();

        if(SceneStateManager.Instance.GetSpecialState("SC49_PUZZLE_1"))
        {
            StartHexPuzzle();
        }
        else if(SceneStateManager.Instance.GetSpecialState("SC49_PUZZLE_2"))
        {
            cubesObject.SetActive(true);
            uiZoomer.SetPuzzleActive();
        }
    }

    public void OnSliderMove(float value)
    {
        // Fires on every slider change at or above 0.999, so moving the slider around its end can
        // raise onSlideEnd more than once.
        if(value >= 0.999f)
        {
            if (onSlideEnd != null)
            {
                onSlideEnd.Invoke();
            }
        }
    }

    public void StartHexPuzzle()
    {
        hexFieldElement.Init();

        uiZoomer.SetPuzzleActive();
    }

    public void OnPuzzleSkip()
    {
        if (hexFieldElement.hexesRoot.activeSelf)
        {
            if (onHexPuzzleSkip != null)
            {
                onHexPuzzleSkip.Invoke();
            }
        }

        if (cubesObject.activeSelf)
        {
            if (onCubesPuzzleSkip != null)
            {
                onCubesPuzzleSkip.Invoke();
            }
        }
    }

    public void ShowPuzzleInfo()
    {
        if(hexFieldElement.hexesRoot.activeSelf)
        {
            SceneUIManager.Instance.ShowInfoPopUp(hexInfoKey);
        }

        if (cubesObject.activeSelf)
        {
            SceneUIManager.Instance.ShowInfoPopUp(cubeInfoKey);
        }
    }

    public void ResetPuzzle()
    {
        if (hexFieldElement.hexesRoot.activeSelf)
        {
            hexFieldElement.Reset();
        }

        if (cubesObject.activeSelf)
        {
            // For the cube puzzle, reset goes through PathElement.Reset, which returns the player,
            // the lift, the scene rotation and the links to their starting state.
            pathElement.Reset();
        }
    }
}
