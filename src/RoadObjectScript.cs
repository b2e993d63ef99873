using UnityEngine;

public class RoadObjectScript : MonoBehaviour {

    public Transform CheckRoad;
    public MeshRenderer RoadMaterial;

    // Use this for initialization
    void Start () {
		
	}

    //Function for CheckRoad to determine the status and also the score for the level clearing;
    public void CheckRoadStatus()
    {
        // The debug ray uses the same origin, 3 units above CheckRoad, as the real cast below.
        Debug.DrawRay(CheckRoad.position + Vector3.up * 3, Vector3.down * 100, Color.red,Mathf.Infinity,true);
        RaycastHit hit;
        // Casts down from the road tip. Only a collider whose name contains "Collider" counts as a
        // landing, and that collider must carry a PillarScript.
        if (Physics.Raycast(CheckRoad.position + Vector3.up * 3, transform.TransformDirection(Vector3.down), out hit, Mathf.Infinity))
        {
            if(hit.transform!=null)
            {
                if (hit.collider.name.Contains("Collider")) //check if the ground is able to load the car
                {
                    FindObjectOfType<GameManager>().RoadCompletToReach = true;
                    // A landing aims the car at the target pillar's centre at the fixed driving
                    // height.
                    GameManager._gameManager.nextposition = new Vector3(GameManager._gameManager.targetPillar.transform.position.x, 2.5146f,
                    GameManager._gameManager.targetPillar.transform.position.z);

                    GameManager._gameManager.hit = true; // Hit implies the car is on a suitable path and not on a hollow path

                    hit.collider.GetComponent<PillarScript>().ShowScore(GetScore(hit)); //calcuate the score
                }
                else
                {
                    GameManager._gameManager.hit = false;
                }
            }
        }
        // When the ray hits nothing, hit keeps its previous value. A miss needs nextpos to be
        // set.
        if(GameManager._gameManager.hit==false)
        {
            FindObjectOfType<GameManager>().RoadCompletToReach = false;
            GameManager._gameManager.nextposition = new Vector3(GameManager._gameManager.nextpos.transform.position.x, 2.5146f,
                GameManager._gameManager.nextpos.transform.position.z);
        }

    }

    //// Finding the distance between the collision point and the pillar to calculate the score

    float GetScore (RaycastHit hit)
    {
        

        // Only x and z are compared, against the collider's parent. A parent at (5, ·, 0) with a
        // hit at (5.15, ·, 0) gives 0.15, which scores Great.
        Vector3 pos = hit.collider.transform.parent.position;
        Vector3 center = new Vector3(pos.x, 0, pos.z);

        Vector3 hitPoint;

        hitPoint = new Vector3(hit.point.x, 0, hit.point.z);

        float distance = Vector3.Distance(center, hitPoint);

        return distance;

    }
	void LateUpdate () {

        // The texture repeats along the road's length: an x scale of 6 tiles it 6 times instead of
        // stretching it. Reading .material gives this renderer its own material copy.
        RoadMaterial.material.SetTextureScale("_MainTex", new Vector2(transform.localScale.x * 1, 1));
		
	}
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(CheckRoad.localPosition, Vector3.down);
    }
}
