using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Tap, water and soap handling for the sink; isTapOpen tracks whether the tap is open.
/// </summary>
public class SinkElement : MonoBehaviour {
    [Header("Message key for text that shoud be shown.")]
    public string[] messageKeys;

    private int lastKeyIdx = 0;

    [Space(10)]
    public Animator animatorTap;
    public Animator animatorWater;

    [Space(10)]
    public GameObject waterDropArea;

    [Space(10)]
    public ItemType soapItemType;
    public GameObject dirtyGlass;
    public GameObject foamAnimGroup;

    [Space(10)]
    public UnityEvent onTapAnimationEnd;

    [Space(10)]
    public SoundSurce waterSoundSource;

    private bool isTapOpen;

    void OnEnable()
    {
        // Normalized time 1 jumps both animations to their last frame, so reopening the view shows
        // their end pose instead of replaying them.
        animatorTap.Play("LeftTapAnimation", 0, 1);

        animatorWater.Play("WaterAnimation", 0, 1);

        // The tap always counts as closed on enable, whatever pose the animators were left in.
        isTapOpen = false;
    }

    /// <summary>
    /// Each call flips the tap, so calls must alternate open and close; the water drop area is only
    /// active while the tap is open.
    /// </summary>
    public void TapAnimationStart() {
        isTapOpen = !isTapOpen;

        animatorTap.SetBool("TapIsOpenBool", isTapOpen);

        animatorWater.SetBool("isWaterBool", isTapOpen);

        waterDropArea.SetActive(isTapOpen);
    }

    /// <summary>
    /// Expected at the end of the tap animation; the sound follows the state TapAnimationStart
    /// already set.
    /// </summary>
    public void OnTapComplete()
    {
        if (isTapOpen)
        {
            waterSoundSource.Play();
        }
        else
        {
            waterSoundSource.Stop();
        }

        if (onTapAnimationEnd != null)
        {
            onTapAnimationEnd.Invoke();
        }
    }

    public void DropSoap() {
        // If player drag soap on sink first time we need show half full.
        if (dirtyGlass.activeInHierarchy)
        {
            foamAnimGroup.SetActive(true);
            dirtyGlass.SetActive(false);

            // Input stays off after the foam starts; something outside this method has to turn the
            // event system back on.
            SceneUIManager.Instance.SetActiveEventSystem(false);
            
            return;
        }
        
        // If player drag soap on sink secound time we need show hint.
        int keyIdx = 0;
        // With one key the index stays 0; with more the keys cycle, e.g. three keys give 0, 1, 2,
        // 0. An empty array throws below.
        if (messageKeys.Length > 1)
        {
            keyIdx = lastKeyIdx % messageKeys.Length;
            ++lastKeyIdx;
        }

        SceneUIManager.Instance.ShowInfoPopUp(messageKeys[keyIdx]);
        // The soap goes back to the inventory, so it can be dropped again on later tries.
        InventoryManager.Instance.AddItem(soapItemType, true, false);
    }
}
