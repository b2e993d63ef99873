using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// coinsText is written every frame by ScrollStore.Update.
/// </summary>
public class StoreCanvas : MonoBehaviour {

    public Text coinsText;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
