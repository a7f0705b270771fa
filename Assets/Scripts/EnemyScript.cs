using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    private GlobalScript _global;

    public AudioSource MonsterHit;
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
        // Only an object named exactly "Player" costs a heart and plays the hit sound; other
        // triggers are ignored.
        if (other.name=="Player")
        {
            MonsterHit.Play();
            _global.DecreaseHearts();
        }
    }
}
