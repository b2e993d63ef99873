/*
 * For each object in g, builds an outline mesh from its mesh with
 * MeshProcessor.processForOutlineMesh, then spawns a new object with the same position, rotation
 * and scale that renders that mesh with mat.
 */
using UnityEngine;


public class Demonstration_MeshProcessing : MonoBehaviour
{
    public GameObject[] g;
    public Material mat;

    // Start is called before the first frame update
    void Start()
    {
        foreach (GameObject go in g)
        {
            var mesh = go.GetComponent<MeshFilter>().mesh;

            var processedMesh = MeshProcessor.processForOutlineMesh(mesh);

            GameObject processedGameObject = new GameObject();
            processedGameObject.transform.position = go.transform.position;
            processedGameObject.transform.rotation = go.transform.rotation;
            processedGameObject.transform.localScale = go.transform.localScale;
            processedGameObject.name = go.name + " processed outline";

            processedGameObject.AddComponent<MeshFilter>().mesh = processedMesh;
            processedGameObject.AddComponent<MeshRenderer>().material = mat;

            // _Width is 0.05 divided by the source object's x scale; for example, a scale of 2
            // sets it to 0.025.
            processedGameObject.GetComponent<MeshRenderer>().material.SetFloat("_Width", 0.05f / go.transform.localScale.x );
        }
    }
}
