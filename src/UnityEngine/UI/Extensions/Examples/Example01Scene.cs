/*
 * On start, builds twenty records labelled Cell 0 to Cell 19 and hands them to the scroll view to
 * display.
 */
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
    public class Example01Scene : MonoBehaviour
    {
        [SerializeField] Example01ScrollView scrollView = default;

        void Start()
        {
            var cellDataList = Enumerable.Range(0, 20).Select(i => new Example01CellDto { Message = $"Cell {i}" }).ToList();
            scrollView.UpdateData(cellDataList);
        }
    }
}
