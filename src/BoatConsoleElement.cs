/*
 * Steers two boats through a grid maze in lockstep. Each direction button turns both boats to face
 * that way, then moves each one cell unless its own cell has a wall on that side. The byte table
 * holds the walls, and c1_i/c1_j and c2_i/c2_j track each boat's row and column alongside its
 * anchored position. Buttons stay locked while tweens run, and once both boats reach their goal
 * cells the console raises onAnimationEnd.
 */
using UnityEngine;
using UnityEngine.Events;

public class BoatConsoleElement : MonoBehaviour
{
    public Transform boat1;
    public Transform boat2;
    public UnityEvent onAnimationEnd;
    public GameObject buttonsGroup;
    public string submarineSpecialState;

    private CanvasGroup btnCanvas;
    /// <summary>
    /// These are the start cells (row, column) for boat 1; Start and Reset copy them into c1_i and
    /// c1_j.
    /// </summary>
    private int sboat1_i= 9;
    private int sboat1_j=5;

    private int c1_i = 0;
    private int c1_j = 0;
    private Vector2 sPos1;

    private int sboat2_i = 9;
    private int sboat2_j= 15;

    private int c2_i = 0;
    private int c2_j = 0;
    private Vector2 sPos2;

    /// <summary>
    /// Reset returns this to 1, which matches the zero z rotation Reset applies, since Rotate maps
    /// 1 to 360 degrees.
    /// </summary>
    private int currentDir = 1; //0 - init, 1 - top, 2 - right, 3 - bottom, 4 - left

    [Space(10)]
    public UIZoomer uiZoomer;
    public GameObject uiZoomerInfoObj;

    /// <summary>
    /// This is the distance in anchored units of one step; on-screen positions stay in line with
    /// the indices only if it equals the cell pitch.
    /// </summary>
    public float moveStep = 28;

    /// <summary>
    /// Rows 0..9 and columns 0..19 are indexed [row, column]; the Has...Border methods read bit
    /// 0x01 as top, 0x02 right, 0x04 bottom and 0x08 left.
    /// </summary>
    private byte[,] labyrinth = new byte[10, 20]{
            {0xd,0x3,0x9,0x3,0xb,0x9,0x3,0x9,0x5,0x3,0x9,0x3,0x9,0x5,0x7,0x9,0x5,0x3,0xd,0x3},
            {0x9,0x2,0xa,0xc,0x6,0xa,0xa,0xc,0x3,0xe,0xa,0xa,0xc,0x3,0x9,0x6,0xb,0x8,0x5,0x6},
            {0xa,0xe,0xc,0x3,0xb,0xa,0xc,0x3,0xc,0x3,0xe,0xc,0x3,0xa,0x8,0x3,0xc,0x6,0x9,0x7},
            {0xc,0x5,0x5,0x4,0x4,0x6,0xb,0xa,0xb,0xa,0x9,0x3,0xa,0xa,0xa,0x8,0x5,0x7,0x8,0x3},
            {0x9,0x5,0x5,0x5,0x3,0x9,0x4,0x6,0xa,0xa,0xa,0xc,0x6,0xa,0xa,0xc,0x5,0x5,0x2,0xe},
            {0xc,0x5,0x5,0x3,0xe,0x8,0x7,0x9,0x4,0x2,0xa,0x9,0x3,0xa,0xc,0x3,0x9,0x3,0xc,0x3},
            {0x9,0x1,0x5,0x4,0x3,0x8,0x3,0x8,0x7,0xa,0x8,0x6,0xe,0xa,0x9,0x6,0xa,0xa,0x9,0x6},
            {0xe,0xc,0x5,0x3,0xc,0x2,0xe,0xc,0x3,0xa,0x8,0x5,0x3,0xa,0xc,0x3,0xa,0xe,0xc,0x3},
            {0x9,0x5,0x7,0x8,0x3,0x8,0x5,0x3,0xe,0xa,0xa,0xd,0x6,0xa,0x9,0x6,0xc,0x3,0xb,0xa},
            {0xc,0x5,0x5,0x6,0xe,0xc,0x7,0xc,0x5,0x6,0xc,0x5,0x5,0x4,0x6,0xd,0x5,0x4,0x4,0x6},
    };

    void Start()
    {
        c1_i = sboat1_i;
        c1_j = sboat1_j;
        sPos1 = (boat1 as RectTransform).anchoredPosition;

        c2_i = sboat2_i;
        c2_j = sboat2_j;
        sPos2 = (boat2 as RectTransform).anchoredPosition;

        // This CanvasGroup gates button input: every accepted press disables it, and MoveToFinish
        // or Reset enables it again.
        btnCanvas = buttonsGroup.GetComponent<CanvasGroup>();
    }

    public void BtnClick(int dir)
    {
        // Presses before the special state is set do nothing and leave the buttons interactable.
        if (!SceneStateManager.Instance.GetSpecialState(submarineSpecialState))
            return;

        // The buttons in the group stop taking presses until the turn and step finish.
        btnCanvas.interactable = false;

        // Direction 0 resets the console; 1 to 4 are top, right, bottom and left.
        if (dir == 0)
            Reset();
        else
            Rotate(dir);
    }

    private void Rotate(int desiredDir)
    {
        // If the boats already face this way, they step at once without turning.
        if (desiredDir == currentDir)
        {
            currentDir = desiredDir;

            MoveTo();

            return;
        }

        currentDir = desiredDir;
        // Maps the direction to a z angle: 1 gives 360, 2 gives 270, 3 gives 180 and 4 gives 90.
        int angle = (4 - currentDir + 1) * 90;

        // DeltaAngle gives the signed shortest turn in [-180, 180]. Facing 0, direction 3 gives
        // 180 and takes 1 second, while direction 2 gives -90 and takes 0.5.
        float rotAngle = Mathf.DeltaAngle(boat1.localEulerAngles.z, angle);
        float time = 0.5f;
        if (rotAngle > 90)
            time = 1;

        float targetAngle = UtilityTools.NextAngle(boat1.localEulerAngles.z, angle);

        // The turn rotates both boats through UpdateRotate and then calls MoveTo, so every turn
        // ends with one step attempt.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", boat1.localEulerAngles.z,
            "to", targetAngle,
            "time", time,
            "easetype", iTween.EaseType.easeOutCubic,
            "onupdate", "UpdateRotate",
            "oncomplete", "MoveTo")
        );       
    }

    private void MoveTo()
    {
        float startPos = 0;

        bool hasMovable = false;

        // Each boat is tested against the wall of its own cell, so one can be blocked while the
        // other moves. The indices change when the tween starts, not when it ends.
        switch (currentDir)
        {
            case 0:
                Reset();
                break;
            case 1:
                //check forward
                if(!HasTopBorder(labyrinth[c1_i,c1_j]))
                {
                    // Moving up raises y by moveStep and lowers the row index by one; moving down
                    // mirrors this.
                    startPos = (boat1 as RectTransform).anchoredPosition.y;
                    iTween.ValueTo(gameObject, iTween.Hash(
                        "from", startPos,
                        "to", startPos + moveStep,
                        "time", 0.5f,
                        "easetype", iTween.EaseType.easeOutCubic,
                        "onupdate", "MoveToUpDownBoat1",
                        "oncomplete", "MoveToFinish")
                    );

                    c1_i--;
                    hasMovable = true;
                }
                if (!HasTopBorder(labyrinth[c2_i, c2_j]))
                {
                    startPos = (boat2 as RectTransform).anchoredPosition.y;

                    iTween.ValueTo(gameObject, iTween.Hash(
                       "from", startPos,
                       "to", startPos + moveStep,
                       "time", 0.5f,
                       "easetype", iTween.EaseType.easeOutCubic,
                       "onupdate", "MoveToUpDownBoat2",
                       "oncomplete", "MoveToFinish")
                   );

                    c2_i--;
                    hasMovable = true;
                }

                break;


            case 3:
                // Move Down
                if (!HasBottomBorder(labyrinth[c1_i, c1_j]))
                {
                    startPos = (boat1 as RectTransform).anchoredPosition.y;
                    iTween.ValueTo(gameObject, iTween.Hash(
                        "from", startPos,
                        "to", startPos - moveStep,
                        "time", 0.5f,
                        "easetype", iTween.EaseType.easeOutCubic,
                        "onupdate", "MoveToUpDownBoat1",
                        "oncomplete", "MoveToFinish")
                    );

                    c1_i++;
                    hasMovable = true;
                }

                if (!HasBottomBorder(labyrinth[c2_i, c2_j]))
                {
                    startPos = (boat2 as RectTransform).anchoredPosition.y;

                    iTween.ValueTo(gameObject, iTween.Hash(
                       "from", startPos,
                       "to", startPos - moveStep,
                       "time", 0.5f,
                       "easetype", iTween.EaseType.easeOutCubic,
                       "onupdate", "MoveToUpDownBoat2",
                       "oncomplete", "MoveToFinish")
                   );

                    c2_i++;
                    hasMovable = true;
                }

                break;


            case 2:
                //move to right
                if (!HasRightBorder(labyrinth[c1_i, c1_j]))
                {
                    // Moving right adds to x and to the column index, and moving left subtracts
                    // from both.
                    startPos = (boat1 as RectTransform).anchoredPosition.x;
                    iTween.ValueTo(gameObject, iTween.Hash(
                        "from", startPos,
                        "to", startPos + moveStep,
                        "time", 0.5f,
                        "easetype", iTween.EaseType.easeOutCubic,
                        "onupdate", "MoveToRightLeftBoat1",
                        "oncomplete", "MoveToFinish")
                    );

                    c1_j++;
                    hasMovable = true;
                }

                if (!HasRightBorder(labyrinth[c2_i, c2_j]))
                {
                    startPos = (boat2 as RectTransform).anchoredPosition.x;

                    iTween.ValueTo(gameObject, iTween.Hash(
                       "from", startPos,
                       "to", startPos + moveStep,
                       "time", 0.5f,
                       "easetype", iTween.EaseType.easeOutCubic,
                       "onupdate", "MoveToRightLeftBoat2",
                       "oncomplete", "MoveToFinish")
                   );

                    c2_j++;
                    hasMovable = true;
                }

                break;


            case 4:
                //move to left
                if (!HasLeftBorder(labyrinth[c1_i, c1_j]))
                {
                    startPos = (boat1 as RectTransform).anchoredPosition.x;
                    iTween.ValueTo(gameObject, iTween.Hash(
                        "from", startPos,
                        "to", startPos - moveStep,
                        "time", 0.5f,
                        "easetype", iTween.EaseType.easeOutCubic,
                        "onupdate", "MoveToRightLeftBoat1",
                        "oncomplete", "MoveToFinish")
                    );

                    c1_j--;
                    hasMovable = true;
                }

                if (!HasLeftBorder(labyrinth[c2_i, c2_j]))
                {
                    startPos = (boat2 as RectTransform).anchoredPosition.x;

                    iTween.ValueTo(gameObject, iTween.Hash(
                       "from", startPos,
                       "to", startPos - moveStep,
                       "time", 0.5f,
                       "easetype", iTween.EaseType.easeOutCubic,
                       "onupdate", "MoveToRightLeftBoat2",
                       "oncomplete", "MoveToFinish")
                   );

                    c2_j--;
                    hasMovable = true;
                }

                break;

            // Any direction outside 1 to 4 resets the console.
            default:
                Reset();
                break;
        }

        // The goal is row 0, column 4 for boat 1 and row 0, column 14 for boat 2. The freshly
        // updated indices are tested, so this fires as the last step begins.
        if (c1_i == 0 && c1_j == 4 && c2_i == 0 && c2_j == 14)
        {
            btnCanvas.interactable = true;
            OnConsoleComplete();
        }

        // If no tween was started, nothing would call MoveToFinish, so it is called here to unlock
        // the buttons.
        if (!hasMovable)
            MoveToFinish();
    }

    /// <summary>
    /// This is the oncomplete target of every step tween, so it runs once for each boat that moved.
    /// </summary>
    private void MoveToFinish()
    {
        btnCanvas.interactable = true;
    }

    /// <summary>
    /// Snaps both boats back to their start positions, zero rotation and start cells with no
    /// animation, then faces them up and unlocks the buttons.
    /// </summary>
    private void Reset()
    {
        (boat1 as RectTransform).anchoredPosition = sPos1;
        (boat2 as RectTransform).anchoredPosition = sPos2;

        boat1.eulerAngles =  Vector3.zero;
        boat2.eulerAngles = Vector3.zero;

        c1_i = sboat1_i;
        c1_j = sboat1_j;

        c2_i = sboat2_i;
        c2_j = sboat2_j;

        currentDir = 1;
        btnCanvas.interactable = true;
    }

    /// <summary>
    /// These onupdate targets each write one axis of a boat's anchored position and keep the other
    /// axis.
    /// </summary>
    private void MoveToUpDownBoat1(float y)
    {
        Vector2 v2 = (boat1 as RectTransform).anchoredPosition;
        v2.y = y;
        (boat1 as RectTransform).anchoredPosition = v2;
    }

    private void MoveToUpDownBoat2(float y)
    {
        Vector2 v2 = (boat2 as RectTransform).anchoredPosition;
        v2.y = y;
        (boat2 as RectTransform).anchoredPosition = v2;
    }

    private void MoveToRightLeftBoat1(float x)
    {
        Vector2 v2 = (boat1 as RectTransform).anchoredPosition;
        v2.x = x;
        (boat1 as RectTransform).anchoredPosition = v2;
    }

    private void MoveToRightLeftBoat2(float x)
    {
        Vector2 v2 = (boat2 as RectTransform).anchoredPosition;
        v2.x = x;
        (boat2 as RectTransform).anchoredPosition = v2;
    }

    /// <summary>
    /// Both boats get the same angle, so they turn together.
    /// </summary>
    private void UpdateRotate(float angle)
    {
        Vector3 v3 = Vector3.zero;
        v3.z = angle;
        boat1.eulerAngles = v3;
        boat2.eulerAngles = v3;
    }


    /// <summary>
    /// Each wall test checks one bit of a cell's byte.
    /// </summary>
    private bool HasTopBorder(byte b)
    {
        return (b & 0x01) == 0x01;
    }
    private bool HasRightBorder(byte b)
    {
        return (b & 0x02) == 0x02;
    }
    private bool HasBottomBorder(byte b)
    {
        return (b & 0x04) == 0x04;
    }
    private bool HasLeftBorder(byte b)
    {
        return (b & 0x08) == 0x08;
    }

    public void OnConsoleComplete()
    {
        if (onAnimationEnd != null)
            onAnimationEnd.Invoke();

        SceneUIManager.Instance.SetActiveEventSystem(false);
    }

    private void OnEnable()
    {
        CheckPuzzleActive();
    }
    /// <summary>
    /// The puzzle counts as active only while the buttons group is active in the hierarchy and the
    /// special state is set; the zoomer and the info object follow that result.
    /// </summary>
    public void CheckPuzzleActive()
    {
        if (buttonsGroup.activeInHierarchy && SceneStateManager.Instance.GetSpecialState(submarineSpecialState))
        {
            uiZoomer.SetPuzzleActive();
            uiZoomerInfoObj.SetActive(true);
        }
        else
        {
            uiZoomer.SetPuzzleInactive();
            uiZoomerInfoObj.SetActive(false);
        }
    }
}
