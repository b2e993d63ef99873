/*
 * State that the second example's scroll view hands its cells: the callback for a pressed cell and
 * the selected index.
 */
using System;

namespace UnityEngine.UI.Extensions.Examples
{
public class Example02ScrollViewContext
{
    public Action<Example02ScrollViewCell> OnPressedCell;
    public int SelectedIndex;
}
}
