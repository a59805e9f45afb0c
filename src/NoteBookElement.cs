/*
 * Runs a notebook puzzle: the page can be folded and unfolded, a selected coin index chooses which
 * drawing the pencil reveals, and completing every drawing fires onWinCondition. currentCoin is
 * the shared state. It is set on enable from the first active coin object or by PlaceCoin, then
 * used by StartPencilAnimation and OnStopAnimation. StartPencilAnimation must run before
 * OnStopAnimation, which records the drawing as done and clears the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NoteBookElement : MonoBehaviour
{

    public GameObject pageObject;
    public GameObject foldedPageObject;
    public GameObject imageInvPencilObject;
    public AudioClip foldPageAudioClip;

    [Space(10)]
    public DrawingElement[] drawingElements;
    public GameObject[] coinObjects;

    [Space(10)]
    public GameObject pencilAnimObject;
    public AudioClip pencilAudioClip;

    [Space(10)]
    public UnityEvent onWinCondition;

    /// <summary>
    /// A value of -1 means no coin is selected, so StartPencilAnimation shows imageInvPencilObject
    /// instead of a drawing.
    /// </summary>
    private int currentCoin = -1;

    void OnEnable()
    {
        // Picks the lowest-indexed active coin; if none is active, currentCoin keeps its previous
        // value.
        for (int i = 0; i < coinObjects.Length; i++)
        {
            if (coinObjects[i].activeSelf)
            {
                currentCoin = i;
                break;
            }
        }
    }

    public void FoldPage()
    {
        // Folding only works in NONE status, but unfolding has no such check.
        if (SceneUIManager.Instance.sceneStatus != SceneUIStatus.NONE) return;

        pageObject.SetActive(false);
        foldedPageObject.SetActive(true);

        SoundManager.Instance.PlayOnce(foldPageAudioClip);
    }

    public void UnfoldPage()
    {
        pageObject.SetActive(true);
        foldedPageObject.SetActive(false);
    }

    public void PlaceCoin(int i)
    {
        // Out-of-range indexes are ignored and the previous selection stays.
        if (i < 0 || i >= drawingElements.Length) return;
        currentCoin = i;
    }

    public void StartPencilAnimation()
    {
        // With no valid coin, only imageInvPencilObject appears: no drawing, no sound and no input
        // lock.
        if (currentCoin < 0 || currentCoin >= drawingElements.Length)
        {
            imageInvPencilObject.SetActive(true);
            return;
        }

        drawingElements[currentCoin].gameObject.SetActive(true);
        (pencilAnimObject.transform as RectTransform).anchoredPosition = (drawingElements[currentCoin].transform as RectTransform).anchoredPosition;

        pencilAnimObject.SetActive(true);
        SoundManager.Instance.PlayOnce(pencilAudioClip);

        // Input is switched off while the pencil animates.
        SceneUIManager.Instance.SetActiveEventSystem(false);
    }

    public void OnStopAnimation()
    {
        if (currentCoin < 0 || currentCoin >= drawingElements.Length) return;

        // Marks the drawing done, then hides its coin and resets the selection, so a repeated call
        // returns early.
        SceneStateManager.Instance.SetSpecialState(drawingElements[currentCoin].specialStateCode);
        coinObjects[currentCoin].SetActive(false);
        currentCoin = -1;

        CheckWinCondition();
    }

    private void CheckWinCondition()
    {
        // With three drawings and only two states set, the loop returns early and no win fires.
        for (int i = 0; i < drawingElements.Length; i++)
        {
            if (!SceneStateManager.Instance.GetSpecialState(drawingElements[i].specialStateCode))
            {
                return;
            }
        }

        onWinCondition?.Invoke();
    }

    public void SelectPencilItem()
    {
        InventoryManager.Instance.SelectItem(ItemType.SCENE14_PENCIL);
    }
}
