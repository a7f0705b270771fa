/*
 * Holds the shared game state: a metronome beat clock, the collected-sound count and the hearts.
 * Other scripts read _last_beat and _interval to judge timing and call Acc and DecreaseHearts,
 * while Update enables the portal's collider once three sounds are collected.
 */
using UnityEngine;

public class GlobalScript : MonoBehaviour
{
    public float _BPM;
    public float _interval;
    public float _last_beat;
    public float _step = 10;

    public AudioSource MetronomeSound;
    public AudioSource LoseSound;

    public int _Num_Sounds;
    public int _Num_Hearts;
    
    private bool done = false;

    // Use this for initialization
    void Awake()
    {
        _BPM = 120;
        float bps = _BPM / 60;
        // At 120 BPM, 2 beats per second give a 0.5 s interval, and tick runs from time 0 once per
        // interval to stamp _last_beat.
        _interval = CalculateInterval(bps);
        InvokeRepeating("tick", 0, _interval);
        _Num_Sounds = 0;
        _Num_Hearts = 5;
    }

    void Start()
    {

    }

    void Update()
    {
        if (_Num_Sounds == 3 && !done)
        {
            GameObject.Find("Portal").GetComponent<BoxCollider>().enabled = true;
            done = true;
        }
    }

    float CalculateInterval(float bps)
    {
        return 1 / bps;
    }

    void tick()
    {
        _last_beat = Time.time;
    }

    public void Acc()
    {
        if (_Num_Sounds < 3)
            _Num_Sounds++;
    }

    public void DecreaseHearts()
    {
        // Hearts count down from 5 to 0, and only a hit taken at 0 plays the lose sound and loads
        // the menu.
        if (_Num_Hearts >= 1)
        {
            _Num_Hearts--;
        }
        else
        {
            LoseSound.Play();
            Application.LoadLevel("MenuScreen");
        }
    }
}
