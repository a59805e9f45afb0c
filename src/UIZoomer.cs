using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A panel that fades between alpha 0 and 1 over 0.5 s with iTween, with input blocked while a fade
/// runs. Panels with a non-empty zoomerCode register with SceneUIManager while shown. Puzzle panels
/// switch the hint button to skip mode while open and back to hint mode on hide.
/// </summary>
public class UIZoomer : MonoBehaviour
{

    public string zoomerCode;

    public CanvasGroup canvasGroup;

    [Space(10f)]
    public bool isPuzzle;
    public UnityEvent onPuzzleSkip;

    [Space(10f)]
    public UnityEvent onHideEnd;

    private void Awake()
    {
        // Starts invisible, so the first Show fades in from zero.
        canvasGroup.alpha = 0f;
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        // Show always starts at alpha 0. iTween calls OnShowStart, UpdateAlpha and OnShowEnd by
        // name.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, 
                                               "to", 1, 
                                               "time", 0.5f,
                                               "easetype", iTween.EaseType.easeOutCubic,
                                               "onstart", "OnShowStart",
                                               "onupdate", "UpdateAlpha",
                                               "oncomplete", "OnShowEnd"));
        // Only coded zoomers take part in the focus stack.
        if(!string.IsNullOrEmpty(zoomerCode))
        {
            SceneUIManager.Instance.RegisterZoomer(this);
        }
    }

    void OnShowStart()
    {
        if(isPuzzle)
        {
            // Puzzle zoomers switch the hint button to skip mode, with onPuzzleSkip as its action.
            SceneUIManager.Instance.SetSkipMode(onPuzzleSkip);
        }
        canvasGroup.interactable = false;
    }

    void OnShowEnd()
    {
        canvasGroup.interactable = true;
    }

    public void Hide()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, 
                                               "to", 0, 
                                               "time", 0.5f,
                                               "easetype", iTween.EaseType.easeOutCubic,
                                               "onstart", "OnHideStart",
                                               "onupdate", "UpdateAlpha",
                                               "oncomplete", "OnHideEnd"));

        // Unregisters right away, before the fade ends, so focus moves at once.
        if(!string.IsNullOrEmpty(zoomerCode))
        {
            SceneUIManager.Instance.UnregisterZoomer(this);
        }
    }

    void OnHideStart()
    {
        if(isPuzzle)
        {
            SceneUIManager.Instance.SetHintMode();
        }
        canvasGroup.interactable = false;
    }

    void OnHideEnd()
    {
        if(onHideEnd != null)
        {
            onHideEnd.Invoke();
        }
        // Listeners run before the object is deactivated.
        gameObject.SetActive(false);
    }

    void UpdateAlpha(float value)
    {
        canvasGroup.alpha = value;
    }

    /// <summary>
    /// Switching puzzle mode at runtime updates the hint button immediately.
    /// </summary>
    public void SetPuzzleActive()
    {
        isPuzzle = true;
        SceneUIManager.Instance.SetSkipMode(onPuzzleSkip);
    }

    public void SetPuzzleInactive()
    {
        isPuzzle = false;
        SceneUIManager.Instance.SetHintMode();
    }

}
