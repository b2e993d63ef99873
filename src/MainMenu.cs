/*
 * On scene start, looks through every active GameObject and its children, including inactive ones,
 * and replaces known English UI labels with Chinese text. It then scales the ForTweens objects up
 * from zero with a quick bounce, and PlayGame loads the scene named Game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

    public GameObject[] ForTweens;
    // Use this for initialization
    void Start () {
        Debug.Log("MainMenu_Start=============");
        GameObject[] gameObjs = FindObjectsOfType<GameObject>();
        foreach (GameObject g in gameObjs)
        {
            UnityEngine.UI.Text[] texts = g.GetComponentsInChildren<UnityEngine.UI.Text>(true);
            foreach(UnityEngine.UI.Text t in texts)
            {
                Debug.Log(t.text + "-------------------" + t.name);
                // Only exact, case-sensitive matches are replaced. A Text reached again through a
                // parent already holds the Chinese text, so it is left alone.
                if (t.text == "Watch Ad") { t.text = "观看视频"; }
                if (t.text == "LEVEL") { t.text = "关卡"; }
                if (t.text == "Tap to start") { t.text = "点击开始"; }
                if (t.text == "HIGHSCORE") { t.text = "最高分"; }
                if (t.text == "STORE") { t.text = "商店"; }
                if (t.text == "USE") { t.text = "使用"; }
                if (t.text == "In Use") { t.text = "正在使用"; }  
            }            
        }

        foreach (GameObject g in ForTweens)
        {
            iTween.ScaleFrom(g, iTween.Hash("x", 0, "y", 0, "z", 0, "easetype", iTween.EaseType.easeInBounce, "time", 0.1f));
        }
    }
	
    public void PlayGame()
    {
        SceneManager.LoadScene("Game");
    }
}
