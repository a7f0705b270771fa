using UnityEngine;

public class ExitScript : MonoBehaviour
{
    public AudioSource WinSound;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Only the object named "Player" plays the win sound and returns to the menu.
        if (other.name == "Player")
        {
            WinSound.Play();
            Application.LoadLevel("MenuScreen");
        }
    }
}
