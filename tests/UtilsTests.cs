/*
 * Tests for the Utils helpers: each test builds its own input, whether scene objects, touches,
 * strings or arrays, calls one helper and checks the result. xUnit makes a new instance for every
 * test, so each test gets a fresh Game that Dispose releases afterwards.
 */
using System;
using System.Linq;
using CyneVik.AeroHockey;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UtilsTests : IDisposable
{
    private readonly Game game = new Game();

    public void Dispose() { game.Dispose(); }

    /// <summary>
    /// Atan2 gives the angle of v in the XY plane, in the range -180 to 180 degrees.
    /// </summary>
    private static float Degrees(Vector3 v) { return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg; }

    /// <summary>
    /// The length of 3 lets the tests show that the result is scaled down to a unit vector.
    /// </summary>
    private static Vector3 Direction(float degrees)
    {
        return new Vector3(Mathf.Cos(degrees * Mathf.Deg2Rad), Mathf.Sin(degrees * Mathf.Deg2Rad), 0) * 3f;
    }

    [Fact]
    public void GetReflectVectorOffset_PushesDirectionsOutOfTheAxisBandsAsUnitVectors()
    {
        // Shifted by 180 degrees: -85 is 95 and snaps to 100, -95 is 85 and snaps to 80.
        Assert.Equal(-80f, Degrees(Utils.GetReflectVectorOffset(Direction(-85), 10)), 3);
        Assert.Equal(-100f, Degrees(Utils.GetReflectVectorOffset(Direction(-95), 10)), 3);
        // 5 degrees lies within 10 of the horizontal axis, so it is pushed out to 10.
        Assert.Equal(10f, Degrees(Utils.GetReflectVectorOffset(Direction(5), 10)), 3);
        Assert.Equal(-170f, Degrees(Utils.GetReflectVectorOffset(Direction(-175), 10)), 3);
        Assert.Equal(170f, Degrees(Utils.GetReflectVectorOffset(Direction(175), 10)), 3);
        // 45 degrees is outside every band, so only the length changes, from 3 to 1.
        Vector3 free = Utils.GetReflectVectorOffset(Direction(45), 10);
        Assert.Equal(45f, Degrees(free), 3);
        Assert.Equal(1f, free.magnitude, 4);
    }

    [Fact]
    public void IsNotUIClick_IsFalseOnlyWhileTheFirstTouchIsOverAGraphic()
    {
        Host.Build(() =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            RectTransform button = (RectTransform)new GameObject("Button", typeof(RectTransform)).transform;
            button.rect = new Rect(0, 0, 100, 100);
            button.gameObject.AddComponent<Image>();
        });
        // (50, 50) lies inside the 100 by 100 rect that carries the Image.
        Input.touches.Add(new Touch { fingerId = 3, position = new Vector2(50, 50) });
        Assert.False(Utils.IsNotUIClick());
        // Replacing index 0 keeps a single touch but moves it to x = 150, outside the rect.
        Input.touches[0] = new Touch { fingerId = 3, position = new Vector2(150, 50) };
        Assert.True(Utils.IsNotUIClick());
    }

    [Fact]
    public void ExtractNumber_ReadsTheFirstRunOfDigits()
    {
        Assert.Equal(12, Utils.ExtractNumber("Level 12b3"));
        Assert.Equal(0, Utils.ExtractNumber("no digits"));
        // Eleven digits overflow an int, and the expected result is 0 rather than an exception.
        Assert.Equal(0, Utils.ExtractNumber("99999999999"));
    }

    [Fact]
    public void GetWorldRect_StartsAtTheBottomLeftCornerWithTheScaledSize()
    {
        RectTransform rt = (RectTransform)new GameObject("Panel", typeof(RectTransform)).transform;
        rt.position = new Vector3(10, 20, 0);
        rt.rect = new Rect(-50, -25, 100, 50);
        Rect world = Utils.GetWorldRect(rt, new Vector2(2, 3));
        // The corner is the position plus the unscaled rect minimum, (10 - 50, 20 - 25), while
        // only the size is scaled: (100 * 2, 50 * 3).
        Assert.Equal(new Vector2(-40, -5), world.position);
        Assert.Equal(new Vector2(200, 150), world.size);
    }

    [Fact]
    public void ClearTransform_DestroysEveryChildAtOnce()
    {
        Transform parent = new GameObject("Parent").transform;
        GameObject first = new GameObject("First"), second = new GameObject("Second");
        first.transform.SetParent(parent);
        second.transform.SetParent(parent);
        Utils.ClearTransform(parent);
        Assert.Equal(0, parent.childCount);
        // Unity's == reports destroyed objects as null.
        Assert.True(first == null && second == null);
    }

    [Fact]
    public void Slice_CopiesFromIndexUpToButNotIncludingTheEnd()
    {
        Assert.Equal(new[] { 3, 4, 5 }, Utils.Slice(new[] { 1, 2, 3, 4, 5, 6 }, 2, 5));
        Assert.Empty(Utils.Slice(new[] { 1, 2 }, 1, 1));
        // A start past the end gives a negative length, which must throw.
        Assert.Throws<ArgumentOutOfRangeException>(() => Utils.Slice(new[] { 1, 2 }, 2, 1));
    }

    [Fact]
    public void DebugOutputGrid_LogsColumnsAcrossAndRowsDown()
    {
        int[,] grid = new int[2, 3];
        grid[1, 2] = 7;
        Utils.DebugOutputGrid(grid);
        // The 7 at [1, 2] shows up on the third line in the second column, so the first index runs
        // across and the second runs down.
        Assert.Equal("0,0,\n0,0,\n0,7,\n", Host.Log.Last());
    }

    [Fact]
    public void ExceptElement_ReturnsACopyWithoutTheIndex()
    {
        int[] source = { 1, 2, 3 };
        Assert.Equal(new[] { 1, 3 }, source.ExceptElement(1));
        Assert.Equal(new[] { 2, 3 }, source.ExceptElement(0));
        Assert.Equal(new[] { 1, 2 }, source.ExceptElement(2));
        // The source array stays unchanged.
        Assert.Equal(new[] { 1, 2, 3 }, source);
    }

    [Fact]
    public void ReplaceElement_ReturnsAChangedCopy()
    {
        int[] source = { 1, 2, 3 };
        Assert.Equal(new[] { 1, 9, 3 }, source.ReplaceElement(1, 9));
        Assert.Equal(new[] { 1, 2, 3 }, source);
    }

    [Fact]
    public void ReverseRange_CountsDownFromStart()
    {
        Assert.Equal(new[] { 5, 4, 3 }, Utils.ReverseRange(5, 3).ToArray());
        Assert.Empty(Utils.ReverseRange(5, 0));
    }
}
