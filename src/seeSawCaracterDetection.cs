/*
 * Tracks whether an object tagged Player is inside this trigger and mirrors that in the Animator's
 * ISINSIDE bool. Colliders with other tags leave both unchanged.
 */
using UnityEngine;

public class seeSawCaracterDetection : MonoBehaviour {
    public BoxCollider SeeSawArea;
    public SphereCollider SeeSawFarArea;
    public bool isInside = false;
    public Animator Anim;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The parameter hides the SeeSawArea field; here it is the entering collider, not the box.
    /// </summary>
    void OnTriggerEnter(Collider SeeSawArea)
    {
        if (SeeSawArea.gameObject.CompareTag("Player"))
        {
            isInside = true;
            Anim.SetBool("ISINSIDE", true);
            
        }
    }

    void OnTriggerExit(Collider SeeSawArea)
    {
        if (SeeSawArea.gameObject.CompareTag("Player"))
        {
            isInside = false;
            Anim.SetBool("ISINSIDE", false);

        }
    }

}
