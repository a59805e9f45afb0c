/*
 * A tile in the walk graph, with up to four neighbours: fTL, bTL, lTL and rTL. Clicking a tile
 * runs a depth-first search from the player's current tile to it and hands the route to the
 * player. Links are set from outside, mostly by PathElement, and the gizmos show in the editor
 * which links are present.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PathLinkElement : MonoBehaviour, IPointerClickHandler
{
    public PathLinkElement fTL;
    public PathLinkElement bTL;
    public PathLinkElement lTL;
    public PathLinkElement rTL;

    public GameObject warpObj;

    /// <summary>
    /// When no route is found, every tile added during the search is removed again, so the player
    /// gets an empty list. It then either stays put or goes back to the tile it left.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        List<PathLinkElement> path = new List<PathLinkElement>();
        PathElement.currentLink.GetPath(this, ref path, 0);

        PathElement.SetPath(path);
    }

    /// <summary>
    /// Depth-first search that tries the neighbours in the order f, b, l, r and keeps the first
    /// route that succeeds, which need not be the shortest. path holds the current chain:
    /// path.Contains stops loops, and a tile that leads nowhere removes itself before returning
    /// false. Called with depth 0, the first tile runs at depth 1.
    /// </summary>
    public bool GetPath(PathLinkElement destLink, ref List<PathLinkElement> path, int depth)
    {
        depth++;
        // Past 100 nested calls the search stops and returns true, without adding this tile, and
        // the callers keep the chain built so far.
        if (depth > 100)
        {
            return true;
        }

        path.Add(this);
        Debug.Log("+ " + this);

        if (this == destLink)
        {
            return true;
        }

        bool found = false;


        if (fTL != null && !found && !path.Contains(fTL))
        {
            found = fTL.GetPath(destLink, ref path, depth);
        }
        if (bTL != null && !found && !path.Contains(bTL))
        {
            found = bTL.GetPath(destLink, ref path, depth);
        }
        if (lTL != null && !found && !path.Contains(lTL))
        {
            found = lTL.GetPath(destLink, ref path, depth);
        }
        if (rTL != null && !found && !path.Contains(rTL))
        {
            found = rTL.GetPath(destLink, ref path, depth);
        }


        if (!found)
        {
            path.Remove(this);
            Debug.Log("- " + this);
        }

        return found;
    }

    /// <summary>
    /// Each connector cube is green when that neighbour is set and white when it is empty, placed
    /// in the tile's forward, back, left or right direction.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.75f);
        Gizmos.DrawSphere(transform.position + Vector3.up * 0.5f, 0.25f);

        Gizmos.color = new Color(0.0f, 1.0f, 0.0f, 0.75f);
        if (fTL == null)
        {
            Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.75f);
        }
        Gizmos.DrawCube(transform.position + Vector3.up * 0.5f + Vector3.forward * 0.5f, Vector3.one * 0.15f);

        Gizmos.color = new Color(0.0f, 1.0f, 0.0f, 0.75f);
        if (bTL == null)
        {
            Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.75f);
        }
        Gizmos.DrawCube(transform.position + Vector3.up * 0.5f - Vector3.forward * 0.5f, Vector3.one * 0.15f);

        Gizmos.color = new Color(0.0f, 1.0f, 0.0f, 0.75f);
        if (lTL == null)
        {
            Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.75f);
        }
        Gizmos.DrawCube(transform.position + Vector3.up * 0.5f - Vector3.right * 0.5f, Vector3.one * 0.15f);

        Gizmos.color = new Color(0.0f, 1.0f, 0.0f, 0.75f);
        if (rTL == null)
        {
            Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.75f);
        }
        Gizmos.DrawCube(transform.position + Vector3.up * 0.5f + Vector3.right * 0.5f, Vector3.one * 0.15f);
    }
}
