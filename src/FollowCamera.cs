/*
 * Eases the camera toward a target set through Follow, running in LateUpdate so it moves after
 * other objects.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public string direction;

    public bool left;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void LateUpdate()
    {
        
        // The blend factor is deltaTime, so at 60 fps about 0.017 of the remaining gap closes each
        // frame.
        if(target != null)
            transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * 1);
    }

    public void Follow(Transform target, string direction)
    {
        this.target = target;
        this.direction = direction;
    }
}
