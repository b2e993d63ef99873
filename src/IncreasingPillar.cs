using UnityEngine;

/// <summary>
/// Grows and shrinks the pillar's width (x and z scale) within GameManager's widths while isIncresing is set.
/// </summary>
public class IncreasingPillar : MonoBehaviour
{
    public bool isIncresing;
    public float speed = 0.5f;
    public float minWidth = 0.65f;
    public float maxWidth = 1.2f;

    bool growing = true;

    void Update()
    {
        if (!isIncresing) return;

        Vector3 scale = transform.localScale;
        float width = Mathf.MoveTowards(scale.x, growing ? maxWidth : minWidth, speed * Time.deltaTime);
        if (width == maxWidth || width == minWidth) growing = !growing;
        transform.localScale = new Vector3(width, scale.y, width);
    }
}
