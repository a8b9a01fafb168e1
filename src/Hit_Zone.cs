/*
 * Draws nothing, yet as a Graphic it can still take UI raycasts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Hit_Zone : Graphic
{
     protected override void OnPopulateMesh(VertexHelper vh)
     {
          vh.Clear();
     }
}
