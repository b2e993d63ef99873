/*
 * Marks a pillar as the current one when something enters its trigger, and awards a graded score
 * for how close to the centre a landing was. A start pillar claims currentPillar for any collider.
 * Other pillars react only to objects whose name contains Player, and only while GameManager's hit
 * flag is set; each such entry spawns the next pillar and counts down totalPillars. ShowScore adds
 * points scaled by the level to the shared GameScore and shows the matching labels and overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class PillarScript : MonoBehaviour {

    public Transform SpawnPos;
    public Vector3 offsets;

    public GameObject Perfect;
    public GameObject Good;
    public GameObject Great;

    public GameObject PerfectScore;
    public GameObject GoodScore;
    public GameObject GreatScore;

    public Text PerfectScoretext;
    public Text GoodScoretext;
    public Text GreatScoretext;

    public bool isStart;

    private void OnTriggerEnter(Collider incoming)
    {
        // A start pillar only registers itself and returns, so it never spawns a pillar, changes
        // the count or completes the level.
        if (isStart)
        {
            FindObjectOfType<GameManager>().currentPillar = gameObject;
            return;
        }

        if (incoming.gameObject.name.Contains("Player"))
        {
            if (GameManager._gameManager.hit == true)
            {
                FindObjectOfType<GameManager>().currentPillar = gameObject;
                GameManager._gameManager.SpawnNewPillar();

                GameManager._gameManager.totalPillars--;
                GameManager._gameManager.MoveCar = false;
            }
        }

        // This runs after any entry, not just the player's, so whenever the count is zero and hit
        // is still set, the level completes.
        if (GameManager._gameManager.totalPillars == 0 && GameManager._gameManager.hit == true)
        {
            GameManager._gameManager.OnLevelComplete();
            
        }
    }

    public void ShowScore(float distance)
    {
        Debug.Log("PillarScript_ShowScore==" + distance);
        // The distance is measured horizontally from the pillar centre. Below 0.1 is perfect
        // (level times 4), below 0.2 great (times 3), below 0.3 good (times 2), and anything else
        // adds the level once. For example, level 5 at distance 0.15 adds 15.
        if (distance < 0.1f) //condition for perfect
        {            
            Perfect.SetActive(true);
            PerfectScoretext.text = "+" + (GameManager._gameManager.level * 4).ToString();
            BetweenLevelsScript.store.GameScore = BetweenLevelsScript.store.GameScore + GameManager._gameManager.level * 4;
            PerfectScore.SetActive(true);
            // Turning the overlay off and then on makes its disable and enable run again, even if
            // it was already showing.
            GameManager._gameManager.OverLayPerfect.SetActive(false);
            GameManager._gameManager.OverLayPerfect.SetActive(true);
        }

        else if (distance < 0.2f)//condition for Great
        {

            Great.SetActive(true);
            GreatScoretext.text = "+" + (GameManager._gameManager.level * 3).ToString();
            BetweenLevelsScript.store.GameScore = BetweenLevelsScript.store.GameScore + GameManager._gameManager.level * 3;
            GreatScore.SetActive(true);
            GameManager._gameManager.OverLayGreat.SetActive(false);
            GameManager._gameManager.OverLayGreat.SetActive(true);

        }
        else if (distance < 0.3f)//condition for Good
        {
            Good.SetActive(true);
            GoodScoretext.text = "+" + (GameManager._gameManager.level * 2).ToString();
            BetweenLevelsScript.store.GameScore = BetweenLevelsScript.store.GameScore + GameManager._gameManager.level * 2;
            GoodScore.SetActive(true);
            GameManager._gameManager.OverLayGood.SetActive(false);
            GameManager._gameManager.OverLayGood.SetActive(true);
        }
        else  
        {
            // The fallback band reuses the Good label and score objects but switches on the Ok
            // overlay.
            Good.SetActive(true);
            GoodScoretext.text = "+" + GameManager._gameManager.level.ToString() ;
            BetweenLevelsScript.store.GameScore = BetweenLevelsScript.store.GameScore + GameManager._gameManager.level;
            GoodScore.SetActive(true);
            GameManager._gameManager.OverLayOk.SetActive(false);
            GameManager._gameManager.OverLayOk.SetActive(true);
        }              
    }
}
