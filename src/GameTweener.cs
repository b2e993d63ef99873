using UnityEngine;

/// <summary>
/// Pops each listed object in by scaling it up from zero over half a second when the scene starts.
/// </summary>
public class GameTweener : MonoBehaviour {

    public GameObject[] ForTweens; 
    public GameObject Playerobj;
    // Use this for initialization
    void Start () {
        foreach (GameObject g in ForTweens)
        {
            // ScaleFrom records the current scale as the target, so each object must already be at
            // full size in the scene.
            iTween.ScaleFrom(g, iTween.Hash("x", 0, "y", 0, "z", 0, "easetype", iTween.EaseType.easeInQuint, "time", 0.5f));     
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
