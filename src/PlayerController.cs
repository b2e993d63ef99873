/*
 * Moves the player's car between pillars with iTween and handles the end of each move. MovePlayers
 * hands a hit flag to MovePlayerToNewPosition, which tweens to GameManager.nextposition on a hit
 * or to nextpos on a miss; iTween then calls onMoveComplete with the same flag. A hit stops the
 * car and turns it to the heading of the current pillar's parent. A miss lets the car fall under
 * gravity and ends the game. The reviving flag skips the Start and Stop animation triggers for the
 * one move that follows Revive.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public PillarScript currentpillers;
    public GameObject DestroyEffect;

    public Animator anim;

    bool wasHit; //if the player managed to collide with the next pillar then over condition for animation goes here

    public bool FirstTime = true;

    bool reviving = false;

    public Vector3 newRot;
    // Use this for initialization
    void Start () {

        Debug.Log("PlayerController_Start==============");
        // The Animator lives under the child named Car, and ChangeCar fetches it again after
        // swapping the model.
        anim = transform.FindChild("Car").GetComponentInChildren<Animator>(); //get the animator;
        Debug.Log(anim);
        anim.enabled = true; //make sure it is enabled while starting the game;
    }

    public void ChangeCar()
    {
        Debug.Log("PlayerController_ChangeCar==============");

        Transform t = transform.FindChild("Car");
        // Only the first child of Car is destroyed. The item chosen in the store is instantiated
        // under Car, and its own Animator becomes anim.
        GameObject currentCar = t.GetChild(0).gameObject;
        Destroy(currentCar);

        GameObject newCar = Instantiate(EconomyManager.instance.storeUsedItem, t);
        anim = newCar.GetComponent<Animator>();
        anim.enabled = true;
    }
    void Reactive()
    {

    }
    void OnTriggerExit(Collider incoming)
    {
    }

    /// <summary>
    /// Called by iTween as the oncomplete target, and receives the oncompleteparams value set in
    /// MovePlayerToNewPosition.
    /// </summary>
    void onMoveComplete(bool wasHit)
    {
        Debug.Log("PlayerController_onMoveComplete==============");
        if(wasHit)
        {
            if (!reviving)
            {
                anim.SetTrigger("Stop");
            }
            // The revive state lasts for one successful landing only.
            reviving = false;


            // When no pillars remain there is no next heading to turn toward, so the rotation is
            // skipped.
            if (GameManager._gameManager.totalPillars > 0)
            {
                iTween.RotateTo(gameObject, iTween.Hash("x", 0, "y", GameManager._gameManager.currentPillar.transform.parent.eulerAngles.y, "z", 0, "easetype",
                iTween.EaseType.easeInSine, "speed", 250, "oncomplete", "onRotateComplete"));
            }
            GetComponent<Rigidbody>().isKinematic = true;
        }
        else
        {
            anim.SetTrigger("Fall");

            Rigidbody rb = gameObject.GetComponent<Rigidbody>();

            rb.isKinematic = false;
            rb.useGravity = true;
            // Turning kinematic off and enabling gravity hands the car to physics, starting it
            // with a velocity of one on each axis.
            rb.velocity = Vector3.one;

            Invoke("Over", 0f);
        }
        // Both outcomes clear the per-move state (nextpos, the reach flag and hit), so the next
        // move has to be prepared again.
        GameManager._gameManager.nextpos = null;
        FindObjectOfType<GameManager>().RoadCompletToReach = false;
        GameManager._gameManager.hit = false;
        
    }


    void MovePlayerToNewPosition(bool wasHit) //THis function moves the car to the next pillar;
    {

        Debug.Log("PlayerController_MovePlayerToNewPosition==============");

        this.wasHit = wasHit;
        GetComponent<Rigidbody>().isKinematic = true;
        Vector3 vect = GameManager._gameManager.nextposition;
                
        // The car is between pillars from here on, so no pillar counts as current until a trigger
        // sets one.
        GameManager._gameManager.currentPillar = null;

        if (!reviving)
        {
            anim.SetTrigger("Start"); //Car starting animation;
        }

        float duration;
        if (wasHit == true)
        {
            Vector3 movedist = transform.position - vect;
            duration = movedist.magnitude;
            // The speed passed to iTween is the travel distance, with a floor of 4. Because speed
            // is in units per second, any gap of 4 units or more takes about one second, while a
            // 2-unit gap at speed 4 takes half a second.
            duration = Mathf.Max(duration, 4);

            // The height is fixed at 2.5146, the same value written into nextposition.
            iTween.MoveTo(gameObject, iTween.Hash("x", vect.x, "y", 2.5146f, "z", vect.z, "easetype", iTween.EaseType.easeInSine, "speed",
                duration, "oncomplete", "onMoveComplete", "oncompletetarget", gameObject, "oncompleteparams", wasHit));
        }
        else
        {
            // On a miss the target is the nextpos transform, which is cleared before the tween
            // starts.
            Vector3 v = (GameManager._gameManager.nextpos.position);
            GameManager._gameManager.nextpos = null;


            Vector3 movedist = transform.position - v;
            duration = movedist.magnitude;
            duration = Mathf.Max(duration, 4);

            iTween.MoveTo(gameObject, iTween.Hash("x", v.x, "y", 2.5146f, "z", v.z, "easetype", iTween.EaseType.easeInSine, "speed",
            duration, "oncomplete", "onMoveComplete", "oncompletetarget", gameObject, "oncompleteparams", wasHit));

            
        }

    }
    //FUnction called by Gamemanager;
    public void MovePlayers(bool wasHit)
    {
        Debug.Log("PlayerController_MovePlayers==============");
        MovePlayerToNewPosition(wasHit);
    }

    void Complete() //Function called when the player has traversed all pillars;
    {
        Debug.Log("PlayerController_Complete==============");


        GameManager._gameManager.OnLevelComplete();
    }

    /// <summary>
    /// Reuses the hit path: it sets reviving so the Start and Stop triggers are skipped, plays
    /// Revive, and moves the car as if the landing succeeded.
    /// </summary>
    public void Revive()
    {
        Debug.Log("PlayerController_Revive==============");
        reviving = true;
        anim.SetTrigger("Revive");
        MovePlayerToNewPosition(true);
    }
    
    void Over()
    {
        
        Debug.Log("PlayerController_Over==============");

        GameManager._gameManager.OngameOver();

    }
}
