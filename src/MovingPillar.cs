using UnityEngine;

/// <summary>
/// Moves the pillar to and fro between where it stood and its target point while isMoving is set.
/// </summary>
public class MovingPillar : MonoBehaviour
{
    public bool isMoving;
    public float speed = 1f;
    public float range = 1f;

    Vector3 start;
    Vector3 target;
    bool toTarget = true;

    // The target lies along the pillar's own x axis, the direction of the gap.
    public void SetTarget()
    {
        start = transform.position;
        target = start + transform.rotation * Vector3.right * range;
    }

    void Update()
    {
        if (!isMoving) return;

        Vector3 goal = toTarget ? target : start;
        transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
        if (transform.position == goal) toTarget = !toTarget;
    }
}
