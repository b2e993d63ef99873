using UnityEngine;
using UnityEngine.UI;

public class UiManager : MonoBehaviour {

    public Text coinsText;

    public GameObject muteBtn;

    public Text levelText;
    public Text highScoreText;

    // Use this for initialization
    void Start () {
        // The On and Off children are set from the current pause state so that only one of them
        // shows.
        muteBtn.transform.Find("On").gameObject.active = !AudioListener.pause;
        muteBtn.transform.Find("Off").gameObject.active = AudioListener.pause;

        // A missing key shows 0.
        highScoreText.text = PlayerPrefs.GetInt("HighScore").ToString();

        levelText.text = PlayerPrefs.GetInt("level", 1).ToString();
    }
	
	// Update is called once per frame
	void Update () {
        coinsText.text = EconomyManager.instance.coins.ToString();

        //quit if user press the ESC key, win, ios and Android only
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }

    public void ToggleSound()
    {
        AudioListener.pause = !AudioListener.pause;
        // Each child is flipped on its own, so they stay opposite only because Start made them so.
        muteBtn.transform.Find("On").gameObject.active = !muteBtn.transform.Find("On").gameObject.active;
        muteBtn.transform.Find("Off").gameObject.active = !muteBtn.transform.Find("Off").gameObject.active;
    }
}
