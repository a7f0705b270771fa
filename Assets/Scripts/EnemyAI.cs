using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public bool[] _colliding_side;

    // Use this for initialization
    void Start()
    {
        // The index order is north, east, south, west, matching PlayerColliders.
        _colliding_side = new bool[4];
    }
}
