/*
 * UI mesh effect that tints a graphic's vertices with a two-color gradient along its vertical or
 * horizontal extent. ModifyMesh first scans the vertex stream for the minimum and maximum
 * coordinate on the chosen axis. It then rewrites each vertex color by interpolating from EndColor
 * at the low edge to StartColor at the high edge, shifted by Offset.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    public enum Type
    {
        Vertical,
        Horizontal
    }

    [SerializeField] public Type GradientType = Type.Vertical;
 	[SerializeField] private Color32 StartColor = Color.white;
 	[SerializeField] private Color32 EndColor = Color.black;
    [SerializeField][Range(-1.5f, 1.5f)] public float Offset = 0f;


    public override void ModifyMesh(VertexHelper helper)
    {
        // Inactive effects and empty meshes are left untouched; the scans below read
        // vertexlist[0], which needs at least one vertex.
        if (!IsActive() || helper.currentVertCount == 0)
        {
            return;
        }

        List<UIVertex> vertexlist = new List<UIVertex>();
        helper.GetUIVertexStream(vertexlist);

        int nCount = vertexlist.Count;
        switch (GradientType)
        {
            case Type.Vertical:
                {
                    var bottomY = vertexlist[0].position.y;
                    var topY = vertexlist[0].position.y;
                    var yPos = 0f;

                    // The first vertex seeds both bounds, so the loop only needs to visit the
                    // remaining ones.
                    for (int i = nCount - 1; i >= 1; --i)
                    {
                        yPos = vertexlist[i].position.y;

                        if (yPos > topY)
                        {
                            topY = yPos;
                        }
                        else if (yPos < bottomY)
                        {
                            bottomY = yPos;
                        }
                    }

                    // Stored as a reciprocal so each vertex needs a multiply rather than a divide.
                    float uiElementHeight = 1.0f/(topY - bottomY);

                    UIVertex vertex = new UIVertex();

                    for (int i = 0; i < helper.currentVertCount; ++i)
                    {
                        helper.PopulateUIVertex(ref vertex, i);
                        // Example: with bottom 0, top 100, y=25 and Offset 0 the factor is 0.25, a
                        // quarter of the way from EndColor to StartColor; a positive Offset shifts
                        // the whole ramp toward EndColor, and Color32.Lerp clamps the factor to
                        // 0..1.
                        vertex.color = Color32.Lerp(EndColor, StartColor, (vertex.position.y - bottomY) * uiElementHeight - Offset);
                        helper.SetUIVertex(vertex, i);
                    }
                }
                break;
            case Type.Horizontal:
                {
                    var fLeftX = vertexlist[0].position.x;
                    var fRightX = vertexlist[0].position.x;
                    var xPos = 0f;

                    for (int i = nCount - 1; i >= 1; --i)
                    {
                        xPos = vertexlist[i].position.x;

                        if (xPos > fRightX)
                        {
                            fRightX = xPos;
                        }
                        else if (xPos < fLeftX)
                        {
                            fLeftX = xPos;
                        }
                    }

                    float uiElementWidth = 1f /(fRightX - fLeftX);

                    UIVertex uiVertex = new UIVertex();

                    for (int i = 0; i < helper.currentVertCount; ++i)
                    {
                        helper.PopulateUIVertex(ref uiVertex, i);
                        // Same mapping along x: the left edge gets EndColor and the right edge
                        // StartColor before Offset.
                        uiVertex.color = Color32.Lerp(EndColor, StartColor, (uiVertex.position.x - fLeftX) * uiElementWidth - Offset);
                        helper.SetUIVertex(uiVertex, i);
                    }
                }
                break;
            
            default: 
                break;
        }
    }
}
