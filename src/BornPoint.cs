using UnityEngine;

/// <summary>
/// Spawn point that releases up to maxCount enemies, all at once, when the player is beyond
/// vision_range plus range. Mode 2 turns it off.
/// </summary>
public class BornPoint : MonoBehaviour
{
    public float range;
    public int maxCount;

    Transform player;
    Enemies enemies;

    int[] enemy_rate_array;
    int max_rate;

    int cur_count;      //current count that need born

    public int[] enemiesRate = new int[Enemies.KIND_NUM];

	void Start()
	{
        if (MainUI.selected_mode != 2)
        {
            player = GameObject.Find("Player").transform;
            enemies = GameObject.Find("Enemies").GetComponent<Enemies>();

            // Builds running totals from the weights for a weighted pick. Weights {2,0,3} give
            // {2,0,5}; a zero weight stays 0 and is never picked.
            enemy_rate_array = new int[Enemies.KIND_NUM];
            max_rate = 0;
            // enemiesRate must hold at least Enemies.KIND_NUM entries or this loop throws.
            for (int i = 0; i < enemy_rate_array.Length; i++)
            {
                if (enemiesRate[i] > 0)
                {
                    max_rate += enemiesRate[i];
                    enemy_rate_array[i] = max_rate;
                }
            }

            cur_count = maxCount;
        }
	}

	void Update()
	{
        //check some part of the BornPoit is out of player's vision, make some enemies
        if (MainUI.selected_mode != 2 && cur_count > 0)
        {
            float dist = Vector3.Distance(transform.position, player.transform.position);
            //check the player is out of the radius of this BornPoint
            if (dist > (player.GetComponent<Player>().vision_range + range))
            {
                for (int i = 0; i < cur_count; i++)
                {
                    CreatOne();
                }

                cur_count = 0;
            }
        }
	}
	
    //create one Enemy by chance
    void CreatOne()
	{
        if (max_rate <= 0)
        {
            return;
        }

        // A draw from 1 to max_rate picks the first running total that reaches it. With {2,0,5},
        // draws 1–2 pick 0 and draws 3–5 pick 2.
        int rand_num = Random.Range(1, max_rate + 1);
        
        for (int i = 0; i < enemy_rate_array.Length; i++)
        {
            if (enemy_rate_array[i] >= rand_num)
            {
                // The position is spread within range; y is flattened to the point's height.
                Vector3 pos = (Random.insideUnitSphere * range + transform.position);
                pos.y = transform.position.y;
                enemies.CreatOneEnemy(this, pos, i);
                break;
            }
        }
    }

    //called by the enemy who was born at this point and now is killed
    public void BornOneEnemy()
    {
        // Adds back one slot, up to maxCount; the new enemy waits until the player is out of sight
        // again.
        if (cur_count >= maxCount)
        {
            return;
        }

        cur_count++;
    }
}
