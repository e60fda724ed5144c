using UnityEngine;
using Xunit;

// The level editor's own pieces. LevelEditor and CommandController still wait for other missing
// classes, so the brush rule that terrain painting rests on is tested on its own.
public class EditorPiecesTests
{
    [Fact]
    public void ABrushTakesTheVerticesWithinItsRadiusOnTheGroundWhateverTheirHeight()
    {
        GameRun.Fresh();
        Brush brush = new GameObject("brush").AddComponent<Brush>();
        brush.brushRadius = 2f;
        Vector3 hit = new Vector3(10f, 0f, 10f);

        Assert.True(brush.IsInside(hit, new Vector3(11f, 50f, 11f)));
        Assert.False(brush.IsInside(hit, new Vector3(11.5f, 0f, 11.5f)));
    }
}
