using UnityEngine;

public class Cube : MonoBehaviour
{
    public AudioSource audio_source;
    public MeshRenderer mesh;
    public GameObject particle;
    public BoxCollider box;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Disabling the collider stops further OnMouseDown calls once the cube has been tapped.
    /// </summary>
    void OnMouseDown()
    {
        audio_source.Play();
        particle.SetActive(true);
        mesh.enabled = false;
        box.enabled = false;
    }
}
