/*
 * Shows one cell's message and places the cell by scrubbing an Animator state instead of letting
 * it play.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples
{
public class Example01ScrollViewCell : FancyScrollViewCell<Example01CellDto>
{
        [SerializeField] Animator animator = default;
    [SerializeField] Text message = default;

    readonly int  scrollTriggerHash = Animator.StringToHash("scroll");

    void Start()
    {
            // Stretches the cell to fill its parent with no offset, then puts it at the starting
            // position.
            RectTransform rectTransform = transform as RectTransform;
            rectTransform.anchorMax = Vector2.one;
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchoredPosition3D = Vector3.zero;
        UpdatePosition(0f);
    }

    public override void UpdateContent(Example01CellDto itemData)
    {
        message.text = itemData.Message;
    }

    public override void UpdatePosition(float position)
    {
        // Jumps the scroll state to the normalized time given by position, then sets speed to zero
        // so the pose changes only when a new position arrives.
        animator.Play(scrollTriggerHash, -1, position);
        animator.speed = 0f;
    }
}
}
