/*
 * Runs the two-player turn loop. Holding the button keeps Rotate(true) on the player in the air,
 * and each full turn about z counts as a flip. A ramp collision calls RotateRamp, which retunes
 * jump force and torque from the change in flips, swaps the players, launches the other one and
 * scores the finished turn. Each frame Update checks for a finished flip, a bad landing and the
 * new height, which drives the height text, a manually scrubbed timeline and a bar scaled to the
 * last turn's peak. Start must run first, as it picks the current player and subscribes to the
 * ramp's events.
 */
using System;

using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public class gameManager : MonoBehaviour
{
    public Player player1;
    public Player player2;
    /// <summary>
    /// currentPlayer is the one in the air and under input, while nextPlayer waits on the ramp;
    /// RotateRamp swaps them on every counted landing.
    /// </summary>
    Player nextPlayer;
    Player currentPlayer;
    Rigidbody rb1;
    Rigidbody rb2;
    public Animator player1Animator;
    public Animator player2Animator;
    Rigidbody currentRb;
    CinemachineVirtualCamera nextCam;
    /// <summary>
    /// Start-of-game pose, restored on the player who has just landed; positions keep only x and z,
    /// so that player keeps its height.
    /// </summary>
    Vector3 player1InitialAngles;
    Vector3 player2InitialAngles;
    Vector3 player1InitialPosition;
    Vector3 player2InitialPosition;
    public Ramp ramp;
    bool fail;
    bool isTapLeft;
    public float currentForce;
    public float initialForce;
    bool inLoop;
    bool isLooped;
    public GameObject restartButton;
    /// <summary>
    /// Heights in hundredths of a unit above the baseline: this turn's peak, the previous turn's
    /// peak and the best over all finished turns.
    /// </summary>
    int highestPoint;
    int prevTurnHighestPoint;
    int totalHighestPoint;
    public int totalPoints;
    public int numberOfFlips;
    public int maxFlips;
    public int expectedFlips;
    public Text totalPointsUI;
    public Text hightUI;
    public Text pointsUI;
    public Text comboUI;
    public float increaseForce;
    public float increaseRotation;
    public float minForce;
    public float minTorque;
    public float collisionGravity;
    public float forgivnessMax;
    public float forgivnessMin;
    int prevTurnFlip;
    int prevprevTurnFlip;
    int roundWithoutIncrease;
    public float deadJumpForce;
    public GameObject GameOverCam;
    public GameObject GameCam;
    bool penalty;
    public GameObject SpinEffectDefault;
    public Animator CanvasAnimator;
    public PlayableDirector pb;
    public float hightForTimeline;
    float prevHighet;
    public CinemachineVirtualCamera gameSkyCam;
    public bool rotated;
    /// <summary>
    /// Set in Start so that player2's starting height reads as zero.
    /// </summary>
    float hightDiff;
    bool startClicked;
    public Animator rampAnimator;
    public AudioSource audioSource;
    public AudioClip spinCompletedAudio;
    public AudioClip FailedAudio;
    public AudioClip LandedAudio;
    public Image bar;
    public RectTransform barIndicator;
    public GameObject store;
    public Camera mainCamera;
    public GameObject mainCanvas;
    public EconomyManager economyManager;

    public Image tapiaho;
    public Animator tapiahiAnimator;

    /// <summary>
    /// Hides the game UI and mutes sound while the store is open; OnStoreClosed undoes both and
    /// also hides cmstore.
    /// </summary>
    public void OnStoreClicked()
    {
        mainCanvas.SetActive(false);
        store.SetActive(true);
        this.audioSource.mute = true;
    }

    public void OnStoreClosed()
    {
        mainCanvas.SetActive(true);
        store.SetActive(false);
        this.audioSource.mute = false;
		this.cmstore.SetActive(false);
    }

    
    public void OnStartClicked()
    {
        CanvasAnimator.SetTrigger("GameStart");
        // Manual mode stops the timeline from playing on its own; it moves only when
        // CalculateHighestPoint changes pb.time and calls Evaluate.
        pb.timeUpdateMode = DirectorUpdateMode.Manual;
        startClicked = true;
    }


    public float rotation;
    public float prevRotation;

    bool specialTriggered;
    bool firstUpdate;
    public GameObject cmstore;
    void Start()
    {
        Debug.Log("gameManager_Awake=============");
        Text[] allTextObjects = (Text[]) FindObjectsOfType(typeof(Text));
        foreach (Text textObject in allTextObjects) {
            Debug.Log(textObject.gameObject.name + "++++====" + textObject.text + "********");
        }

        rb1 = player1.GetComponent<Rigidbody>();
        rb2 = player2.GetComponent<Rigidbody>();
        player1InitialAngles = player1.transform.localEulerAngles;
        player2InitialAngles = player2.transform.localEulerAngles;
        player1InitialPosition = new Vector3(player1.transform.position.x, 0f, player1.transform.position.z);
        player2InitialPosition = new Vector3(player2.transform.position.x, 0f, player2.transform.position.z);
        currentPlayer = player1;
        nextPlayer = player2;
        currentRb = rb1;


        ramp.OnRampCollision += RotateRamp;
        ramp.OnRotationComplete += ThrowNextPlayer;
        isTapLeft = false;
        fail = false;
        hightDiff = -player2.gameObject.transform.position.y;
    }

    public GameObject highetFollower;
    void FixedUpdate()
    {
        // Only y follows the current player; the follower's x and z stay where they are.
        highetFollower.transform.position = new Vector3(highetFollower.transform.position.x, currentPlayer.gameObject.transform.position.y, highetFollower.transform.position.z);

    }
    void Update()
    {
        // The store is hidden once, on the first frame; the flag stops later frames from closing
        // it after the player opens it.
        if (!firstUpdate)
        {
            store.SetActive(false);
            firstUpdate = true;
        }
        // Before Start is pressed, or after a failure, no input, flip, landing or height checks
        // run.
        if (fail || !startClicked)
            return;


        if (Input.GetMouseButtonDown(0))
        {
            tapiahiAnimator.SetTrigger("Start");
            isTapLeft = false;
            currentPlayer.Rotate(true);
        }
        if (Input.GetMouseButton(0))
        {

            // Each held frame adds the change in the absolute x component of the rotation
            // quaternion, not an angle. The divisor grows with expectedFlips: 0.9 for one expected
            // flip and 3.7 for three, so harder turns need more spinning to fill.
            rotation = Math.Abs(prevRotation - Math.Abs(currentPlayer.transform.rotation.x));

            tapiaho.fillAmount += rotation / ((1.4f * expectedFlips) - 0.5f);




            prevRotation = Math.Abs(currentPlayer.transform.rotation.x);

            // fillAmount is clamped to 1, so this catches a full indicator. The bonus applies once
            // per turn, because RotateRamp clears specialTriggered, and it stays in currentForce
            // for every later jump.
            if (Math.Abs(tapiaho.fillAmount - 1) < 0.001 && !specialTriggered)
            {
                tapiahiAnimator.SetTrigger("Special");
                tapiahiAnimator.SetBool("SpecialMode",true);
                var specialAnim = (currentPlayer == player1) ? player1Animator : player2Animator;
                specialAnim.SetBool("Special", true);
                specialTriggered = true;
                currentForce += specialIncrease;
			}
        }
        else
        {
            // While released, the indicator drains a fixed amount per frame, faster for more
            // expected flips: 0.002 per frame when expectedFlips is 2.
            tapiaho.fillAmount -= 0.001f * expectedFlips;
            
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Storing the current rotation as the baseline stops the next press from counting the
            // turn made while released.
            prevRotation = Math.Abs(currentPlayer.transform.rotation.x);
            rotation = 0;
            isTapLeft = true;
            currentPlayer.Rotate(false);
            if (!specialTriggered)
            {
                tapiahiAnimator.SetTrigger("End");
            }
        }
        CheckForLoop();
        CheckForFail();
        CalculateHighestPoint();
    }

    void CalculateHighestPoint()
    {
        // Height in hundredths: a y of 2.35 above the baseline gives 235.
        int currentHeight = (int)(((currentPlayer.transform.position.y + hightDiff) * 100));

        if (currentHeight > highestPoint)
        {
            highestPoint = currentHeight;
            if (currentHeight > totalHighestPoint)
            {
                // Integer division comes first: 235 / 100 = 2, and 2 times 3.2 gives 6.4, shown as
                // 6. Only a height above the best finished turn updates the text.
                hightUI.text = ((int)((currentHeight / 100) * 3.2)).ToString();
            }
        }

        // Above hightForTimeline the timeline follows the flight. It moves forward by speed / 100
        // each frame while rising and back while falling, never below 0.
        if (currentHeight > hightForTimeline && currentPlayer.GetComponent<Rigidbody>().velocity.y > 0)
        {
            pb.time += (currentPlayer.GetComponent<Rigidbody>().velocity.magnitude / 100);            
            pb.Evaluate();
        }
        if (currentHeight > hightForTimeline && currentPlayer.GetComponent<Rigidbody>().velocity.y < 0)
        {
            
            pb.time -= (currentPlayer.GetComponent<Rigidbody>().velocity.magnitude / 100);
            pb.time = Math.Max(pb.time, 0);
            pb.Evaluate();
        }
        var playerAnimator = (currentPlayer == player1) ? player1Animator : player2Animator;
        playerAnimator.SetFloat("Hight", currentHeight);
        playerAnimator.SetFloat("Speed", currentPlayer.GetComponent<Rigidbody>().velocity.magnitude);

        prevHighet = currentHeight;
        // On the first turn prevTurnHighestPoint is 0, so it divides by at least 1: the bar fills
        // once the player rises.
        bar.fillAmount = (float) currentHeight / Math.Max(prevTurnHighestPoint, 1);
        // The indicator is anchored at the same fraction, so with a peak of 400 a height of 200
        // puts it halfway. Since fillAmount is clamped to 1, a height above last turn's peak pins
        // it at the top.
        barIndicator.anchorMin = new Vector2(barIndicator.anchorMin.x,  bar.fillAmount);
        barIndicator.anchorMax = new Vector2(barIndicator.anchorMax.x,bar.fillAmount);
        barIndicator.anchoredPosition = new Vector2(barIndicator.anchoredPosition.x, 0);
    }
    void CheckForLoop()
    {
        // A flip counts only when z is first read within 0.001 of 180 and later within 0.001 of 0;
        // inLoop holds the halfway mark between frames.
        if (Math.Abs(currentPlayer.transform.localEulerAngles.z - 180) < 0.001)
        {
            inLoop = true;
        }
        if (inLoop && Math.Abs(currentPlayer.transform.localEulerAngles.z) < 0.001)
        {
            inLoop = false;
            CompleteRotation();
        }

    }
    void CheckForFail()
    {
        Debug.Log("gameManager==============");
        Debug.DrawRay(currentPlayer.transform.position, Vector3.down * 0.75f, Color.red, 0.5f);

        Vector3 InitialAngles = (currentPlayer == player1) ? player1InitialAngles : player2InitialAngles;

        RaycastHit hit;
        // Casts downward only while GetVelocity() is under 1, with a ray length of |GetVelocity()|
        // / 6; a hit on anything not tagged Ramp is ignored.
        if (currentPlayer.GetVelocity() < 1 && Physics.Raycast(currentPlayer.transform.position, Vector3.down, out hit, Math.Abs(currentPlayer.GetVelocity()) / 6f))
        {
            if (!hit.transform.CompareTag("Ramp"))
                return;
            // Break runs on every qualifying ramp hit, before the landing is judged.
            currentPlayer.Break();
            // The landing fails when x lies within [forgivnessMin, forgivnessMax] while y still
            // matches the start angle, or when y has moved more than 0.01 from the start angle.
            if ((currentPlayer.transform.localEulerAngles.x <= forgivnessMax && currentPlayer.transform.localEulerAngles.x >= forgivnessMin && (Math.Abs(currentPlayer.transform.localEulerAngles.y - InitialAngles.y) < 0.01f)) || Math.Abs(currentPlayer.transform.localEulerAngles.y - InitialAngles.y) > 0.01)
            {
                fail = true;
                currentPlayer.Rotate(false);
                GameOver();
            }
        }

    }
    /// <summary>
    /// Runs once per detected flip: adds a spin effect parented to the player, raises the combo
    /// shown as X1, X2 and so on, and plays the spin sound and animation.
    /// </summary>
    void CompleteRotation()
    {
        Instantiate(SpinEffectDefault, currentPlayer.transform.position, Quaternion.EulerAngles(0, 0, 0), currentPlayer.transform);
        isLooped = true;
        numberOfFlips += 1;
        comboUI.text = "X" + numberOfFlips.ToString();
        CanvasAnimator.SetTrigger("RotateHit");
        Animator animator = (currentPlayer == player1) ? player1Animator : player2Animator;
        audioSource.PlayOneShot(spinCompletedAudio);
        animator.SetTrigger("Spin");

    }

    void DidntRotated()
    {
    }
    void GivePoints()
    {
        Debug.Log("gameManager_GivePoints==================");
        // Score is peak times flips: a peak of 300 with 2 flips adds 600, while a turn with no
        // flips scores nothing. Coins still grow by peak / 100 with integer division (3 here) and
        // are not saved until GameOver calls Save.
        totalPoints += highestPoint * numberOfFlips;
        economyManager.coins += highestPoint / 100;
        totalPointsUI.text = totalPoints.ToString();
        // The peak stored here sets the scale of next turn's height bar.
        prevTurnHighestPoint = highestPoint;
        if (prevTurnHighestPoint > totalHighestPoint)
        {
            totalHighestPoint = prevTurnHighestPoint;
        }
        highestPoint = 0;
        numberOfFlips = 0;
        comboUI.text = "X" + numberOfFlips.ToString();
            tapiaho.fillAmount = 0;



	}
    void RotateRamp(Collision other)
    {
        // Collisions from a body moving up faster than 1, or from the waiting player, are not
        // landings.
        if (other.gameObject.GetComponent<Rigidbody>().velocity.y > 1f || other.gameObject.GetComponent<Player>() == nextPlayer)
        {
            return;
        }
        if (fail)
        {
            // After a failure, a ramp collision only plays Crush on the player that is not current
            // and skips all turn logic.
            var deadAnim = (currentPlayer == player1) ? player2Animator : player1Animator;

            deadAnim.SetTrigger("Crush");
            return;
        }
        if (!isLooped)
        {
            DidntRotated();
        }
        if (numberOfFlips > maxFlips)
        {
            maxFlips = numberOfFlips;
            roundWithoutIncrease = 0;
        }
        else
        {
            roundWithoutIncrease += 1;
        }
        // Force and torque follow the change in flips since the last turn. With increaseForce 2,
        // going from 1 flip to 3 adds 4 force and 2 × increaseRotation torque to both players, and
        // sets expectedFlips to 4. An equal nonzero count adds half a step. Fewer flips subtract
        // the difference and set expectedFlips to last turn's count plus one. Two turns of zero
        // change nothing.
        if (numberOfFlips > prevTurnFlip)
        {
            expectedFlips = numberOfFlips + 1;
            currentForce = currentForce + ((numberOfFlips - prevTurnFlip) * increaseForce);
            player1.rotationTorque += ((numberOfFlips - prevTurnFlip) * increaseRotation);
            player2.rotationTorque += ((numberOfFlips - prevTurnFlip) * increaseRotation);
        }

        if (prevTurnFlip == numberOfFlips && numberOfFlips > 0)
        {
            currentForce = currentForce + (increaseForce / 2f);
            player1.rotationTorque += (increaseRotation / 2f);
            player2.rotationTorque += (increaseRotation / 2f);
        }
        if (numberOfFlips < prevTurnFlip)
        {
            expectedFlips = prevTurnFlip + 1;
            currentForce = currentForce - ((prevTurnFlip - numberOfFlips) * increaseForce);
            player1.rotationTorque -= ((prevTurnFlip - numberOfFlips) * increaseRotation);
            player2.rotationTorque -= ((prevTurnFlip - numberOfFlips) * increaseRotation);
        }
        prevprevTurnFlip = prevTurnFlip;
        prevTurnFlip = numberOfFlips;
        currentPlayer.Land();
		currentPlayer.Rotate(false);
        // The players swap roles here, so from this point currentPlayer is the one launched with
        // currentForce, and the ramp tilts to the side that matches it.
        Player tempPlayer = nextPlayer;
        nextPlayer = currentPlayer;
        currentPlayer = tempPlayer;
        currentPlayer.Jump(currentForce);
        ramp.Rotate((currentPlayer == player1) ? "right" : "left");
        rotated = false;
        Animator jumpingAnimator = (currentPlayer == player2) ? player2Animator : player1Animator;
        Animator landingAnimator = (currentPlayer == player2) ? player1Animator : player2Animator;
        audioSource.PlayOneShot(LandedAudio);
        landingAnimator.SetTrigger("Land");
        landingAnimator.SetBool("inAir", false);
        jumpingAnimator.SetTrigger("Jump");
        jumpingAnimator.SetBool("inAir", true);
        isLooped = false;
        var specialAnim = (nextPlayer == player1) ? player1Animator : player2Animator;
        tapiahiAnimator.SetBool("SpecialMode", false);
        specialAnim.SetBool("Special", false);
        // The trigger is picked by the new jumper and fires only if special mode was reached in
        // the turn that just ended.
        string trigger = currentPlayer == player1 ? "SpecialP1Jump" : "SpecialP2Jump" ;

        if (specialTriggered)
        {
            rampAnimator.SetTrigger(trigger);
        }

        specialTriggered = false;
        // GivePoints still reads highestPoint and numberOfFlips from the finished turn, then
        // resets them for the new one.
        GivePoints();

        // The player who landed returns to its starting x, z and angles but keeps its current
        // height.
        Vector3 position = (nextPlayer == player1) ? player1InitialPosition : player2InitialPosition;
        nextPlayer.transform.eulerAngles = (nextPlayer == player1) ? player1InitialAngles : player2InitialAngles;
        nextPlayer.transform.position = new Vector3(position.x, nextPlayer.transform.position.y, position.z);
    }

    /// <summary>
    /// Saves coins, switches to the game-over camera, frees both bodies' constraints, launches the
    /// other player with deadJumpForce and tilts the ramp. The game-over UI follows one second
    /// later from WaitForFail.
    /// </summary>
    void GameOver()
    {
        Debug.Log("gameManager_GameOver================");
        economyManager.Save();
        GameOverCam.SetActive(true);
        GameCam.SetActive(false);

        currentPlayer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

        nextPlayer.Jump(deadJumpForce);
        ramp.Rotate((currentPlayer == player1) ? "right" : "left");
        nextPlayer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        Animator animator = (currentPlayer == player1) ? player1Animator : player2Animator;
        audioSource.PlayOneShot(FailedAudio);
        animator.SetTrigger("Crush");
        StartCoroutine(WaitForFail());

    }

    IEnumerator WaitForFail()
    {
        Debug.Log("gameManager_WaitForFail=================");
        yield return new WaitForSeconds(1f);
        CanvasAnimator.SetTrigger("GameOver");
    }
    public void OnRestartClicked()
    {
        Debug.Log("gameManager_OnRestartClicked================");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game1");
    }

    void ThrowNextPlayer()
    {
        if (fail)
            return;       
    }

    /// <summary>
    /// Added to currentForce once each time the special indicator fills.
    /// </summary>
    public float specialIncrease;


}
