/*
 * Checks the geometry helpers in UtilityTools. It covers when two segments count as crossing,
 * full-turn angles about an axis, short-way steps between angles, and sizing, turning and placing
 * a RectTransform as a line between two points.
 */
using UnityEngine;
using Xunit;

// The geometry rules the untangle, dial and handle puzzles rest on.
public class PuzzleRulesTests
{
    static Vector2 V(float x, float y) => new Vector2(x, y);

    [Fact]
    public void SegmentsCrossOnlyWhenBothMeetAndParallelNever()
    {
        // The vertical segment crosses the horizontal one at (1, 0), inside both segments.
        Assert.True(UtilityTools.FasterLineSegmentIntersection(V(0, 0), V(2, 0), V(1, -1), V(1, 1)));
        Assert.True(UtilityTools.FasterLineSegmentIntersection(V(0, 0), V(2, 0), V(2, 0), V(2, 3))); // touching end counts
        Assert.False(UtilityTools.FasterLineSegmentIntersection(V(0, 0), V(2, 0), V(0, 1), V(2, 1))); // parallel
        Assert.False(UtilityTools.FasterLineSegmentIntersection(V(0, 0), V(2, 0), V(3, -1), V(3, 1))); // past p2
        Assert.False(UtilityTools.FasterLineSegmentIntersection(V(0, 0), V(2, 0), V(1, 1), V(1, 3))); // past p3-p4
    }

    [Fact]
    public void AnglesWrapToFullTurnAndTurnTheShortWay()
    {
        // With back as the axis, up measured from right gives 90 and its opposite gives 270, so
        // results run over the full 0 to 360 instead of folding at 180.
        Assert.Equal(90f, UtilityTools.Angle360(Vector3.up, Vector3.right, Vector3.back), 3);
        Assert.Equal(270f, UtilityTools.Angle360(-Vector3.up, Vector3.right, Vector3.back), 3);
        Assert.Equal(0f, UtilityTools.Angle360(Vector3.right, Vector3.right, Vector3.back), 3);
        // From 350 to 10 the short turn is +20, so the next angle is 370 and not 10; from 10 to
        // 350 it is -20, giving -10.
        Assert.Equal(370f, UtilityTools.NextAngle(350, 10), 3);
        Assert.Equal(-10f, UtilityTools.NextAngle(10, 350), 3);

        // Host is reset before the GameObject is created, so the new line object is not left over
        // from an earlier run.
        StandIn.Host.Reset();
        var line = new GameObject("line").AddComponent<RectTransform>();
        UtilityTools.AdjustLine(V(0, 0), V(0, 40), line);
        // From (0, 0) to (0, 40), the width takes the length 40 and the z rotation of 90 points
        // the line along +y.
        Assert.Equal((40f, 90f), (line.sizeDelta.x, line.localEulerAngles.z));
        Assert.Equal(new Vector3(0, 20, 0), line.localPosition);
    }
}
