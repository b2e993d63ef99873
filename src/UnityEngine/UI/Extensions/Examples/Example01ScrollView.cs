/*
 * Feeds a list of Example01CellDto into FancyScrollView and keeps its display in step with a
 * ScrollPositionController.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
public class Example01ScrollView : FancyScrollView<Example01CellDto>
{
    [SerializeField] ScrollPositionController scrollPositionController =default;

    protected override void Awake()
    {
        base.Awake();
        // Position changes from the controller drive the base view's UpdatePosition.
        scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
    }
    
    public void UpdateData(List<Example01CellDto> data)
    {
        // The list reference is stored as is; the controller then gets the new count, and the
        // cells are redrawn.
        cellData = data;

        scrollPositionController.SetDataCount(cellData.Count);
        UpdateContents();
    }
}
}
