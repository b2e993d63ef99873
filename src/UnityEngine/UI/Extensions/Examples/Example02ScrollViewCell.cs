/*
 * A cell of the second scroll example: it shows a message, tints its image when it holds the
 * selected index, poses its animator by scroll position and reports presses to the shared context.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
public class Example02ScrollViewCell : FancyScrollViewCell<Example02CellDto, Example02ScrollViewContext>
{
    [SerializeField] Animator animator = default;
    [SerializeField] Text message = default;
    [SerializeField] Image image = default;
    [SerializeField] Color selectedColor = new Color(0.95f, 1f, 0.5f);

    readonly int scrollTriggerHash = Animator.StringToHash("scroll");

    public override void UpdateContent(Example02CellDto itemData)
    {
        message.text = itemData.Message;
        // The selected cell is tinted; the others stay white.
        image.color = context.SelectedIndex == DataIndex ? selectedColor : Color.white;
    }

    public override void UpdatePosition(float position)
    {
        // The position is used as the normalized time of the scroll state, and a speed of 0 holds
        // that pose instead of playing on.
        animator.Play(scrollTriggerHash, -1, position);
        animator.speed = 0f;
    }

    // Button press.
    public void OnPressed()
    {
        context.OnPressedCell(this);
    }
}
}
