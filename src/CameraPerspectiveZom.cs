using UnityEngine;

/// <summary>
/// Holds minZoom and maxZoom as public fields editable in the inspector.
/// </summary>
public class CameraPerspectiveZom : MonoBehaviour
{

    private float newFoV;
    public float minZoom = 50;
    public float maxZoom = 80;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
