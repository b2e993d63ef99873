using UnityEngine;

/// <summary>
/// Saves a numbered screenshot at screen resolution when the key is pressed.
/// </summary>
public class takeScreenShot : MonoBehaviour {

    private string resolution;

    // The key to press to take a screenshot;
    public KeyCode key = KeyCode.G;
	
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(Input.GetKeyDown(key))
        {

            resolution = "" + Screen.width + "X" + Screen.height;

            // The counter lives in PlayerPrefs, so file names keep increasing across sessions, for
            // example "<product>_ScreenShot-1080X1920-3.png".
            ScreenCapture.CaptureScreenshot("" + Application.productName + "_" + "ScreenShot-" + resolution + "-" + PlayerPrefs.GetInt("number", 0) + ".png", 1);
            PlayerPrefs.SetInt("number", PlayerPrefs.GetInt("number", 0) + 1);
        }
	}
}
