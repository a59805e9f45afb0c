/*
 * Runs an untangle puzzle in which dots are joined by 25 fixed links, each drawn as a spawned
 * line, and any two links that cross turn red along with their end dots. Awake spawns the lines.
 * Start shows a popup the first time, lays out and colours the lines, and records the dots' start
 * positions for ResetPuzzle. CheckIntersections redraws every line, sets everything green, then
 * marks crossings red. CheckWinCondition fires onWinCondition only when every dot's isOn flag is
 * true.
 */
using UnityEngine;

public class DotsFrameElement : MonoBehaviour
{
    public GameObject linePrefab;
    public Transform lineGroup;
    [Space(10)]
    public float offset = 10;
    [Space(10)]
    public DotElement[] dots;
    public Vector3[] dotPositions;

    [Space(10)]
    public Color redTint;
    public Color greenTint;

    [Space(10)]
    public UnityEngine.Events.UnityEvent onWinCondition;

    /// <summary>
    /// One line per row of links; the 25 here must match the loop bounds in Awake, AdjustLines and
    /// CheckIntersections.
    /// </summary>
    LineElement[] lines = new LineElement[25];
    /// <summary>
    /// Pairs of 1-based dot numbers; the code subtracts 1 to index dots, so the entry {1, 5} joins
    /// dots[0] and dots[4].
    /// </summary>
    int[,] links = new int[,] {
        { 1, 5 },
        { 1, 6 },
        { 1, 15 },
        { 2, 3 },
        { 2, 5 },
        { 2, 9 },
        { 3, 8 },
        { 4, 15 },
        { 4, 6 },
        { 5, 15 },
        { 5, 12 },
        { 5, 11 },
        { 5, 6 },
        { 6, 14 },
        { 6, 13 },
        { 6, 9 },
        { 6, 11 },
        { 7, 15 },
        { 7, 11 },
        { 8, 10 },
        { 8, 12 },
        { 9, 10 },
        { 10, 13 },
        { 11, 14 },
        { 11, 15 },
    };

    DotElement p1, p2, p3, p4;
    /// <summary>
    /// Scratch endpoints shared by AdjustLines and CheckIntersections, overwritten for every link.
    /// </summary>
    Vector2 v1, v2, v3, v4;


    private void Awake()
    {
        for (int i = 0; i < 25; i++)
        {
            GameObject element = GameObject.Instantiate(linePrefab);
            element.transform.SetParent(lineGroup, false);
            lines[i] = element.GetComponent<LineElement>();
        }
    }

    private void Start()
    {
        // The special state makes the intro popup appear only while it is unset, so it shows once.
        if (!SceneStateManager.Instance.GetSpecialState("SC12_LOCK_FIRST_TIME"))
        {
            SceneStateManager.Instance.SetSpecialState("SC12_LOCK_FIRST_TIME");
            SceneUIManager.Instance.ShowInfoPopUp("scene_12_untangle_1");
        }


        AdjustLines();
        CheckIntersections();

        // Save dot positions on Start
        for (int i = 0; i < dots.Length; i++)
        {
            dotPositions[i] = Vector3.zero;
            // World positions are stored because ResetPuzzle restores them through position, not
            // anchoredPosition.
            dotPositions[i] = dots[i]._rectTransform.position;
        }
    }
    
    void AdjustLines()
    {
        for (int i = 0; i < 25; i++)
        {
            v1 = dots[links[i, 0] - 1]._rectTransform.anchoredPosition;
            v2 = dots[links[i, 1] - 1]._rectTransform.anchoredPosition;

            // Each end is pulled inward by offset along the link so the lines stop short of the
            // dot graphics; with offset 10 and dots 100 apart, the drawn segment is 80 long. v2
            // uses the already moved v1, which lies on the same line, so the direction is
            // unchanged.
            v1 = v1 + (v2 - v1).normalized * offset;
            v2 = v2 + (v1 - v2).normalized * offset;

            UtilityTools.AdjustLine(v1, v2, lines[i]._rectTransform);
        }
    }

    public void CheckIntersections()
    {
        // Redraws first so the lines shown match the dot positions being tested.
        AdjustLines();

        // Everything starts green and is only turned red below, so a dot stays red if any of its
        // links crosses another.
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].SetColor(greenTint);
            dots[i].isOn = true;
        }

        for (int i = 0; i < 25; i++)
        {
            lines[i].SetColor(greenTint);
            lines[i].isOn = true;
        }

        // Each unordered pair of links is tested once: i stops at 23 and j starts after i, so the
        // last link only ever appears as j.
        for (int i = 0; i < 24; i++)
        {
            v1 = dots[links[i, 0] - 1]._rectTransform.anchoredPosition;
            v2 = dots[links[i, 1] - 1]._rectTransform.anchoredPosition;

            v1 = v1 + (v2 - v1).normalized * offset;
            v2 = v2 + (v1 - v2).normalized * offset;

            for (int j = i + 1; j < 25; j++)
            {
                // Links that share a dot always meet at that dot; skipping them keeps touching
                // ends from counting as a crossing.
                if (links[i,0] == links[j,0] || links[i, 0] == links[j, 1] || links[i, 1] == links[j, 0] || links[i, 1] == links[j, 1]) continue;

                v3 = dots[links[j, 0] - 1]._rectTransform.anchoredPosition;
                v4 = dots[links[j, 1] - 1]._rectTransform.anchoredPosition;

                // Uses the same inward offset as the drawn lines, so the test matches what is
                // shown.
                v3 = v3 + (v4 - v3).normalized * offset;
                v4 = v4 + (v3 - v4).normalized * offset;


                if (UtilityTools.FasterLineSegmentIntersection(v1, v2, v3, v4))
                {
                    lines[i].SetColor(redTint);
                    lines[i].isOn = false;
                    lines[j].SetColor(redTint);
                    lines[j].isOn = false;

                    dots[links[i, 0] - 1].SetColor(redTint);
                    dots[links[i, 0] - 1].isOn = false;
                    dots[links[i, 1] - 1].SetColor(redTint);
                    dots[links[i, 1] - 1].isOn = false;
                    dots[links[j, 0] - 1].SetColor(redTint);
                    dots[links[j, 0] - 1].isOn = false;
                    dots[links[j, 1] - 1].SetColor(redTint);
                    dots[links[j, 1] - 1].isOn = false;
                }
            }
        }
    }

    public void CheckWinCondition()
    {
        // Any red dot blocks the win; lines are not checked here, but every red line also makes
        // its two end dots red.
        for (int i = 0; i < dots.Length; i++)
        {
            if (!dots[i].isOn) return;
        }

        if (onWinCondition != null) onWinCondition.Invoke();
    }

    public void ResetPuzzle()
    {
        // Restores the saved world positions; CheckIntersections then recolours everything and
        // runs AdjustLines itself.
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i]._rectTransform.position = dotPositions[i];
        }
        AdjustLines();
        CheckIntersections();
    }
}
