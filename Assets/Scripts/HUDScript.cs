/*
 * Draws one heart icon per remaining heart in the top-left corner, each 40 px square and 45 px
 * apart, starting at x = 10.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {

    public Texture2D[] _heart;
    public Texture2D _heart_texture;

    public GlobalScript _global;

    private int _max_hp;

	// Use this for initialization
	void Start () 
    {
        _heart = new Texture2D [_global._Num_Hearts];
        for (int i = 0; i < _global._Num_Hearts; i++)
        {
            _heart[i] = Instantiate(_heart_texture) as Texture2D;
        }
        _max_hp = _global._Num_Hearts;
	}
	
	// Update is called once per frame
	void Update () 
    {
	    // While 1 to max−1 hearts remain, the copies from the current count upward are shrunk to
	    // 1×1; for example, 3 hearts out of 5 shrinks indices 4 and 3.
	    if (_global._Num_Hearts>0 && _global._Num_Hearts < _max_hp)
        {
            for(int i= _max_hp - 1; i>_global._Num_Hearts-1; i--)
            {
                _heart[i].height = 1;
                _heart[i].width = 1;
            }
        }
	}

    void OnGUI()
    {
        for (int i = 0; i < _global._Num_Hearts; i++)
        {
            GUI.DrawTexture(new Rect(10 + (i * 45), 10, 40, 40), _heart[i]);
        }
    }
}
