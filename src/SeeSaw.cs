/*
 * Only holds a ramp GameObject reference that can be assigned in the Inspector; it has no
 * behaviour.
 */
using UnityEngine;

public class SeeSaw : MonoBehaviour
{

    public GameObject ramp;
 }
