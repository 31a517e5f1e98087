using UnityEngine;

/// <summary>
/// The main menu's choices and the lasting progress that the level scene reads and adds to. The
/// menu scene is not in this code. The lasting values start from PlayerPrefs.
/// </summary>
public class MainUI : MonoBehaviour
{
    const float WIN_DELAY = 5f;

    public static int selected_mode = 0;    // 0 survival, 1 adventure, 2 duel
    public static int selected_level = 1;   // adventure: level 1-9; duel: the enemy kind
    public static int do_index = 0;         // 1 opens the menu on the upgrades

    public static int hp_level = PlayerPrefs.GetInt(Agent.PROJECT_NAME + "hp_level", 0);
    public static int power_level = PlayerPrefs.GetInt(Agent.PROJECT_NAME + "power_level", 0);
    public static int speed_level = PlayerPrefs.GetInt(Agent.PROJECT_NAME + "speed_level", 0);
    public static int total_meat_num = PlayerPrefs.GetInt(Agent.PROJECT_NAME + "total_meat_num", 0);
    public static int[] kill_nums = new int[Enemies.KIND_NUM];

    static MainUI()
    {
        for (int i = 0; i < kill_nums.Length; i++)
        {
            kill_nums[i] = PlayerPrefs.GetInt(Agent.PROJECT_NAME + "kill_num" + i, 0);
        }
    }

    /// <summary>
    /// Sets the keys; Agent.SaveGame then writes them out with PlayerPrefs.Save.
    /// </summary>
    public static void SaveGame()
    {
        PlayerPrefs.SetInt(Agent.PROJECT_NAME + "hp_level", hp_level);
        PlayerPrefs.SetInt(Agent.PROJECT_NAME + "power_level", power_level);
        PlayerPrefs.SetInt(Agent.PROJECT_NAME + "speed_level", speed_level);
        PlayerPrefs.SetInt(Agent.PROJECT_NAME + "total_meat_num", total_meat_num);
        for (int i = 0; i < kill_nums.Length; i++)
        {
            PlayerPrefs.SetInt(Agent.PROJECT_NAME + "kill_num" + i, kill_nums[i]);
        }
    }

    /// <summary>
    /// Counts a kill of that kind; in adventure a kill of the level's target kind wins the level.
    /// </summary>
    public static void AddKillNum(int index)
    {
        if (index < 0 || index >= kill_nums.Length)
        {
            return;
        }

        kill_nums[index]++;

        if (selected_mode == 1 && index == TargetEnemyIndex())
        {
            UI.Instance.ShowGameOver(true, WIN_DELAY);
        }
    }

    /// <summary>
    /// Adventure level N hunts enemy kind N - 1; the other modes have no target (-1).
    /// </summary>
    public static int TargetEnemyIndex()
    {
        return selected_mode == 1 ? selected_level - 1 : -1;
    }

    public static void NextLevel()
    {
        if (selected_level < 9)
        {
            selected_level++;
        }

        Agent.LoadScene(2);
    }
}
