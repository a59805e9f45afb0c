/*
 * Flips a coin between two sides when it is clicked, and flips every linked coin with it. The side
 * is held in isSideB and passed to the animator as the "IsSideBBool" parameter. Clicks are ignored
 * until the shared CoinTreeElement.isReady flag is set. Init shows the current side straight away
 * without animating, and SwitchSide changes the side and plays the sound.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CoinElement : MonoBehaviour, IPointerClickHandler
{
    private Animator animator;
    public bool isSideB;
    public AudioClip audioClip;

    /// <summary>
    /// Coins flipped together with this one on each accepted click; each flip also plays that
    /// coin's own sound.
    /// </summary>
    public CoinElement[] linkCoinElements;

    public UnityEvent onClick;





    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Playing the state at normalized time 1.0 jumps to its last frame, so the coin shows its side
    /// at once, with no flip animation and no sound.
    /// </summary>
    public void Init()
    {
        animator.SetBool("IsSideBBool", isSideB);

        if (isSideB)
        {
            animator.Play("SideB", 0, 1.0f);
        }
        else
        {
            animator.Play("SideA", 0, 1.0f);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!CoinTreeElement.isReady)
            return;

        SwitchSide();

        for (int i = 0; i < linkCoinElements.Length; i++)
        {
            linkCoinElements[i].SwitchSide();
        }
    }

    public void SwitchSide()
    {
        isSideB = !isSideB;
        animator.SetBool("IsSideBBool", isSideB);

        SoundManager.Instance.PlayOnce(audioClip, 1.0f);
    }

    /// <summary>
    /// Raises onClick. Nothing in this class calls it, so the pointer click itself never fires
    /// onClick directly.
    /// </summary>
    public void OnAnimationEnd()
    {
        if(onClick != null)
        {
            onClick.Invoke();
        }
    }
}
