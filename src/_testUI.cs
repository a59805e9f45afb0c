/*
 * Buttons that rotate the scene, raise or lower the lift and turn it, each animated with an iTween
 * value tween over one second. Each action is refused while the player is walking. It turns off
 * its own buttons until the tween completes, then updates its flag and rebuilds the walk links
 * through PathElement. isRotated and isUp change only on completion, so during a tween they still
 * describe the old pose.
 */
using UnityEngine;
using UnityEngine.UI;
using static PathElement;

public class _testUI : MonoBehaviour
{
    public Button rotationSceneBttn;
    public GameObject sceneCenterObj;
    public bool isRotated;

    [Space(10)]
    public Button upDownLiftBttn;
    public int minLiftY;
    public int maxLiftY;
    public GameObject liftObject;
    public bool isUp;

    [Space(10)]
    public Button leftRotBttn;
    public Button rightRotBttn;

    [Space(10)]
    public PathElement pathElement;


    public void RotateScene()
    {
        if (pathElement.player.isMoving)
            return;

        rotationSceneBttn.interactable = false;

        if (isRotated)
        {
            // The start angle is always 0 or 90, not the object's current angle, so the tween
            // expects the scene to be at rest at one of those angles.
            iTween.ValueTo(gameObject, iTween.Hash("from", 90, "to", 0, "time", 1, "easetype", iTween.EaseType.easeInOutCubic,
                                                    "onupdate", "UpdateRotateSceneValue", "oncomplete", "OnRotateSceneComplete"));
        }
        else
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 90, "time", 1, "easetype", iTween.EaseType.easeInOutCubic,
                                                    "onupdate", "UpdateRotateSceneValue", "oncomplete", "OnRotateSceneComplete"));
        }
    }

    private void UpdateRotateSceneValue(float value)
    {
        sceneCenterObj.transform.localEulerAngles = new Vector3(0.0f, value, 0.0f);
    }

    private void OnRotateSceneComplete()
    {
        // The links are switched only after the rotation has finished, so no path uses the new
        // layout while the scene is still turning.
        isRotated = !isRotated;
        rotationSceneBttn.interactable = true;

        pathElement.SetStaticLinks(isRotated);
    }

    public void UpDownLift()
    {
        if (pathElement.player.isMoving)
            return;

        upDownLiftBttn.interactable = false;

        if (isUp)
        {
            // Starts from the lift's current local y and moves it to minLiftY or maxLiftY; x and z
            // are set to 0 on each update.
            iTween.ValueTo(gameObject, iTween.Hash("from", liftObject.transform.localPosition.y, "to", minLiftY, "time", 1, "easetype", iTween.EaseType.easeInOutCubic,
                                                    "onupdate", "UpdateLiftPosition", "oncomplete", "OnLiftPositionComplete"));
        }
        else
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", liftObject.transform.localPosition.y, "to", maxLiftY, "time", 1, "easetype", iTween.EaseType.easeInOutCubic,
                                                    "onupdate", "UpdateLiftPosition", "oncomplete", "OnLiftPositionComplete"));
        }
    }

    private void UpdateLiftPosition(float value)
    {
        liftObject.transform.localPosition = new Vector3(0.0f, value, 0.0f);
    }

    private void OnLiftPositionComplete()
    {
        isUp = !isUp;
        upDownLiftBttn.interactable = true;

        UpdateLinks();
    }

    public void RotateLift(float angle)
    {
        if (pathElement.player.isMoving)
            return;

        leftRotBttn.interactable = false;
        rightRotBttn.interactable = false;

        // Turns by angle from the current y. Example: y = 270 with angle 90 tweens to 360, which
        // reads back as 0 because Unity returns local Euler angles in the 0 to 360 range.
        iTween.ValueTo(gameObject, iTween.Hash("from", liftObject.transform.localEulerAngles.y, "to", liftObject.transform.localEulerAngles.y + angle, "time", 1, "easetype", iTween.EaseType.easeInOutCubic,
                                                    "onupdate", "UpdateLiftAngle", "oncomplete", "OnLiftAngleComplete"));
    }

    private void UpdateLiftAngle(float value)
    {
        liftObject.transform.localEulerAngles = new Vector3(0.0f, value, 0.0f);
    }

    private void OnLiftAngleComplete()
    {
        leftRotBttn.interactable = true;
        rightRotBttn.interactable = true;

        UpdateLinks();
    }

    /// <summary>
    /// Rounds the lift's y angle to a whole degree and picks a layout from it and from isUp; for
    /// example, 89.7 while down rounds to 90 and gives L1_90. An angle that rounds to none of 0,
    /// 90, 180 or 270 changes no links. Down at 180 and up at 270 give NONE, which only clears the
    /// lift links.
    /// </summary>
    public void UpdateLinks()
    {
        if (!isUp)
        {
            if(Mathf.RoundToInt(liftObject.transform.localEulerAngles.y) == 0)
            {
                pathElement.SetLinks(LinkType.L1_0);
            }
            if (Mathf.RoundToInt(liftObject.transform.localEulerAngles.y) == 90)
            {
                pathElement.SetLinks(LinkType.L1_90);
            }
            if (Mathf.RoundToInt(liftObject.transform.localEulerAngles.y) == 180)
            {
                pathElement.SetLinks(LinkType.NONE);
            }
            if (Mathf.RoundToInt(liftObject.transform.localEulerAngles.y) == 270)
            {
                pathElement.SetLinks(LinkType.L1_270);
            }
        }
        else
        {
            if (Mathf.RoundToInt(liftObject.transform.localEulerAngles.y) == 0)
            {
                pathElement.SetLinks(LinkType.L2_0);
            }
            if (Mathf.RoundToInt(liftObject.transform.localEulerAngles.y) == 90)
            {
                pathElement.SetLinks(LinkType.L2_90);
            }
            if (Mathf.RoundToInt(liftObject.transform.localEulerAngles.y) == 180)
            {
                pathElement.SetLinks(LinkType.L2_180);
            }
            if (Mathf.RoundToInt(liftObject.transform.localEulerAngles.y) == 270)
            {
                pathElement.SetLinks(LinkType.NONE);
            }
        }
    }
}
