/*
 * Implements a safe combination lock fed by the wheel's onRotation deltas. Each call turns the
 * current lock; turning the wrong way closes all locks and starts again from the first. Landing on
 * the current target angle opens that lock and moves on to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Seif2Element : MonoBehaviour
{
    public int[] winCondition;
    public int[] directions;

    [Space(10)]
    public SeifLockElement[] seifLockElements;
    public SeifWheelElement seifWheelElement;

    [Space(10)]
    public UnityEvent onWinCondition;

    private int currentLockIdx = 0;

    private float oldAngle = 0;
    private bool isOpen = false;

    public void RotateCurrentLock(float angle)
    {
        // Only the first lock's visibility is checked; after all locks open, isOpen blocks further
        // input.
        if (seifLockElements[0].gameObject.activeInHierarchy == false || isOpen == true)
        {
            return;
        }
        
        // directions holds the required sign per lock, +1 or −1; a zero wheel change reads as +1.
        // For example, if lock 0 needs +1 and the wheel goes from 40 to 30, the change is −10 and
        // every lock resets.
        if (Mathf.Abs(angle) > 0.0f && Mathf.Sign(Mathf.DeltaAngle(oldAngle, seifWheelElement.Angle)) != directions[currentLockIdx])
        {
            oldAngle = seifWheelElement.Angle;
            ResetLocks();
            return;
        }

        oldAngle = seifWheelElement.Angle;
        seifLockElements[currentLockIdx].RotateBy(angle);

        // Compares the wheel's rounded integer angle with the current lock's target, so the wheel
        // must stop exactly on it.
        if (seifWheelElement.Angle == winCondition[currentLockIdx])
        {
            OpenLock();
        }
    }

    private void ResetLocks()
    {
        Debug.Log("ResetLocks");
        for (int i = 0; i < seifLockElements.Length; ++i)
        {
            seifLockElements[i].CloseLock();
        }

        currentLockIdx = 0;
    }

    private void OpenLock()
    {
        Debug.Log("OpenLock " + currentLockIdx);
        seifLockElements[currentLockIdx].OpenLock();
        currentLockIdx++;

        // After the last lock opens, onWinCondition fires once and isOpen stops further rotation.
        if (currentLockIdx >= seifLockElements.Length)
        {
            if (onWinCondition != null)
            {
                onWinCondition.Invoke();
            }

            isOpen = true;
        }   
    }
}
