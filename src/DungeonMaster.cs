/*
 * Runs enemy waves. Start fills one flat array with 14 inactive enemies, grouped by type in
 * nEnemies order: 4 rats, 4 goblins, 3 cultists, then 3 knights. Every waveDelay seconds,
 * initiate_wave puts the player into extreme mode and checks each type group, rewarding a group
 * that was fully killed with a powerup near the player. It then activates the first wave_index
 * groups, drops random powerups and advances the wave counter. create_enemies, initiate_wave and
 * check_alive all walk the same flat layout, so type order and counts must agree across them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DungeonMaster : MonoBehaviour
{
    [SerializeField] public GameObject player;
    [SerializeField] public GameObject powerup;
    [SerializeField] public GameObject Enemy_Rat;
    [SerializeField] public GameObject Enemy_Knight;
    [SerializeField] public GameObject Enemy_SnakeCultist;
    [SerializeField] public GameObject Enemy_Goblin;

    public float wave_stopwatch_start;
    public float waveDelay;
    public int wave_index;

    private int nPowerups;
    public int[] nEnemies;
    private GameObject[] _enemies;

    // Start is called before the first frame update
    void Start()
    {
        wave_index = 1;
        waveDelay = 12f;
        // Back-dating makes the first wave start on the first frame after any time passes.
        wave_stopwatch_start = Time.time - waveDelay;
        nPowerups = 1;
        nEnemies = new int[4];
        nEnemies[0] = 4;
        nEnemies[1] = 4;
        nEnemies[2] = 3;
        nEnemies[3] = 3;

        int size = 0;
        for (int itype=0; itype < nEnemies.Length; itype++)
        {
            size += nEnemies[itype];
        }
        // 4 + 4 + 3 + 3 gives 14 slots.
        _enemies = new GameObject[size]; 

        create_enemies();
    }

    public void create_enemies()
    {
        int nTypes = nEnemies.Length;
        int index_enemy = 0;
        for (int itype = 0; itype < nTypes; itype++)
        {
            for (int n = 0; n < nEnemies[itype]; n++)
            {
                // Fills only empty slots, so calling this again does not duplicate existing
                // enemies.
                if (_enemies[index_enemy] == null)
                {
                    _enemies[index_enemy] = create_enemy(itype, n, nEnemies[itype]);
                    _enemies[index_enemy].SetActive(false);
                }

                index_enemy += 1;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if ( Time.time - wave_stopwatch_start > waveDelay)
        {
            Debug.Log("Wave starting at " + (Time.time -wave_stopwatch_start));
            initiate_wave();
        }
    }

    public void initiate_wave()
    {
        wave_stopwatch_start = Time.time;
        // From the first wave on, NPCs read this flag to revive immediately and to respawn after
        // dying.
        player.GetComponent<Behaviour_Player>().extreme_mode_game = true;

        // count down any enemies left
        int index_enemy = 0;
        for (int itype = 0; itype < nEnemies.Length; itype++)
        {
            int nleft = 0;
            for (int i = 0; i < nEnemies[itype]; i++)
            {
                // An empty or inactive slot sets nleft to 1, so a group not yet released never
                // earns a reward. On wave 1, for example, every group is inactive and no reward
                // powerup appears.
                if (_enemies[index_enemy] == null || !(_enemies[index_enemy].activeSelf) )
                {
                    nleft = 1;
                    index_enemy += 1;
                } else
                {
                    if (check_alive(itype, index_enemy))
                    {
                        nleft += 1;
                    }
                    index_enemy += 1;
                }

            }

            // Every member of this type was active and dead, so one powerup is dropped next to the
            // player.
            if(nleft == 0)
            {
                create_powerup(1);
            }
        }


        // decide maximum # of different enemy types to be generated (limited by number of types available)
        int highest_possible_index = nEnemies.Length;

        // The number of groups is the smaller of 4 and wave_index: wave 1 releases rats, wave 2
        // adds goblins, and from wave 4 all four types appear.
        if (highest_possible_index > wave_index)
        {
            highest_possible_index = wave_index;
        }

        index_enemy = 0; // global list index
        for (int i = 0; i < highest_possible_index; i++)
        {
            for(int n = 0; n < nEnemies[i]; n++)
            {
                // Earlier groups are reactivated each wave. A dead enemy is not reset here; its
                // own resurrection logic brings it back.
                _enemies[index_enemy].SetActive(true);
                index_enemy += 1;
            }
 
        }

        

        for (int i = 0; i < nPowerups; i++)
        {
            create_powerup(0);
        }
        wave_index += 1;
    }

    public GameObject create_enemy(int type, int n, int maxN)
    {
        GameObject enemy = null;
        if(type == 0)
        {
            enemy = Instantiate(Enemy_Rat);
            enemy.GetComponent<Behaviour_Enemy_Rat>().player = player;
            // Members are spaced 8 apart and centred. With maxN 4 they sit at -16, -8, 0 and 8.
            // Each type lines up 40 units out on its own side: rats at x 40, knights at z 40,
            // cultists at x -40, goblins at z -40.
            float x0 = -maxN*4 + 8*n;
            Vector3 pos0 = new Vector3(40, 4, x0);
            enemy.transform.position = pos0;
            enemy.transform.LookAt(player.transform);

        }
        if (type == 3)
        {
            enemy = Instantiate(Enemy_Knight);
            enemy.GetComponent<Behaviour_Enemy_Knight>().player = player;
            float x0 = -maxN * 4 + 8 * n;
            Vector3 pos0 = new Vector3(x0, 4, 40);
            enemy.transform.position = pos0;
            enemy.transform.LookAt(player.transform);

        }
        if (type == 2)
        {
            enemy = Instantiate(Enemy_SnakeCultist);
            enemy.GetComponent<Behaviour_Enemy_SnakeCultist>().player = player;
            float x0 = -maxN * 4 + 8 * n;
            Vector3 pos0 = new Vector3(-40, 4, x0);
            enemy.transform.position = pos0;
            enemy.transform.LookAt(player.transform);
        }
        if (type == 1)
        {
            enemy = Instantiate(Enemy_Goblin);
            enemy.GetComponent<Behaviour_Enemy_Goblin>().player = player;
            float x0 = -maxN * 4 + 8 * n;
            Vector3 pos0 = new Vector3(x0, 4, -40);
            enemy.transform.position = pos0;
            enemy.transform.LookAt(player.transform);
        }

        return enemy;
    }

    public bool check_alive(int type, int iEnemy)
    {
        // Defaults to true for a type index not handled below.
        bool alive = true;
        GameObject enemy = _enemies[iEnemy];
        if (type == 0)
        {
            alive = enemy.GetComponent<Behaviour_Enemy_Rat>().alive;
        }
        if (type == 3)
        {
            alive = enemy.GetComponent<Behaviour_Enemy_Knight>().alive;
        }
        if (type == 2)
        {
            alive = enemy.GetComponent<Behaviour_Enemy_SnakeCultist>().alive;
        }
        if (type == 1)
        {
            alive = enemy.GetComponent<Behaviour_Enemy_Goblin>().alive;
        }

        return alive;
    }

    public GameObject create_powerup(int nearby)
    {
        GameObject pow = Instantiate(powerup);
        pow.GetComponent<Powerup>().player0 = player;

        Vector3 pos0;
        if (nearby == 0)
        {
            // The integer overload excludes the maximum, giving -10 to 9 on each axis.
            pos0 = new Vector3(Random.Range(-10, 10), 1, Random.Range(-10, 10));
        } else
        {
            pos0 = player.transform.position;
            // Random.Range(-3, -1) gives -3 or -2, and a random sign is applied. The offset on
            // each axis is therefore ±2 or ±3, never closer than 2 units.
            pos0.x += (-1 + 2 * Random.Range(0, 2)) * Random.Range(-3, -1);
            pos0.z += (-1 + 2 * Random.Range(0, 2)) * Random.Range(-3, -1);
            pos0.y = 1;
        }
        pow.transform.position = pos0;

        int[] powerup_types = new int[3];
        powerup_types[0] = 0; // red health powerup
        powerup_types[1] = 2; // speed power up
        powerup_types[2] = 3; // jump power up
        // Types 0, 2 and 3 are equally likely, one third each.
        pow.GetComponent<Powerup>().powerup_type = powerup_types[Random.Range(0, powerup_types.Length)];

        return pow;
    }
}
