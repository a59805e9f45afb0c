/*
 * On click, plays the indoor or outdoor transit sound according to isIndoor. It then resets the
 * cursor to default and loads the scene named sceneName. Scene UI status is not checked here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Parallels Cross/Pointers/Pointer Click Area Transit")]
public class PointerClickAreaTransit : MonoBehaviour, IPointerClickHandler
{
    public string sceneName;
    public bool isIndoor = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isIndoor)
        {
            SoundManager.Instance.PlayIndoorTransitSound();
        }
        else
        {
            SoundManager.Instance.PlayOutdoorTransitSound();
        }
        CursorManager.Instance.SetDefaultCursor();
        Application.LoadLevel(sceneName);
    }
}
