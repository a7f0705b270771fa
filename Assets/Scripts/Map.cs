/*
 * Builds a grid map from the "Att" text resource when the object starts. Start reads the file's
 * numbers into the map size, the monster count, the start and end cells, the gift count and a list
 * of wall cells. It then marks the border cells and places the monsters and gifts at random cells,
 * using validar to reject any cell in the wall list. Debug_Map prints the resulting state.
 */
using UnityEngine;
using System;
using System.IO;

public class Map : MonoBehaviour {
   
    public int[] size;
    private int monsters;
    private int regalos;
    private int muros;
    private int muros_ini;

    public int[,] monster_pos;
    public int[,] regalo_pos;
    public int[,] muro_pos;
    public int[] init_pos;
    public int[] end_pos;
    public bool[,] muro_ini_pos;

    // Use this for initialization
    void Start () {
        //Cargar el documento txt
        TextAsset asset = Resources.Load ("Att") as TextAsset;
        StringReader reader = new StringReader(asset.text);
        string data = reader.ReadToEnd();
        reader.Close();
        //Parsear informacion
        char[] delimiterChars = { '\n', ',' };
        // Values sit at odd indices 1 to 15. Everything from index 17 onward is read as wall x,y
        // pairs.
        string[] words = data.Split(delimiterChars);
        //Llenar parametros
        //Size of map
        size = new int[2];
        size[0] = Convert.ToInt32(words[1]);
        size[1] = Convert.ToInt32(words[3]);
        //Number of monsters
        monsters = Convert.ToInt32(words[5]);
        //Init and end position
        init_pos = new int[2];
        init_pos[0] = Convert.ToInt32(words[7]);
        init_pos[1] = Convert.ToInt32(words[9]);
        end_pos = new int[2];
        end_pos[0] = Convert.ToInt32(words[11]);
        end_pos[1] = Convert.ToInt32(words[13]);
        //Number of gifts
        regalos = Convert.ToInt32(words[15]);
        //Number of walls
        muros = (words.Length - 17) / 2;
        muro_pos = new int[muros, 2];

        //Obtain walls position
        int aux = 0;
        int i = 0;
        // i advances by two for each wall, so wall aux takes tokens 17 + 2*aux and 18 + 2*aux.
        while (aux < muros) {
            muro_pos [aux, 0] = Convert.ToInt32 (words[17 + i]);
            muro_pos [aux, 1] = Convert.ToInt32 (words[18 + i]);
            i = i + 2;
            aux++;
        }

        // Derived from size alone. For example, a 5 by 4 map gives 5 + 2*2 = 9.
        muros_ini = size[0] + (size[1] - 2) * 2;
        muro_ini_pos = new bool[size[0], size[1]];

        // Marks the first and last column and row as true. A 5 by 4 map gets 14 true cells, and
        // its 3 by 2 interior stays false.
        for (int x = 0; x < size[0]; x++) {
            for (int y = 0; y < size[1]; y++) {
                if (x == 0 || y == 0) {
                    muro_ini_pos [x, y] = true;
                }
                if (x == size [0] - 1 || y == size [1] - 1) {
                    muro_ini_pos [x, y] = true;
                }
            }
        }

        //Obtenier posición de los monstruos dentro del juego
        aux = 0;
        monster_pos = new int[monsters, 2];
        // Seeding from the tick count gives different placements on each run.
        UnityEngine.Random.seed = Environment.TickCount;

        while (aux < monsters) {
            // Range with int arguments excludes its maximum. With init_pos[0] = 4, (4+3)%3 = 1, so
            // x falls in 1 to size[0]-1.
            monster_pos [aux, 0] = (int)Mathf.Floor (UnityEngine.Random.Range ((init_pos [0] + 3) % 3, size [0] ));
            monster_pos [aux, 1] = (int)Mathf.Floor (UnityEngine.Random.Range ((init_pos [1] + 3) % 3, size [1] ));

            // Re-rolls until the cell matches no entry in muro_pos. Border cells, gifts and other
            // monsters are not checked, so two monsters can share a cell.
            while(!validar(monster_pos[aux,0], monster_pos[aux,1]))  
            {
                monster_pos [aux, 0] = (int)Mathf.Floor (UnityEngine.Random.Range ((init_pos [0] + 3) % 3, size [0] ));
                monster_pos [aux, 1] = (int)Mathf.Floor (UnityEngine.Random.Range ((init_pos [1] + 3) % 3, size [1] ));
            }
            aux++;
        }

        aux = 0;
        regalo_pos = new int[regalos, 2];
        //Obtener posición de los regalos dentro del juego
        while (aux < regalos) {
            // The lower bound here is (init+2)%2, which is 0 or 1 for a non-negative start.
            regalo_pos [aux, 0] = (int)Mathf.Floor (UnityEngine.Random.Range ((init_pos [0] + 2) % 2, size [0] ));
            regalo_pos [aux, 1] = (int)Mathf.Floor (UnityEngine.Random.Range ((init_pos [1] + 2) % 2, size [1] ));

            while(!validar(regalo_pos[aux,0], regalo_pos[aux,1]))  
            {
                regalo_pos [aux, 0] = (int)Mathf.Floor (UnityEngine.Random.Range ((init_pos [0] + 2) % 2, size [0] ));
                regalo_pos [aux, 1] = (int)Mathf.Floor (UnityEngine.Random.Range ((init_pos [1] + 2) % 2, size [1] ));
            }
            aux++;
        }
    }
    /// <summary>
    /// Scans every wall pair and returns false on the first exact match. When there are no walls,
    /// it returns true.
    /// </summary>
    public bool validar(int x, int y)
    {
        for (int i = 0; i < muros; i++) {
            if (x == muro_pos [i, 0] && y == muro_pos [i, 1]) 
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Prints each field and every stored coordinate through MonoBehaviour.print.
    /// </summary>
    void Debug_Map()
    {
        print ("size[0] = "+size [0]);
        print ("size[1] = "+size [1]);
        print ("monsters = "+monsters);
        for(int aux = 0; aux < monsters; aux++){
            print (" monster_pos[aux,0] = "+monster_pos [aux,0]+" ,aux = "+aux);
            print (" monster_pos[aux,1] = "+monster_pos [aux,1]+" ,aux = "+aux);
        }
        for(int aux = 0; aux < regalos; aux++){
            print (" regalo_pos[aux,0] = "+regalo_pos [aux,0]+" ,aux = "+aux);
            print (" regalo_pos[aux,1] = "+regalo_pos [aux,1]+" ,aux = "+aux);
        }
        for(int aux = 0; aux < muros; aux++){
            print (" muro_pos[aux,0] = "+muro_pos [aux,0]+" ,aux = "+aux);
            print (" muro_pos[aux,1] = "+muro_pos [aux,1]+" ,aux = "+aux);
        }
        print ("end_pos[0] = "+end_pos[0]);
        print ("end_pos[1] = "+end_pos[1]);
        print ("init_pos[0] = "+init_pos[0]);
        print ("init_pos[1] = "+init_pos[1]);
        print ("regalos = "+regalos);
        print ("muros = "+muros);
    }

    // Update is called once per frame
    void Update () {
    }
}
