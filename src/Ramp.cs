/*
 * Tilts the ramp about z with iTween, then raises OnRotationComplete; collisions from
 * Player-tagged objects go to OnRampCollision.
 */
using UnityEngine;

public class Ramp : MonoBehaviour
{
    public System.Action<Collision> OnRampCollision;
    public System.Action OnRotationComplete;
    public float rotationTime;
    public Rigidbody rb;

 public void Rotate(string side)
    {
        // Any side other than "right", null included, tilts to -26.5.
        double angle = side == "right" ? 26.5 : -26.5;
        // iTween calls RotationComplete by name on this object, so renaming it breaks the
        // callback.
        iTween.RotateTo(gameObject, iTween.Hash("z", angle, "time", rotationTime, "easetype", "easeOutBack", "oncomplete", "RotationComplete", "oncompletetarget", gameObject) );
    }

    public void RotationComplete() {
        OnRotationComplete?.Invoke();
    }

    void OnCollisionEnter(Collision other)
    {
        if (!other.gameObject.CompareTag("Player"))
            return;

        OnRampCollision?.Invoke(other);
    }
}
