using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example02ScrollView : FancyScrollView<Example02CellDto, Example02ScrollViewContext>
    {
        [SerializeField] ScrollPositionController scrollPositionController = default;

        protected override void Awake()
        {
            // Listeners and the context are attached before base.Awake runs.
            scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
            scrollPositionController.OnItemSelected.AddListener(CellSelected);

            var context = new Example02ScrollViewContext {OnPressedCell = OnPressedCell};

            SetContext(context);

            base.Awake();
        }

        public void UpdateData(List<Example02CellDto> data)
        {
            cellData = data;

            scrollPositionController.SetDataCount(cellData.Count);
            UpdateContents();
        }


        /**
     * Called when a cell is pressed
     *
     * Scroll to and select the pressed cell
     * @param cell Pressed cell
     */
        void OnPressedCell(Example02ScrollViewCell cell)
        {
            // Pressing a cell scrolls to it over 0.4 s and selects it right away, without waiting
            // for CellSelected.
            scrollPositionController.ScrollTo(cell.DataIndex, 0.4f);
            context.SelectedIndex = cell.DataIndex;

            // Redraws the cells so their selection state shows the new index.
            UpdateContents();
        }

        /**
     * Called by the ScrollSnap module whenever one of the cells is selected
     *
     * Set the selected cell index and update the cell selection states
     * @param cellIndex Selected cell index
     */
        void CellSelected(int cellIndex)
        {
            // The controller reports the selected cell here; the index and cell states are updated
            // together.
            context.SelectedIndex = cellIndex;
            UpdateContents();
        }
    }
}
