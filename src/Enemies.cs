/*
 * Spawns and tracks enemies. BornPoint asks it to instantiate a prefab by kind index; it then
 * parents the new enemy here, tags it with its kind and born point, and sets its map icon type.
 * Kills are reported by name, mapped back to a kind for MainUI, and counted; in mode 2 the third
 * kill ends the game through UI. In mode 1, enemies of MainUI's target kind get map type 4 instead
 * of 2.
 */
using UnityEngine;

public class Enemies : MonoBehaviour
{
    public static Enemies Instance;

    public GameObject[] enemies_array = new GameObject[KIND_NUM];

    public const int KIND_NUM = 9;

    int kill_num;  //killed enemies

    void Awake()
    {
        if (Instance == null) Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        kill_num = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CreatOneEnemy(BornPoint bp, Vector3 pos, int enemy_index)
    {
        if (enemy_index < 0 || enemy_index >= enemies_array.Length)
        {
            return;
        }

        GameObject enemy = (GameObject)Instantiate(enemies_array[enemy_index]);
        //update place, rotation, parent
        enemy.transform.position = pos;
        enemy.transform.localRotation *= Quaternion.Euler(0, Random.Range(0f, 360f), 0);
        enemy.transform.parent = transform;

        enemy.transform.name = enemies_array[enemy_index].transform.name;
        enemy.GetComponent<Enemy>().index = enemy_index;
        enemy.GetComponent<Enemy>().born_point = bp;

        MarkTargetEnemies(enemy);
    }

    public void KillOneEnemy(string enemy_name)
    {
        if (enemy_name == null)
        {
            return;
        }

        // Spawned enemies carry their prefab's name, so the name maps back to a kind index;
        // kill_num still counts when no name matches.
        for (int i = 0; i < enemies_array.Length; i++)
        {
            if (enemies_array[i].transform.name == enemy_name)
            {
                MainUI.AddKillNum(i);
                break;
            }
        }

        kill_num++;

        // The equality test fires once, on the third kill in mode 2; later kills pass 3 and never
        // trigger it again.
        if (kill_num == 3 && MainUI.selected_mode == 2)
        {
            UI.Instance.ShowGameOver(true, 5);
        }
    }

    public void MarkTargetEnemies(GameObject gobj)
    {
        // Unity's bool conversion also treats destroyed objects as missing.
        if (!gobj)
        {
            return;
        }

        gobj.GetComponent<NJGMapItem>().type = 2;

        //mark target enemies
        if (MainUI.selected_mode == 1)
        {
            string target_enemy_name = TargetEnemyName();

            if (target_enemy_name != null && gobj.transform.name == target_enemy_name)
            {
                gobj.GetComponent<NJGMapItem>().type = 4;
            }
        }
    }

    public string TargetEnemyName()
    {
        if (MainUI.TargetEnemyIndex() < 0)
        {
            return null;
        }

        return enemies_array[MainUI.TargetEnemyIndex()].transform.name;
    }
}
