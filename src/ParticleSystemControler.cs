using UnityEngine;

public class ParticleSystemControler : MonoSingleMode<ParticleSystemControler>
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
    public void Play()
    {
        Flower.GetComponent<ParticleSystem>().Play();
    }

}
