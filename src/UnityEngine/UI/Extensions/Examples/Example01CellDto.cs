/*
 * Data for one example scroll cell: just the text the cell displays.
 */
namespace UnityEngine.UI.Extensions.Examples {
public class Example01CellDto
{
    public string Message;
}
}
