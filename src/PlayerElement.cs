/*
 * Walks the player through a list of tiles, one step at a time. SetPath loads a route and aims at
 * its first tile. Update moves toward target at speed units per second. On arrival,
 * CheckNextWayPoint snaps the player onto the tile, makes it PathElement.currentLink, and aims at
 * the next tile. Each step calls PathElement.CheckSpecialCases before moving, so warps happen as a
 * step starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerElement : MonoBehaviour
{
    /// <summary>
    /// True while a step is in progress; _testUI refuses lift and scene moves while it is set.
    /// </summary>
    public bool isMoving = false;
    public float speed = 1.0f;

    public Vector3 target { get; set; }

    private List<PathLinkElement> path = new List<PathLinkElement>();

    private void Update()
    {
        Move();
    }

    private void Move()
    {
        if(isMoving)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);

            // Within 0.1 units counts as arrived. CheckNextWayPoint then snaps the position
            // exactly onto the tile.
            if((transform.position - target).magnitude < 0.1f)
            {
                isMoving = false;
                CheckNextWayPoint();
            }
        }
    }

    public void SetPath(List<PathLinkElement> _path)
    {
        path.Clear();
        path.AddRange(_path);
        // The search starts from the current tile, so its first entry is usually where the player
        // stands. Example: [A, B, C] while on A becomes [B, C], with target above B.
        if (path.Count > 0 && PathElement.currentLink == path[0])
        {
            path.RemoveAt(0);
        }

        if (path.Count > 0)
        {
            target = path[0].transform.position + Vector3.up;
            PathElement.CheckSpecialCases(PathElement.currentLink, path[0]);
            isMoving = true;
        }
        else if (isMoving)
        {
            // No route while between tiles: the player walks back to the tile it left.
            path.Add(PathElement.currentLink);
            target = PathElement.currentLink.transform.position + Vector3.up;
        }
    }

    private void CheckNextWayPoint()
    {
        // Assumes path is not empty; every step that sets isMoving either has a tile in path or
        // adds one.
        PathElement.currentLink = path[0];
        transform.position = PathElement.currentLink.transform.position + Vector3.up;
        path.RemoveAt(0);

        if (path.Count > 0)
        {
            target = path[0].transform.position + Vector3.up;
            PathElement.CheckSpecialCases(PathElement.currentLink, path[0]);
            isMoving = true;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        for (int i = 0; i < path.Count; i++)
        {
            Gizmos.DrawWireSphere(path[i].transform.position + Vector3.up, 0.25f);
        }
    }
}
