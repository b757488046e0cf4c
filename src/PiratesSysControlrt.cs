using UnityEngine;

public class PiratesSysControlrt : MonoBehaviour
{

    public GameObject Flower;
        // Use this for initialization
        void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Flower must carry a ParticleSystem, or Play throws.
    /// </summary>
    public void  Click()
    {
        Flower.GetComponent<ParticleSystem>().Play();
    }
}
