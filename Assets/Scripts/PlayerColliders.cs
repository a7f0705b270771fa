/*
 * Each of four triggers placed around a character reports whether a Wall-tagged collider touches
 * its side. It writes into the _colliding_side array of the player or of the enemy, depending on
 * this object's tag.
 */
using UnityEngine;

public class PlayerColliders : MonoBehaviour {

    public MovementTestScript _player;
    public EnemyAI _enemy;
    private int _my_index;
    
    // Use this for initialization
    void Start () 
    {
        // The index order N 0, E 1, S 2, W 3 matches the key checks in MovementTestScript, and any
        // other name keeps index 0.
        if (name == "North Collider")
            _my_index = 0;
        else if (name == "East Collider")
            _my_index = 1;
        else if (name == "South Collider")
            _my_index = 2;
        else if (name == "West Collider")
            _my_index = 3;
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    void OnTriggerStay(Collider other)
    {
        if (other.tag=="Wall")
        {
            if (tag == "Player")
                _player._colliding_side[_my_index] = true;
            else
                _enemy._colliding_side[_my_index] = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag=="Wall")
        {
            if (tag == "Player")
                _player._colliding_side[_my_index] = false;
            else
                _enemy._colliding_side[_my_index] = false;
        }
    }
}
