/*
 * Has no fields or behaviour; it only serves as a component type that can be attached to objects.
 */
using UnityEngine;

public class SpawnPosition : MonoBehaviour {
	
}
