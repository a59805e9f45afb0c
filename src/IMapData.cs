/*
 * Exposes map layout read-only: cube and slope positions, slope rotations, rotating objects and
 * player start.
 */
using UnityEngine;

public interface IMapData
{
    Vector3[] CubePos { get; }

    Vector3[] SlopePos { get; }

    Quaternion[] SlopeRot { get; }

    RotatingObject[] RotObj { get; }

    Vector3 PlayerStart { get; }
}
