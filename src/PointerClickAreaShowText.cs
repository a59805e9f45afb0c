/*
 * Shows a text pop-up on click and cycles through messageKeys on repeated clicks. Clicks are
 * ignored while the scene UI status is anything but NONE. A set ignoreNextClick flag swallows
 * exactly one click and is then cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[AddComponentMenu("Parallels Cross/Pointers/Pointer Click Area Show Text")]
public class PointerClickAreaShowText : PointerClickArea, IPointerClickHandler
{

    [Header("Message key for text that shoud be shown.")]
    public string[] messageKeys;
    int lastKeyIdx = 0;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (SceneUIManager.Instance.sceneStatus != SceneUIStatus.NONE)
        {
            return;
        }

        if (ignoreNextClick)
        {
            ignoreNextClick = false;
            return;
        }

        int keyIdx = 0;
        // With keys A and B, clicks show A, B, A; a single key always shows index 0.
        if (messageKeys.Length > 1)
        {
            keyIdx = lastKeyIdx % messageKeys.Length;
            lastKeyIdx++;
        }
        SceneUIManager.Instance.ShowInfoPopUp(messageKeys[keyIdx]);
    }
}
