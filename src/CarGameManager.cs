/*
 * Runs one level of a bridge-building run: the player holds the input to stretch a road from the
 * current pillar, releases to drop it flat, and the car then drives across it or falls. Start
 * reads the saved level and reshapes the weighted tables that pick pillar gaps, widths and moving
 * or growing pillars, so higher levels get longer gaps and more special pillars. Update turns
 * press, hold and release into road length; the release starts a tween whose completion swaps
 * cameras and hands the outcome to the player controller. SpawnNewPillar keeps one pillar spawned
 * ahead of the target and alternates two camera target groups between them. Game over, revive
 * after a video, level completion with a coin countdown, and scene reloads close out the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Cinemachine;
using MoreMountains.NiceVibrations;
 
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so other scripts can only read it once this component's Start
    /// has run.
    /// </summary>
    static public GameManager _gameManager;

    public GameObject player;

    public Text GameScore, HighScore;
    public bool IsMoving;
    public Transform SpawnObject;
    public Transform nextpos;
    public Text HUDScore, HUDLevel;

    public Image Barfill;
    public RectTransform car2d;

    /// <summary>
    /// Read from PlayerPrefs in Start and raised by one in OnLevelComplete, so each scene load
    /// plays the saved level.
    /// </summary>
    public int level; // 当前关卡.

    public int spawnCounter;
    bool isGameOver;
    /// <summary>
    /// The road that last fell; watchVideoSuccess destroys it when reviving.
    /// </summary>
    Transform lastRoad;

    /// <summary>
    /// Counts revives in this scene load; OngameOver offers the retry button only while it is zero,
    /// so one revive per load.
    /// </summary>
    int retries;
    public Animator cameraAnimator;

    public float roadSpeed;

    public GameObject Pillar, EndPillar;
    public GameObject currentPillar;
    public GameObject lastPillar;
    public GameObject targetPillar;
    public GameObject nextPillar;
    /// <summary>
    /// Pillar count shown in the HUD; an EndPillar is spawned when it equals 3, and the progress
    /// bar grows as it drops below LevelPillars(level).
    /// </summary>
    public int totalPillars;
    public int startPillars;
    public int pillarsFactor;
    /// <summary>
    /// Number of positions produced by GetNextPos; the sequence strategies read it as a step index.
    /// </summary>
    public int calculatedPillars;

    public Vector3 nextPillarPosition;

    public CinemachineTargetGroup targetGroup1;
    public CinemachineTargetGroup targetGroup2;
    public CinemachineTargetGroup endTargetGroup;
    public CinemachineVirtualCamera vcam1;
    public CinemachineVirtualCamera vcam2;
    public CinemachineVirtualCamera endCam;
    public CinemachineVirtualCamera failCam;
    public CinemachineTargetGroup CurrentTargetGroup;
    public CinemachineVirtualCamera currentVcam;
    public CinemachineTargetGroup nextTargetGroup;
    public CinemachineVirtualCamera nextVcam;

    public GameObject tutorial;
    bool started;

    private AudioSource m_audioSource;

    /// <summary>
    /// Built once in Awake so the closure's counters persist for the whole scene.
    /// </summary>
    Func<bool, bool> increaseStrategyFn;

    public bool prevDirection;

    System.Random randomObject;

    public GameObject OverLayPerfect, OverLayGreat, OverLayGood, OverLayOk;

    public Text levelCompleteCoins, InGameCoins;

    public GameObject LevelCompleteScene;
    public CharacterManager character;
    int levelCoins = 5;
    public TextMeshPro characterCoinsText;

    /// <summary>
    /// Keys are gap lengths between pillars, values are weights out of 100 for statisticDistance.
    /// They sum to 100.5, and Start's per-level changes cancel out (-2 + 0.75 + 0.35 + 3 × 0.2 + 3
    /// × 0.1 = 0), so every roll from 0 to 99 lands on a key at any level.
    /// </summary>
    Dictionary<float, float> distances = new Dictionary<float, float>()
    {
        {7,0.1f },
        {6.5f, 0.1f},
        {6,0.1f },
        {5.5f,0.2f },
        {5,0.25f },
        {4.5f,0.75f },
        {4,1 },
        {3.5f,12 },
        {3,42 },
        {2.5f,44 },
    };

    /// <summary>
    /// Pillar width scales with weights 5, 90 and 5 for getScale; EndPillar overrides this with
    /// 1.2.
    /// </summary>
    Dictionary<float, float> scales = new Dictionary<float, float>()
    {
        {.65f,5 },
        {1f,90 },
        {1.2f,5 }
    };

    /// <summary>
    /// Weights for making the target pillar slide; Start shifts up to 20 points from false to true
    /// above level 15.
    /// </summary>
    Dictionary<bool, float> isMoving = new Dictionary<bool, float>()
    {
        {true,5 },
        {false,95 }
    };

    /// <summary>
    /// Weights for making the target pillar grow; Start shifts up to 20 points from false to true
    /// above level 10.
    /// </summary>
    Dictionary<bool, float> isIncreasing = new Dictionary<bool, float>()
    {
        {true,5 },
        {false,95 }
    };

    public Transform currentRoad;
    public bool Spawned;
    /// <summary>
    /// Current road length in scale units while the input is held; capped by the checks in Update
    /// at about 10.
    /// </summary>
    float length;

    public bool RoadCompletToReach;
    /// <summary>
    /// True while input must be ignored: during the opening second and from release until a revive
    /// or whatever clears it after the car moves.
    /// </summary>
    public bool MoveCar;

    public Vector3 nextposition;
    public bool hit;
    public float prevDistance;

    public AudioSource roadAudio;
    public float roadPitchRatio;
    public AudioClip releaseSound;
    float originalRoadspeed;


    public GameObject HudUI, PauseUi, Gameoverui, LevelCompleteui;

    

    void Awake()
    {
        // The delegate holds its own count and threshold, so it must be created once and reused
        // rather than rebuilt per call.
        increaseStrategyFn = increaseStrategy();

        Debug.Log("GameManager_Awake=============");

        // Calls a named method on the current Android activity with argument 1, before any pillar
        // logic runs.
        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("GameADprestrain", new object[] { 1 });

        // FindObjectsOfType returns only active objects, but GetComponentsInChildren(true) also
        // reaches inactive children, so hidden panels such as the game over UI get relabelled too.
        // Nested texts are visited once per ancestor; the replacement is harmless to repeat
        // because replaced text no longer matches any English label.
        GameObject[] objList = GameObject.FindObjectsOfType<GameObject>();

        foreach (var item in objList)
        {
            Text[] texts = item.GetComponentsInChildren<Text>(true);
            foreach (var text in texts)
            {
                Debug.Log(text.text + "-------------------" + text.name);
                // Exact whole-string matches only; each English label is swapped for a fixed
                // replacement string, and anything else is left as is.
                if (text.text == "HIGHSCORE")
                {
                    text.text = "最高分";
                }
                if (text.text == "LEVEL")
                {
                    text.text = "关卡";
                }
                if (text.text == "PERFECT")
                {
                    text.text = "完美";
                }
                if (text.text == "GREAT")
                {
                    text.text = "很棒";
                }
                if (text.text == "GOOD")
                {
                    text.text = "很好";
                }
                if (text.text == "OK")
                {
                    text.text = "完成";
                }
                if (text.text == "LEVEL\nCOMPLETE")
                {
                    text.text = "通关成功";
                }
                if (text.text == "GAME OVER")
                {
                    text.text = "游戏结束";
                }
            }
        }
    }

    void Start()
    {
        Debug.Log("GameManager_Start================");


        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("ShowBanner");

        MMVibrationManager.iOSInitializeHaptics();

        randomObject = new System.Random();
        // Defaults to level 1 when nothing is saved.
        level = PlayerPrefs.GetInt("level", 1);
        // For example with startPillars 10 and pillarsFactor 5, level 12 gives 10 + 12 / 5 = 12
        // pillars.
        totalPillars = LevelPillars(level);
        _gameManager = this;

        HudUI.SetActive(true);
        Gameoverui.SetActive(false);
        PauseUi.SetActive(false);

        spawnCounter++;
        HUDLevel.text = level.ToString();
        prevDirection = true;
        // The first gap is computed before any pillar exists ahead; with nextPillar unset
        // GetNextPos always steps along x.
        nextPillarPosition = GetNextPos(currentPillar.transform.position);
        m_audioSource = GetComponent<AudioSource>();

        // Group 1 and camera 1 start as current; SpawnNewPillar and onRotateComplete swap these
        // pairs on every pillar.
        CurrentTargetGroup = targetGroup1;
        currentVcam = vcam1;
        nextTargetGroup = targetGroup2;
        nextVcam = vcam2;

        MoveCar = true;
        // Kept so the release branch in Update can restore the stretch speed.
        originalRoadspeed = roadSpeed;

        StartCoroutine(WaitForStartAnimation());

        // Coins for finishing this level, computed from the level before OnLevelComplete raises
        // it; MeterAnimation pays them out.
        levelCoins = 5 * level;

        if (EconomyManager.instance.storeUsedItem != null) player.GetComponent<PlayerController>().ChangeCar();

        // The tables are instance fields rebuilt on each scene load, so these shifts apply once
        // per load and do not stack. At the cap of 40 the weight for 2.5 drops from 44 to 4, for 3
        // from 42 to 2, and 3.5 rises from 12 to 42.
        int difficulty = Math.Min(level, 40);

        distances[2.5f] -= difficulty * 1;
        distances[3] -= difficulty * 1;
        distances[3.5f] += difficulty * .75f;
        distances[4] += difficulty * .35f;
        distances[4.5f] += difficulty * .2f;
        distances[5] += difficulty * .2f;
        distances[5.5f] += difficulty * .2f;
        distances[6] += difficulty * .1f;
        distances[6.5f] += difficulty * .1f;
        distances[7] += difficulty * .1f;

        if (level > 10)
        {
            // Level 12 gives 2, making weights 7 and 93; from level 30 on they stay at 25 and 75.
            int pillarDifficulty = Math.Min(level - 10, 20);
            isIncreasing[true] += pillarDifficulty;
            isIncreasing[false] -= pillarDifficulty;
        }

        if (level > 15)
        {
            // Level 20 gives 5, making weights 10 and 90; from level 35 on they stay at 25 and 75.
            int pillarDifficulty = Math.Min(level - 15, 20);
            isMoving[true] += pillarDifficulty;
            isMoving[false] -= pillarDifficulty;
        }
    }

    /// <summary>
    /// Shows the tutorial after 3 seconds only if the player has not pressed yet.
    /// </summary>
    IEnumerator WaitForTutorial()
    {
        Debug.Log("GameManager_WaitForTutorial================");
        yield return new WaitForSeconds(3f);
        if (!started) tutorial.SetActive(true);
    }

    /// <summary>
    /// Spawns the first pillar ahead, then after 1 second enables input; level 1 shows the tutorial
    /// immediately, other levels only through WaitForTutorial's later check.
    /// </summary>
    IEnumerator WaitForStartAnimation()
    {
        Debug.Log("GameManager_WaitForStartAnimation================");
        StartCoroutine(NewPillar());
        yield return new WaitForSeconds(1f);
        StartCoroutine(WaitForTutorial());
        if (level == 1) tutorial.SetActive(true);
        MoveCar = false;
    }

    /// <summary>
    /// Integer division, so the count grows by one every pillarsFactor levels; a pillarsFactor of 0
    /// throws DivideByZeroException.
    /// </summary>
    int LevelPillars(int level)
    {
        return startPillars + level / pillarsFactor;
    }

    /// <summary>
    /// Defers SpawnNewPillar behind a zero-second wait instead of calling it from inside the
    /// starting coroutine.
    /// </summary>
    IEnumerator NewPillar()
    {
        Debug.Log("GameManager_NewPillar================");
        yield return new WaitForSeconds(0f);
        SpawnNewPillar();
    }

    void Update()
    {
        // Input is handled only while a current pillar exists, input is not blocked and the run is
        // not over.
        if (currentPillar && MoveCar == false && isGameOver == false)
        {
            #region Spawn down
            // A new press only counts when no road is in play; currentRoad is cleared in
            // onRotateComplete after the previous road has fallen.
            if (Input.GetMouseButtonDown(0) && currentRoad == null)
            {
                // Pressing freezes a sliding or growing target pillar where it is, so the gap the
                // player judges stays fixed.
                MovingPillar movingPillar = targetPillar.GetComponent<MovingPillar>();
                if (movingPillar && movingPillar.isMoving)
                {
                    movingPillar.isMoving = false;
                }

                IncreasingPillar increasingPillar = targetPillar.GetComponent<IncreasingPillar>();
                if (increasingPillar && increasingPillar.isIncresing)
                {
                    increasingPillar.isIncresing = false;
                }

                started = true;
                tutorial.SetActive(false);
                // Spawned with z rotation 90 so the road stands upright at the pillar's spawn
                // point, facing along the pillar parent's yaw.
                currentRoad = Instantiate(SpawnObject, currentPillar.GetComponent<PillarScript>().SpawnPos.position, Quaternion.Euler(0, currentPillar.transform.parent.eulerAngles.y, 90));
                length = 0;
                roadAudio = currentRoad.GetComponent<AudioSource>();
                roadAudio.Play();
            }
            #endregion

            #region Add scale
            // Length grows by roadSpeed per second; with roadSpeed 5 it reaches 10 after about 2
            // seconds. The check runs before adding, so the last frame can push it slightly past
            // 10.
            if (Input.GetMouseButton(0) && currentRoad != null && length < 10)
            {
                length += Time.deltaTime * roadSpeed;
                currentRoad.localScale = new Vector3(length, 1, 1);
                // The pitch rises with hold time as audible feedback of length.
                roadAudio.pitch += Time.deltaTime * roadPitchRatio;
            }
            #endregion

            #region mouse up
            // Parsed as (release and road exists) or length at least 10, so reaching the cap ends
            // the hold even while still pressed. length is reset inside, so this fires only once
            // per road.
            if (Input.GetMouseButtonUp(0) && currentRoad != null || length >= 10)
            {
                roadSpeed = originalRoadspeed;
                length = 0;
                roadAudio.Stop();
                // Recording the pillar released from makes SpawnNewPillar return early until
                // currentPillar moves on, and is where watchVideoSuccess puts the car back.
                lastPillar = currentPillar;
                // Blocks further input while the road falls and the car moves.
                MoveCar = true;
                check();
                m_audioSource.PlayOneShot(releaseSound);
            }
            #endregion
        }

        #region UI Update
        GameScore.text = BetweenLevelsScript.store.GameScore.ToString();
        // The high score follows the running score every frame and is saved to PlayerPrefs as soon
        // as it is beaten.
        if (BetweenLevelsScript.store.GameScore > BetweenLevelsScript.store.HighScore)
        {
            BetweenLevelsScript.store.HighScore = BetweenLevelsScript.store.GameScore;
            PlayerPrefs.SetInt("HighScore", BetweenLevelsScript.store.HighScore);
        }
        HighScore.text = BetweenLevelsScript.store.HighScore.ToString();
        HUDScore.text = totalPillars.ToString();
        // Fraction of the level's pillars already passed; with 12 pillars and totalPillars 9 this
        // is 1/12 × 3 = 0.25, and the car icon is anchored at that same fraction.
        Barfill.fillAmount = 1.0f / LevelPillars(level) * (LevelPillars(level) - totalPillars);
        car2d.anchorMin = new Vector2(Barfill.fillAmount, 0);
        car2d.anchorMax = new Vector2(Barfill.fillAmount, 1);
        #endregion

        InGameCoins.text = EconomyManager.instance.coins.ToString();
        levelCompleteCoins.text = EconomyManager.instance.coins.ToString();
    }

    public void SpawnNewPillar()
    {
        Debug.Log("GameManager_SpawnNewPillar================");
        // Skips spawning while the player is still on the pillar released from.
        if (currentPillar == lastPillar) return;

        GameObject pillar = Pillar;
        // With three pillars left the pillar spawned ahead is the EndPillar.
        if (totalPillars == 3) pillar = EndPillar;

        // First call only: create the target pillar itself at the precomputed position and point
        // the current camera group at its collider.
        if (nextPillar == null)
        {
            nextPillar = Instantiate(Pillar, nextPillarPosition, Quaternion.EulerAngles(0, 0, 0));
            CurrentTargetGroup.m_Targets[1].target = nextPillar.transform.Find("Collider");
            pillar = Pillar;
        }

        Vector3 position = nextPillar.transform.position;
        // Pre-computes where the pillar after this one will go; a change in z means that gap runs
        // along z, so the target is turned -90 degrees.
        nextPillarPosition = GetNextPos(position);

        int angleDifference = 0;
        if (position.z != nextPillarPosition.z)
        {
            angleDifference = -90;
        }

        // The pillar already spawned ahead becomes the one to reach.
        targetPillar = nextPillar;

        MovingPillar movingPillar;
        IncreasingPillar increasingPillar;
        // A further pillar is spawned ahead only while more than two remain, so the last target
        // has nothing beyond it. The new one is given to the next group and the end group, then
        // the current and next groups swap so each holds one of the two pillars in view.
        if (totalPillars > 2)
        {
            targetPillar.transform.eulerAngles = new Vector3(0, angleDifference, 0);
            float scale = getScale();
            if (pillar == EndPillar) scale = 1.2f;
            nextPillar = Instantiate(pillar, nextPillarPosition, Quaternion.EulerAngles(0, 0, 0));
            nextPillar.transform.localScale = new Vector3(scale, 1, scale);
            nextTargetGroup.m_Targets[1].target = nextPillar.transform.Find("Collider");
            endTargetGroup.m_Targets[1].target = nextPillar.transform.Find("Collider");
            CinemachineTargetGroup temp = nextTargetGroup;
            nextTargetGroup = CurrentTargetGroup;
            CurrentTargetGroup = temp;
        }

        movingPillar = targetPillar.GetComponent<MovingPillar>();
        if (movingPillar)
        {
            // An EndPillar never slides, whatever the roll says.
            movingPillar.isMoving = GetMovingPillar() && targetPillar.tag != "EndPillar";
            movingPillar.SetTarget();
        }

        increasingPillar = targetPillar.GetComponent<IncreasingPillar>();
        // Only full-width pillars that are not sliding may grow.
        if (increasingPillar && targetPillar.transform.localScale.x == 1 && !movingPillar.isMoving)
        {
            increasingPillar.isIncresing = GetIncreasingPillar();
        }

        targetPillar.SetActive(true);
        // Y values of 0 and -360 give the same world rotation, so the score canvas and collider
        // keep one world orientation whichever axis the pillar was turned for.
        targetPillar.transform.FindChild("Score Canvas").eulerAngles = new Vector3(0, angleDifference * 4, 0);
        targetPillar.transform.FindChild("Collider").eulerAngles = new Vector3(0, angleDifference * 4, 0);
    }

    /// <summary>
    /// Weighted pick over isMoving: a roll of 0 to 99 is compared with the running weight sum in
    /// enumeration order, and the first key whose sum reaches the roll wins. Below level 15 no
    /// pillar slides.
    /// </summary>
    bool GetMovingPillar()
    {
        Debug.Log("GameManager_GetMovingPillar================");
        if (level < 15) return false;
        int randomInt = randomObject.Next(0, 100);
        float sum = 0;
        foreach (var item in isMoving)
        {
            sum += item.Value;
            if (randomInt <= sum) return item.Key;
        }
        return false;
    }

    /// <summary>
    /// Same weighted pick over isIncreasing; below level 10 no pillar grows.
    /// </summary>
    bool GetIncreasingPillar()
    {
        Debug.Log("GameManager_GetIncreasingPillar================");
        if (level < 10) return false;
        int randomInt = randomObject.Next(0, 100);
        float sum = 0;
        foreach (var item in isIncreasing)
        {
            Debug.Log(item.Key);
            sum += item.Value;
            if (randomInt <= sum) return item.Key;
        }
        return false;
    }

    /// <summary>
    /// Returns the next pillar position one gap from the given one, along +x or +z with equal
    /// chance; y is always 0. Also records the chosen direction and distance and counts the call.
    /// </summary>
    Vector3 GetNextPos(Vector3 position)
    {
        Debug.Log("GameManager_GetNextPos================");
        int distanceStrategy = getDistanceStrategy();
        bool direction = randomObject.Next(0, 100) < 50 || !nextPillar;
        float distance = this.distance(distanceStrategy, prevDistance);
        prevDirection = direction;
        prevDistance = distance;
        calculatedPillars++;
        if (direction) return new Vector3(position.x + distance, 0, position.z);
        return new Vector3(position.x, 0, position.z + distance);
    }

    /// <summary>
    /// Both strategy getters cycle 0, 1, 2 with the level: level 4 gives 1.
    /// </summary>
    public int getDirectionStrategy()
    {
        Debug.Log("GameManager_getDirectionStrategy================");
        return level % 3;
    }

    public int getDistanceStrategy()
    {
        Debug.Log("GameManager_getDistanceStrategy================");
        return level % 3;
    }

    /// <summary>
    /// Weighted pick over scales; if the walk reaches 0.65 first, rolls 0 to 5 pick it. Falls back
    /// to 1 only if no sum reaches the roll.
    /// </summary>
    public float getScale()
    {
        Debug.Log("GameManager_getScale================");
        int randomInt = randomObject.Next(0, 100);
        float sum = 0;
        foreach (var item in scales)
        {
            sum += item.Value;
            if (randomInt <= sum) return item.Key;
        }
        return 1;
    }

    /// <summary>
    /// Both arguments are ignored; the gap always comes from the weighted distance table.
    /// </summary>
    float distance(int distanceStrategy, float prevDistance)
    {
        Debug.Log("GameManager_distance================");
        return statisticDistance();
    }

    /// <summary>
    /// Chooses the next direction by strategy: 0 splits the level in half, 1 flips every second
    /// pillar, 2 uses the growing-run closure; any other value keeps the previous direction.
    /// </summary>
    bool direction(int directionStrategy, bool prevDirection)
    {
        Debug.Log("GameManager_direction================");
        if (directionStrategy == 0)
        {
            return halfStrategy(prevDirection);
        }
        if (directionStrategy == 1)
        {
            return nstrategy(prevDirection, 2);
        }
        if (directionStrategy == 2)
        {
            return increaseStrategyFn(prevDirection);
        }
        return prevDirection;
    }

    /// <summary>
    /// Gives 3.5, 4.5 or 5.5 as the level mod 3 is 0, 1 or 2; level 1 gives 4.5.
    /// </summary>
    float fixedDistance()
    {
        Debug.Log("GameManager_fixedDistance================");
        return level % 3 + 3.5f;
    }

    /// <summary>
    /// Weighted pick over distances; at level 1 the gaps 2.5 and 3 carry weights 43 and 41, so
    /// short gaps dominate early levels.
    /// </summary>
    float statisticDistance()
    {
        Debug.Log("GameManager_statisticDistance================");
        int randomInt = randomObject.Next(0, 100);
        float sum = 0;
        foreach (var item in distances)
        {
            sum += item.Value;
            if (randomInt <= sum) return item.Key;
        }
        return 3;
    }

    /// <summary>
    /// After a 4.5 gap returns 4, 3.5, 3 or 2.5 by (calculatedPillars / 2) mod 4, otherwise 4.5.
    /// For example calculatedPillars 6 gives 3 mod 4 = 3, so 2.5.
    /// </summary>
    float decreasingSin(float prevDistance)
    {
        Debug.Log("GameManager_decreasingSin================");
        if (prevDistance == 4.5f)
        {
            if ((calculatedPillars / 2) % 4 == 0) return 4;
            if ((calculatedPillars / 2) % 4 == 1) return 3.5f;
            if ((calculatedPillars / 2) % 4 == 2) return 3;
            if ((calculatedPillars / 2) % 4 == 3) return 2.5f;
        }
        return 4.5f;
    }

    /// <summary>
    /// A triangle wave with period 10 over calculatedPillars: 0 to 9 give 4.5, 4, 3.5, 3, 2.5, 2.5,
    /// 3, 3.5, 4, 4.5.
    /// </summary>
    float sinDistance(float prevDistance)
    {
        Debug.Log("GameManager_sinDistance================");
        if (calculatedPillars % 5 == 0)
        {
            if ((calculatedPillars / 5) % 2 == 0) return 4.5f;
            return 2.5f;
        }
        if (calculatedPillars % 5 == 1)
        {
            if ((calculatedPillars / 5) % 2 == 0) return 4;
            return 3;
        }
        if (calculatedPillars % 5 == 2)
        {
            return 3.5f;
        }
        if (calculatedPillars % 5 == 3)
        {
            if ((calculatedPillars / 5) % 2 == 0) return 3;
            return 4;
        }
        if ((calculatedPillars / 5) % 2 == 0) return 2.5f;
        return 4.5f;
    }

    /// <summary>
    /// Returns a closure that keeps the direction for growing runs: counting calls from 1, it flips
    /// on calls 2, 4, 7 and 11, so the gaps between flips are 2, 3, 4 and so on.
    /// </summary>
    Func<bool, bool> increaseStrategy()
    {
        Debug.Log("GameManager_increaseStrategy================");
        int threshold = 1;
        int count = 0;
        return (prevDirection) =>
        {
            if (count == threshold)
            {
                count = 1;
                threshold++;
                return !prevDirection;
            }
            else
            {
                count++;
                return prevDirection;
            }
        };
    }

    /// <summary>
    /// Same body as increaseStrategy, so its closure produces the same flip pattern with its own
    /// counters.
    /// </summary>
    Func<bool, bool> decreaseStrategy()
    {
        Debug.Log("GameManager_decreaseStrategy================");
        int threshold = 1;
        int count = 0;
        return (prevDirection) =>
        {
            if (count == threshold)
            {
                count = 1;
                threshold++;
                return !prevDirection;
            }
            else
            {
                count++;
                return prevDirection;
            }
        };
    }

    

    /// <summary>
    /// True while fewer than half the level's pillars have been placed (integer half); with 12
    /// pillars the first six positions get true.
    /// </summary>
    bool halfStrategy(bool prevDirection)
    {
        Debug.Log("GameManager_halfStrategy================");
        return calculatedPillars < LevelPillars(level) / 2;
    }

    /// <summary>
    /// Flips the direction whenever the placed count is a nonzero multiple of n; with n 2 it flips
    /// on counts 2, 4, 6.
    /// </summary>
    bool nstrategy(bool prevDirection, int n)
    {
        Debug.Log("GameManager_nstrategy================");
        if (calculatedPillars == 0) return prevDirection;
        if (calculatedPillars % n == 0) return !prevDirection;
        return prevDirection;
    }

    /// <summary>
    /// Random.Next's upper bound is exclusive, so this returns 2 or 3.
    /// </summary>
    int nextWaitBetweenAds()
    {
        Debug.Log("GameManager_nextWaitBetweenAds================");
        return randomObject.Next(2, 4);
    }

    /// <summary>
    /// Tweens the road's z rotation to 0 so the upright road falls flat; onRotateComplete on this
    /// object runs when the tween ends.
    /// </summary>
    void check()
    {
        Debug.Log("GameManager_check================");
        iTween.RotateTo(
    currentRoad.gameObject,
    iTween.Hash(

    "z", 0,
    "easetype", iTween.EaseType.easeInOutQuad,
    "speed", 200f,
    "oncomplete", "onRotateComplete",
    "oncompletetarget", this.gameObject
    ));
    }

    void onRotateComplete()
    {
        Debug.Log("GameManager_onRotateComplete================");
        StartCoroutine(vibrate());

        // Swaps priorities and references of the two virtual cameras so the blend moves to the
        // other camera each turn.
        int priority = nextVcam.Priority;
        nextVcam.Priority = currentVcam.Priority;
        currentVcam.Priority = priority;

        CinemachineVirtualCamera temp = nextVcam;
        nextVcam = currentVcam;
        currentVcam = temp;

        // The road's own script reports the landing; lastRoad is kept for a revive, and clearing
        // currentRoad lets the next press start a road.
        nextpos = currentRoad.GetComponent<RoadObjectScript>().CheckRoad;
        currentRoad.GetComponent<RoadObjectScript>().CheckRoadStatus();
        lastRoad = currentRoad;
        currentRoad = null;

        // The player controller moves the car using the hit flag.
        FindObjectOfType<PlayerController>().MovePlayers(hit);
    }

    /// <summary>
    /// The haptic fires a quarter second after the road lands.
    /// </summary>
    IEnumerator vibrate()
    {
        Debug.Log("GameManager_vibrate================");
        yield return new WaitForSeconds(0.25f);
        MMVibrationManager.Haptic(HapticTypes.LightImpact);
    }

    void _vibrate()
    {
        Debug.Log("GameManager_vibrate================");
        Handheld.Vibrate();
    }

    public void OngameOver()
    {
        Debug.Log("GameManager_OngameOver================");
        MMVibrationManager.Haptic(HapticTypes.Warning);

        // The fail camera takes the current camera's priority, and the current camera takes the
        // next one's.
        int priority = nextVcam.Priority;
        failCam.Priority = currentVcam.Priority;
        currentVcam.Priority = priority;

        cameraAnimator.SetTrigger("Game_End");
        isGameOver = true;

        HudUI.SetActive(false);
        Gameoverui.SetActive(true);

        // The retry button shows only on the first failure of this scene load.
        if (retries == 0)
        {
            Gameoverui.transform.Find("retry").gameObject.SetActive(true);
        }
        else
        {
            Gameoverui.transform.Find("retry").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the run score, hides the banner and reloads the scene, which rebuilds this manager
    /// from the saved level.
    /// </summary>
    public void RestrtGame()
    {
        Debug.Log("GameManager_RestrtGame================");
        BetweenLevelsScript.store.GameScore = 0;

        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("HideBanner");

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void RestartAfterSucess()
    {
        Debug.Log("GameManager_RestartAfterSucess================");
        BetweenLevelsScript.store.GameScore = 0;

        // MeterAnimation counts levelCoins down while crediting one coin per step, so this adds
        // only what the meter has not yet paid; once it has finished, it adds zero.
        EconomyManager.instance.AddCoins(levelCoins);
        EconomyManager.instance.Save();

        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("HideBanner");

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void RetryGame()
    {
        Debug.Log("GameManager_RetryGame================");



        Debug.Log(gameObject.name + "---------------");

        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");

        
        // Asks the activity to show a video; the revive or restart happens in watchVideoSuccess or
        // watchVideoFailed, not here.
        currentActivity.Call("showVideo", new object[] { "test01" });
    }

    public void Home()
    {
        Debug.Log("GameManager_Home================");
        SceneManager.LoadScene("Menu");
    }

    public void OnLevelComplete()
    {
        Debug.Log("GameManager_OnLevelComplete================");
        // Only the current camera's priority changes; the next camera keeps its own.
        int priority = nextVcam.Priority;
        currentVcam.Priority = priority;

        player.GetComponent<PlayerController>().anim.SetTrigger("Success");

        cameraAnimator.SetTrigger("Game_End");
        isGameOver = true;

        // Saving the raised level before any reload makes the next load start the new level.
        level++;
        PlayerPrefs.SetInt("level", level);
        LevelCompleteui.SetActive(true);

        LevelCompleteScene.SetActive(true);

        characterCoinsText.text = "+" + levelCoins;

        StartCoroutine(MeterAnimation());

        character.giveMoney();

        AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("showInters");

        Debug.Log("-------------------------");
    }

    /// <summary>
    /// After 1 second pays levelCoins one at a time over about 2 seconds; level 3 gives 15 coins at
    /// 2 / 15 ≈ 0.13 s each. With zero coins the loop is skipped, so the delay is never divided by
    /// zero.
    /// </summary>
    IEnumerator MeterAnimation()
    {
        Debug.Log("GameManager_MeterAnimation================");
        int capturedCoins = levelCoins;
        yield return new WaitForSeconds(1f);

        while (levelCoins > 0)
        {
            levelCoins--;
            EconomyManager.instance.AddCoins(1);
            characterCoinsText.text = "+" + levelCoins;
            yield return new WaitForSeconds(2f / capturedCoins);
        }

        characterCoinsText.gameObject.GetComponent<Animator>().SetTrigger("CoinAmountEnd");
        character.stopGiveMoney();
    }

    /// <summary>
    /// Puts the car back on the pillar released from at a fixed height with the pillar parent's
    /// rotation, hides the game over UI and drops the end and fail cameras to priority 0.
    /// </summary>
    public void watchVideoSuccess()
    {
        cameraAnimator.SetTrigger("Game_Start");

        currentPillar = lastPillar;

        nextposition = currentPillar.transform.parent.position;
        nextposition.y = 2.5146f;
        player.transform.position = nextposition;

        player.transform.rotation = currentPillar.transform.parent.rotation;
        Gameoverui.SetActive(false);
        isGameOver = false;
        HudUI.SetActive(true);

        endCam.Priority = 0;
        failCam.Priority = 0;

        // Swaps the camera pair and raises the new current one by one so it wins the blend.
        CinemachineVirtualCamera temp = nextVcam;
        nextVcam = currentVcam;
        currentVcam = temp;

        ++currentVcam.Priority;

        // Removes the road that fell and re-enables input for a new attempt.
        Destroy(lastRoad.gameObject);
        MoveCar = false;

        // Gives back one pillar in the count, and the raised retries hides the retry button next
        // time.
        totalPillars++;

        retries++;
        hit = true;

        FindObjectOfType<PlayerController>().Revive();
    }

    /// <summary>
    /// A failed video is handled like a plain restart.
    /// </summary>
    public void watchVideoFailed()
    {
        RestrtGame();
    }
}
