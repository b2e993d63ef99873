/*
 * Drives a spinning, falling physics body. On each physics step, FixedUpdate adds torque about the
 * forward axis, or about the back axis when rotationSide is Right, and Rotate chooses which torque
 * and angular drag apply. Other code calls Land, Jump, Break and SetKinematic to change its
 * motion, and these need Start to have cached the Rigidbody first.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    private float m_RotationVelocity;

    private Rigidbody m_Rigidbody;

    private Vector3 m_DeltaRotation;

    public float rotationTorque;
    public float stopRotationTorque;
    public float rotationAngularDrag;
    public float stopAngularDrag;

    public float gravityFactor;
    public float maxAngularVelicity;

    private float initialGravity;
    public float collisionGravity;

    private float rotation;
    private float prevRotation;

    private bool rotating;

    public Rotation rotationSide;


    private void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = maxAngularVelicity;
        initialGravity = Physics.gravity.y;
    }

    void FixedUpdate()
    {

        Vector3 rotationDirection = rotationSide != Rotation.Right ? Vector3.forward : Vector3.back;


        // Adds how much the absolute x component of the rotation quaternion (not an angle) changed
        // since the previous step, so this total only grows.
        rotation += System.Math.Abs(prevRotation - System.Math.Abs(transform.rotation.x));
        
        prevRotation = System.Math.Abs(transform.rotation.x);
       
        if (!rotating)
        {
            // While not rotating, this total modulo 1.4 picks the torque. For example, 2.2 gives
            // 0.8, so a third of rotationTorque keeps it turning, while 1.9 gives 0.5, so
            // stopRotationTorque applies.
            if (rotation % 1.4f > 0.7f)
            {
                Debug.Log(rotation);
                m_Rigidbody.AddTorque(rotationDirection * (rotationTorque / 3) * Time.deltaTime, ForceMode.VelocityChange);
            }
            else
            {
                m_Rigidbody.AddTorque(rotationDirection * (stopRotationTorque) * Time.deltaTime, ForceMode.VelocityChange);
            }
                
        }else
        {
            m_Rigidbody.AddTorque(rotationDirection * (rotationTorque) * Time.deltaTime, ForceMode.VelocityChange);
        }


        if (m_Rigidbody.velocity.y < 0)
        {
            if (m_Rigidbody.velocity.magnitude > 50)
            {
                // Applies an impulse against the motion equal to the speed above 50. At a speed of
                // 60 that impulse is 10, which brings a body of mass 1 back to 50.
                m_Rigidbody.AddForce(-(m_Rigidbody.velocity.normalized * ((m_Rigidbody.velocity.magnitude - 50))) , ForceMode.Impulse);
            }
        }
    }

    public void Land()
    {
        m_Rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
    }

    public void Jump(float force)
    {
        // A kinematic body ignores the impulse, so it is made non-kinematic first.
        SetKinematic(false);
        m_Rigidbody.AddForce(Vector3.up * force, ForceMode.Impulse);
    }

    public void SetKinematic(bool iskinematic)
    {
        m_Rigidbody.isKinematic = iskinematic;
    }

    public float GetVelocity()
    {
        return m_Rigidbody.velocity.y;
    }


    public void Break()
    {
        m_Rigidbody.AddForce(-(m_Rigidbody.velocity.normalized * m_Rigidbody.velocity.magnitude/18), ForceMode.Impulse);
    }


    public void Rotate(bool rotate)
    {
        if (rotate)
        {
            rotating = true;
            m_Rigidbody.angularDrag = rotationAngularDrag;
            m_RotationVelocity = rotationTorque;

        }else
        {
            rotating = false;
            m_Rigidbody.angularDrag = stopAngularDrag;
            m_RotationVelocity = stopRotationTorque;
        }
    }

    public enum Rotation
    {
        Right,
        Left
    }

}
