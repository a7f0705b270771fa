using UnityEngine;

public class InstantiatorScript : MonoBehaviour {
    public GlobalScript _global;
    public Map _map;
    public MovementTestScript _player;

    public Transform _tree;
    public Transform _bush;
    
	// Use this for initialization
	void Start () 
    {
        // muro_pos has two columns, so Length/2 is its row count.
        for(int i=0; i<(_map.muro_pos.Length/2); i++)
        {
            // Map cells scale by _step into world x and y. With _step 10, cell (3, 4) lands at
            // (30, 40).
            Vector3 pos = new Vector3(_map.muro_pos[i, 0] * _global._step, _map.muro_pos[i, 1] * _global._step, 0.02f);
            // A tree or a bush is picked with equal chance.
            float ran=Random.Range(0f, 1f);
            Transform wall;
            if (ran <= 0.5f)
            {
                wall = Instantiate(_tree, pos, Quaternion.identity) as Transform;
            }
            else
            {
                wall = Instantiate(_bush, pos, Quaternion.identity) as Transform;
            }
            wall.position = pos;
            // The Orthello sprite keeps its own position, so it is set along with the transform.
            wall.GetComponent<OTSprite>().position = pos;
            wall.parent = this.transform;
        }

        // This is the second wall source: every true cell of the size[0] by size[1] grid.
        for(int i=0; i<_map.size[0]; i++)
        {
            for(int j=0; j<_map.size[1]; j++)
            {
                if(_map.muro_ini_pos[i,j]==true)
                {
                    Vector3 pos = new Vector3(i * _global._step, j * _global._step, 0.02f);
                    int ran = Random.Range(0, 2);
                    Transform wall;
                    if (ran == 1)
                    {
                        wall = Instantiate(_tree, pos, Quaternion.identity) as Transform;
                    }
                    else
                    {
                        wall = Instantiate(_bush, pos, Quaternion.identity) as Transform;
                    }
                    wall.position = pos;
                    wall.GetComponent<OTSprite>().position = pos;
                    wall.parent = this.transform;
                }
            }
        }

        // The start cell maps onto world x and z and keeps the player's y. The sprite takes world
        // x and z as its x and y, as in GridMove.
        _player.transform.position=new Vector3(_map.init_pos[0]*_global._step, _player.transform.position.y, _map.init_pos[1]*_global._step);
        _player._sprite.position=new Vector2(_player.transform.position.x, _player.transform.position.z);
	}

	// Update is called once per frame
	void Update () 
    {
	    
	}
}
