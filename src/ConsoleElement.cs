/*
 * Runs a finger-matching console where the player picks a finger by idx and a hand animation
 * answers. Only while the mirror object is active can the answer match idx and finish the scene.
 * fingerActive is the 0-based mirror finger, and fingerCount is the 1-based finger the hand shows,
 * with 0 meaning the hand is at rest. Each pick locks input, and the End...Animation callbacks
 * move the round along until fingerCount is 0 again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ConsoleElement : MonoBehaviour
{
    public UIZoomer uiZoomer;

    [Space(10)]
    public GameObject lightRed;
    public GameObject lightGreen;

    public Toggle resetConsole;
    public GameObject[] mirrorFingers;
    public Transform gate;

    public GameObject mirrorObject;

    public Animator animatorHand;
    public Animator animatorMirror;

    private int fingerCount;
    private int fingerActive;

    private CanvasGroup canvasGroup;
    private GameObject lightCurrent;
    private bool zoomFinish;

    private RectTransform _gateRectTransform;
    public UnityEvent onGateAnimationEnd;

    private void Awake()
    {
        lightCurrent = lightRed;

        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void OnEnable()
    {
        // Starts the hand at the last frame of its hide state.
        animatorHand.Play("hand_behind_hide", 0, 1);

        if (mirrorObject.activeSelf)
        {
            AddMirror();
            uiZoomer.SetPuzzleActive();
        }
    }

    public void CheckWinCondition(int idx)
    {
        if (mirrorObject.activeSelf)
        {
            animatorMirror.SetBool("IsClickBool", true);

            mirrorFingers[fingerActive].SetActive(false);
            fingerCount = fingerActive + 1;

            if (fingerCount == idx)
            {
                lightCurrent = lightGreen;
                zoomFinish = true;
            }
        }
        else
        {
            // Without the mirror, the hand shows a finger other than idx, so the pick never
            // matches.
            fingerCount = GetRandomFinger(idx);
            animatorHand.SetInteger("IsClickInt", fingerCount);
        }

        canvasGroup.interactable = false;
        SceneUIManager.Instance.SetActiveEventSystem(false);
    }

    public void AddMirror()
    {
        animatorMirror.Play("mirror_hide", 0, 1);

        // A finger already shown, e.g. on re-enable, is hidden first so only one shows.
        mirrorFingers[fingerActive].SetActive(false);
        fingerActive = GetRandomFinger(0) - 1;
        mirrorFingers[fingerActive].SetActive(true);
    }

    public void EndHandAnimation()
    {
        if (zoomFinish)
        {
            finishScene();
            return;
        }

        // Zero means the hand has returned, so the round ends: the light goes off, input comes
        // back and the reset toggle is turned on.
        if (fingerCount == 0)
        {
            lightCurrent.SetActive(false);

            canvasGroup.interactable = true;
            SceneUIManager.Instance.SetActiveEventSystem(true);
            resetConsole.isOn = true;

            if (mirrorObject.activeSelf)
                animatorMirror.SetBool("IsClickBool", false);

            return;
        }

        lightCurrent.SetActive(true);
        StartCoroutine(LightDelay(2));
    }

    System.Collections.IEnumerator LightDelay(float time)
    {
        yield return new WaitForSeconds(time);
        // The negative value plays the hand back, and zeroing fingerCount sends the next callback
        // down its reset branch.
        animatorHand.SetInteger("IsClickInt", -1 * fingerCount);
        fingerCount = 0;
    }

    public void EndMirrorAnimation()
    {
        if (fingerCount == 0)
        {
            fingerActive = GetRandomFinger(0) - 1;
            mirrorFingers[fingerActive].SetActive(true);
        }
        else
        {
            animatorHand.SetInteger("IsClickInt", fingerCount);
        }
    }

    /// <summary>
    /// Returns 1 to 4 but never excludeFinger, since Range's max is exclusive. An argument of 0
    /// allows all four, 3 gives 1 or 2, 4 gives 1 to 3, 1 gives 2 to 4, and 2 gives 3 or 4.
    /// </summary>
    private int GetRandomFinger(int excludeFinger = 0)
    {
        if (excludeFinger == 0)
            return UnityEngine.Random.Range(1, 5);

        if (excludeFinger > 2)
            return UnityEngine.Random.Range(1, excludeFinger);

        return UnityEngine.Random.Range(excludeFinger + 1, 5);
    }

    public void finishScene()
    {
        lightCurrent.SetActive(true);
        OnGateComplete();
        SceneUIManager.Instance.SetActiveEventSystem(false);
    }

    private void OnGateComplete()
    {
        if (onGateAnimationEnd != null)
            onGateAnimationEnd.Invoke();
    }
}
