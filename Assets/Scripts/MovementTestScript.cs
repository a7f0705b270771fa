/*
 * Moves the player one grid step per key press, but only when the press lands near a metronome
 * beat tracked by GlobalScript. Update polls CanMove every frame and reads W, S, D and A against
 * the side flags that PlayerColliders sets. It counts off-beat presses toward a heart loss, then
 * passes the chosen direction to GridMove, which shifts both the transform and the sprite.
 */
using UnityEngine;

public class MovementTestScript : MonoBehaviour
{
    public OTAnimatingSprite _sprite;
    private GlobalScript _global;
    public AudioSource DerpHit;
    public AudioSource Thump;
    public bool[] _colliding_side;
    private Vector3 _previous_move;

    // Use this for initialization
    void Start()
    {
        _global = GameObject.FindGameObjectWithTag("Global").GetComponent<GlobalScript>();
        _colliding_side = new bool[4];
        _previous_move = Vector3.zero;
        _sprite.animationFrameset = "Idle";
        // The tolerance is 30% of the beat interval: at 120 BPM, 0.3 × 0.5 gives 0.15 s on either
        // side of a beat.
        _Mov_Difficulty = 30*_global._interval/100;
    }

    private float _Mov_Difficulty;
    public int consecutiveDerps;
    public bool _canMove;
    void Update()
    {
        _canMove=CanMove();
        print("Resultado: " + _canMove);

        Vector3 move = Vector3.zero;
        // Each key checks its own side flag (W 0, D 1, S 2, A 3), and a blocked side skips the
        // whole branch, so there is no move, sound or facing change.
        if (Input.GetKeyDown(KeyCode.W) && !_colliding_side[0])
        {
            if (_canMove)
            {
                move += Vector3.forward;
                consecutiveDerps = 0;
            }
            else
            {
                // Off-beat presses are counted up to 5; the sixth miss in a row costs a heart and
                // restarts the count, while any on-beat press resets it.
                if(consecutiveDerps<5)
                {
                    consecutiveDerps++;
                }
                else
                {
                    _global.DecreaseHearts();
                    consecutiveDerps = 0;
                }

                DerpHit.Play();
            }

            _sprite.animationFrameset = "N";
        }

        else if (Input.GetKeyDown(KeyCode.S) && !_colliding_side[2])
        {
            if (_canMove)
            {
                move += Vector3.back;
                consecutiveDerps = 0;
            }
            else
            {
                if (consecutiveDerps < 5)
                {
                    consecutiveDerps++;
                }
                else
                {
                    _global.DecreaseHearts();
                    consecutiveDerps = 0;
                }

                DerpHit.Play();
            }

            _sprite.animationFrameset = "S";
        }

        else if (Input.GetKeyDown(KeyCode.D) && !_colliding_side[1])
        {
            if (_canMove)
            {
                move += Vector3.right;
                consecutiveDerps = 0;
            }
            else
            {
                if (consecutiveDerps < 5)
                {
                    consecutiveDerps++;
                }
                else
                {
                    _global.DecreaseHearts();
                    consecutiveDerps = 0;
                }

                DerpHit.Play();
            }


            _sprite.animationFrameset = "E";
        }

        else if (Input.GetKeyDown(KeyCode.A) && !_colliding_side[3])
        {
            if (_canMove)
            {
                move += Vector3.left;
                consecutiveDerps = 0;
            }
            else
            {
                if (consecutiveDerps < 5)
                {
                    consecutiveDerps++;
                }
                else
                {
                    _global.DecreaseHearts();
                    consecutiveDerps = 0;
                }

                DerpHit.Play();
            }

            _sprite.animationFrameset = "W";
        }

        // If the side was blocked or no key was pressed, move stays zero and GridMove leaves the
        // position as it is.
        if (_canMove)
        {
            GridMove(move);
        }


            _canMove = false;
        _sprite.size = new Vector2(10, 10);
    }

    /// <summary>
    /// Turns a unit direction into one _step along x or z (10 by default), ignores y, and copies
    /// world x and z onto the sprite's 2D position.
    /// </summary>
    void GridMove(Vector3 move)
    {
        Vector3 nPos = Vector3.zero;
        if (move.x == 1)
        {
            nPos.x += _global._step;
        }
        else if (move.x == -1)
        {
            nPos.x -= _global._step;
        }

        if (move.z == 1)
        {
            nPos.z += _global._step;
        }
        else if (move.z == -1)
        {
            nPos.z -= _global._step;
        }

        transform.position = transform.position + nPos;
        _sprite.position = new Vector2(transform.position.x, transform.position.z);
    }
   
    bool CanMove()
    {
        // Because _last_beat is refreshed every interval, elapsed runs from 0 up to the interval,
        // so a press counts as on beat within _Mov_Difficulty of either tick; at 120 BPM that
        // means elapsed ≤ 0.15 or ≥ 0.35.
        float elapsed=Time.time - _global._last_beat;
        return (elapsed >= _global._interval-_Mov_Difficulty || elapsed <= _Mov_Difficulty);
    }
}
