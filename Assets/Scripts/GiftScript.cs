/*
 * Collectible that, when the Player enters its trigger, adds one to GlobalScript's sound count,
 * plays the gather sound, sets its other audio source to full volume and destroys itself.
 */
using UnityEngine;

public class GiftScript : MonoBehaviour
{
    private GlobalScript _global;

    public AudioSource _MySound;
    public AudioSource _Gather;

    // Use this for initialization
    void Start()
    {
        _global = GameObject.FindGameObjectWithTag("Global").GetComponent<GlobalScript>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            _global.Acc();
            _Gather.Play();
            _MySound.volume = 1;
            DestroyObject(gameObject);
        }
    }
}
