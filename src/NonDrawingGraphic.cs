using UnityEngine.UI;


/// <summary>
/// A graphic that does not draw, but still functions as a graphic on an object.
/// </summary>

public class NonDrawingGraphic : Graphic
{
    /// <summary>
    /// Dirty calls are ignored, so it never rebuilds or draws, yet it still counts as a raycast
    /// target.
    /// </summary>
    public override void SetMaterialDirty()
    {
        return;
    }

    public override void SetVerticesDirty()
    {
        return;
    }

    protected override void OnPopulateMesh( VertexHelper vh )
    {
        vh.Clear();
    }
}
