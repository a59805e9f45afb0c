/*
 * Holds the walkable graph of PathLinkElement tiles and the player who walks it. The links are
 * changed as the lift and scene move, and position corrections are applied at certain crossings.
 * Static fields hold the single instance, the player and the tile the player stands on, so
 * PathLinkElement and PlayerElement can reach them without references. SetLinks and BreakLinks
 * rewire the tiles next to the lift for each lift orientation, SetStaticLinks switches the links
 * that depend on scene rotation, and Reset puts the scene and all links back to their starting
 * layout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PathElement : MonoBehaviour
{
    /// <summary>
    /// One link layout per lift position; _testUI maps the lift's height and its rounded y angle to
    /// one of these, and NONE leaves the lift unconnected.
    /// </summary>
    public enum LinkType
    {
        NONE,
        L1_0,
        L1_90,
        L1_270,
        L2_0,
        L2_90,
        L2_180
    }

    /// <summary>
    /// Set in Awake and read by the static CheckSpecialCases; it holds the most recently awakened
    /// PathElement.
    /// </summary>
    private static PathElement instance;

    private static PathLinkElement _currentLink;
    public static PathLinkElement currentLink
    {
        get => _currentLink;
        // Assigning a tile also parents the player under it, so the player moves with that tile
        // when the lift or scene moves. playerElement must already be set, which is why Init
        // assigns it first.
        set
        {
            _currentLink = value;
            playerElement.transform.SetParent(value.transform);
        }
    }

    public static PlayerElement playerElement;

    public PathLinkElement startLink;
    public PlayerElement player;

    [Header("L0, L4")]
    public PathLinkElement[] liftMargins;
    [Header("C04, C07, C11, C12")]
    public PathLinkElement[] margins;
    [Header("C10, C11, C18, C19, C21, C22")]
    public PathLinkElement[] staticMargins;
    [Header("C09, C10, C11, C18, C19, C21, C22")]
    public PathLinkElement[] specCases;

    /// <summary>
    /// The layout that is currently wired. It starts as NONE, so the first BreakLinks has nothing
    /// to undo.
    /// </summary>
    private LinkType oldLinkType;

    [Space(10)]
    public GameObject rootObj;
    public GameObject liftObj;
    public _testUI testUI;





    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        Init();
    }

    public static void SetPath(List<PathLinkElement> path)
    {
        playerElement.SetPath(path);
    }

    /// <summary>
    /// Applies the fixed adjustments for specCases pairs when the player steps from one tile to the
    /// next. Setting transform.position jumps the player straight to a warp point above a tile.
    /// Setting target only changes where the current step heads. Pairs not listed are left alone.
    /// specCases needs at least 7 entries.
    /// </summary>
    public static void CheckSpecialCases(PathLinkElement from, PathLinkElement to)
    {
        if (from == instance.specCases[1] && to == instance.specCases[2])
        {
            playerElement.transform.position = instance.specCases[2].warpObj.transform.position + Vector3.up;
        }
        else if (from == instance.specCases[2] && to == instance.specCases[1])
        {
            playerElement.target = instance.specCases[2].warpObj.transform.position + Vector3.up;
        }
        else if (from == instance.specCases[1] && to == instance.specCases[0])
        {
            playerElement.transform.position = instance.specCases[1].transform.position + Vector3.up;
        }
        else if (from == instance.specCases[3] && to == instance.specCases[4])
        {
            playerElement.target = instance.specCases[3].warpObj.transform.position + Vector3.up;
        }
        else if (from == instance.specCases[4] && to == instance.specCases[3])
        {
            playerElement.transform.position = instance.specCases[3].warpObj.transform.position + Vector3.up;
        }
        else if (from == instance.specCases[5] && to == instance.specCases[6])
        {
            playerElement.transform.position = instance.specCases[6].warpObj.transform.position + Vector3.up;
        }
        else if (from == instance.specCases[6] && to == instance.specCases[5])
        {
            playerElement.target = instance.specCases[6].warpObj.transform.position + Vector3.up;
        }
    }

    /// <summary>
    /// BreakLinks runs first and uses oldLinkType to clear only the previous layout's links, then
    /// the new layout writes its links in both directions. Example: going from L1_0 to L1_90 clears
    /// four links, then sets liftMargins[0].fTL and margins[1].lTL. NONE only clears.
    /// </summary>
    public void SetLinks(LinkType linkType)
    {
        BreakLinks();

        switch (linkType)
        {
            case LinkType.L1_0:
                liftMargins[0].fTL = margins[0];
                margins[0].bTL = liftMargins[0];
                liftMargins[1].rTL = margins[1];
                margins[1].lTL = liftMargins[1];
                break;
            case LinkType.L1_90:
                liftMargins[0].fTL = margins[1];
                margins[1].lTL = liftMargins[0];
                break;
            case LinkType.L1_270:
                liftMargins[1].rTL = margins[0];
                margins[0].bTL = liftMargins[1];
                break;
            case LinkType.L2_0:
                liftMargins[1].rTL = margins[3];
                margins[3].lTL = liftMargins[1];
                break;
            case LinkType.L2_90:
                liftMargins[0].fTL = margins[3];
                margins[3].lTL = liftMargins[0];
                liftMargins[1].rTL = margins[2];
                margins[2].fTL = liftMargins[1];
                break;
            case LinkType.L2_180:
                liftMargins[0].rTL = margins[2];
                margins[2].fTL = liftMargins[0];
                break;
        }

        oldLinkType = linkType;
    }

    /// <summary>
    /// Clears only the links that the layout in oldLinkType set; it does not change oldLinkType
    /// itself.
    /// </summary>
    public void BreakLinks()
    {
        switch (oldLinkType)
        {
            case LinkType.L1_90:
                liftMargins[0].fTL = null;
                margins[1].lTL = null;
                break;
            case LinkType.L1_270:
                liftMargins[1].rTL = null;
                margins[0].bTL = null;
                break;
            case LinkType.L1_0:
                liftMargins[0].fTL = null;
                margins[0].bTL = null;
                liftMargins[1].rTL = null;
                margins[1].lTL = null;
                break;
            case LinkType.L2_0:
                liftMargins[1].rTL = null;
                margins[3].lTL = null;
                break;
            case LinkType.L2_90:
                liftMargins[0].fTL = null;
                margins[3].lTL = null;
                liftMargins[1].rTL = null;
                margins[2].fTL = null;
                break;
            case LinkType.L2_180:
                liftMargins[0].rTL = null;
                margins[2].fTL = null;
                break;
        }
    }

    /// <summary>
    /// rotated true removes the link between staticMargins 0 and 1 and joins 2 with 3 and 4 with 5.
    /// rotated false does the opposite. staticMargins needs at least 6 entries.
    /// </summary>
    public void SetStaticLinks(bool rotated)
    {
        if (rotated)
        {
            staticMargins[0].fTL = null;
            staticMargins[1].bTL = null;

            staticMargins[2].lTL = staticMargins[3];
            staticMargins[3].rTL = staticMargins[2];

            staticMargins[4].lTL = staticMargins[5];
            staticMargins[5].rTL = staticMargins[4];
        }
        else
        {
            staticMargins[0].fTL = staticMargins[1];
            staticMargins[1].bTL = staticMargins[0];

            staticMargins[2].lTL = null;
            staticMargins[3].rTL = null;

            staticMargins[4].lTL = null;
            staticMargins[5].rTL = null;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        if (currentLink != null)
        {
            Gizmos.DrawWireSphere(currentLink.transform.position + Vector3.up, 0.35f);

        }
    }

    /// <summary>
    /// Puts the player on startLink, parents it there and places it one unit above the tile.
    /// </summary>
    private void Init()
    {
        playerElement = player;

        currentLink = startLink;

        player.transform.position = currentLink.transform.position + Vector3.up;
    }

    /// <summary>
    /// Restores the root, puts the lift at its rest pose and resets the flags _testUI keeps.
    /// UpdateLinks then reads the lift at y = 180 while it is down, which maps to NONE, so SetLinks
    /// clears every lift link from before.
    /// </summary>
    public void Reset()
    {
        Init();

        rootObj.transform.localPosition = Vector3.zero;
        rootObj.transform.localRotation = Quaternion.identity;
        liftObj.transform.localPosition = Vector3.zero;
        liftObj.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);

        testUI.isRotated = false;
        SetStaticLinks(false);

        testUI.isUp = false;
        testUI.UpdateLinks();
    }
}
