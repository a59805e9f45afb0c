/*
 * Represents one safe lock. RotateBy spins rotRectTransform around z, and OpenLock and CloseLock
 * move lockRectTransform between openPosY and the y it had at Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeifLockElement : MonoBehaviour
{
    public RectTransform rotRectTransform;

    public bool isOpen = false;

    public RectTransform lockRectTransform;
    public float openPosY = 0.0f;
    private float startingPosY;

    [Space(10)]
    public AudioClip audioClip;
    [Range(0,1)]
    public float volume = 1f;

    void Awake()
    {
        // Captured once so CloseLock can return the lock to this height.
        startingPosY = lockRectTransform.anchoredPosition.y;
    }

    public void RotateBy(float angle)
    {
        Vector3 currentEuler = rotRectTransform.eulerAngles;
        // Adds the angle in degrees to the world z rotation.
        currentEuler.z = currentEuler.z + angle;
        rotRectTransform.eulerAngles = currentEuler;
    }

    public void OpenLock()
    {
        isOpen = true;

        Vector2 currentPos = lockRectTransform.anchoredPosition;
        currentPos.y = openPosY;
        lockRectTransform.anchoredPosition = currentPos;

        // The sound plays on every OpenLock call.
        SoundManager.Instance.PlayOnce(audioClip, volume);
    }

    public void CloseLock()
    {
        isOpen = false;

        Vector2 currentPos = lockRectTransform.anchoredPosition;
        currentPos.y = startingPosY;
        lockRectTransform.anchoredPosition = currentPos;
    }
}
