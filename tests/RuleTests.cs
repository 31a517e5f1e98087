/*
 * Each fact builds a Level through Scene.Play or Level.Load, advances it with Step or Wait, and
 * asserts on enemies, kill counters, UI objects, the player transform or audio sources. Much of
 * what they touch is static (MainUI counters and selections, AndroidActivity.paid,
 * Agent.is_music_on), so results can carry over between tests. Tests that change a flag restore it
 * in finally blocks, and counters are compared against snapshots.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>The rules and branches that the game's features rest on, grouped by the part they test.</summary>
public class RuleTests
{
    [Fact]
    public void BornPointPicksOnlyWeightedKindsAndRefillsUpToItsMax()
    {
        Level lv = Play(0);
        BornPoint b = new GameObject("TestPoint").AddComponent<BornPoint>();
        b.transform.position = new Vector3(0, 0, -150);
        b.range = 5;
        b.maxCount = 30;
        // Only indices 1 and 8 carry weight, so those are the only kinds the assertion on the next
        // distinct indices expects.
        b.enemiesRate = new[] { 0, 1, 0, 0, 0, 0, 0, 0, 1 };
        lv.Step();
        Enemy[] Mine() => Enemies(lv).Where(e => e.born_point == b).ToArray();
        Assert.Equal(new[] { 1, 8 }, Mine().Select(e => e.index).Distinct().OrderBy(i => i));
        Assert.Equal(30, Mine().Length);

        // With maxCount dropped below the 30 alive, three direct BornOneEnemy calls and a step are
        // expected to leave 32.
        b.maxCount = 2;
        b.BornOneEnemy();
        b.BornOneEnemy();
        b.BornOneEnemy();
        lv.Step();
        Assert.Equal(32, Mine().Length);
    }

    [Fact]
    public void KillsAreCreditedByNameAndTheDuelEndsOnTheThirdCountedKill()
    {
        Level lv = Play(2, 0);
        // kill_nums is static and keeps counts from earlier tests, so the test compares against
        // this copy instead of zeros.
        int[] before = (int[])MainUI.kill_nums.Clone();
        lv.enemies.KillOneEnemy(null);
        lv.enemies.KillOneEnemy("Stegosaurus");
        lv.enemies.KillOneEnemy("nobody");
        // Of the three calls, only the named "Stegosaurus" kill is expected to raise a counter:
        // slot 2, by one.
        Assert.Equal(before[2] + 1, MainUI.kill_nums[2]);
        Assert.Equal(before.Sum() + 1, MainUI.kill_nums.Sum());
        lv.Wait(5.2f);
        Assert.False(lv.ui.you_win.activeSelf);
        // The fourth call is what brings up you_win after the wait.
        lv.enemies.KillOneEnemy("nobody");
        lv.Wait(5.2f);
        Assert.True(lv.ui.you_win.activeSelf);
    }

    [Fact]
    public void AdventureTargetAndLevelLimits()
    {
        Level lv = Play(1, 9);
        // In mode 1, level 9 is expected to target enemy index 8.
        Assert.Equal(8, MainUI.TargetEnemyIndex());
        // Kills at -1, 9 and 0 are all expected to leave the adventure incomplete.
        MainUI.AddKillNum(-1);
        MainUI.AddKillNum(9);
        MainUI.AddKillNum(0);
        lv.Wait(5.2f);
        Assert.False(lv.ui.adventrue_complete.activeSelf);
        MainUI.NextLevel();
        lv.Step();
        // NextLevel from level 9 stays at 9.
        Assert.Equal(9, MainUI.selected_level);
        MainUI.selected_mode = 2;
        Assert.Equal(-1, MainUI.TargetEnemyIndex());
    }

    [Fact]
    public void HardPullBackAndTheTurnBackCooldown()
    {
        Level lv = Play(0);
        Transform p = lv.player.transform;
        float heading = p.eulerAngles.y;
        // A pull of -0.7 leaves the heading unchanged, while -0.71 turns 180 degrees, so the
        // threshold lies between them.
        lv.Run("stick 0 -0.7");
        lv.Wait(0.6f);
        Assert.InRange(Turned(heading, p), 0f, 0.01f);
        lv.Run("stick 0 -0.71");
        lv.Wait(0.6f);
        Assert.InRange(Turned(heading, p), 179f, 181f);
        // Right after a turn, a full pull neither turns nor moves the player for 0.3 s. By 1.1 s
        // the player has turned back to within a degree of the start.
        lv.Run("stick 0 -1");
        Vector3 at = p.position;
        lv.Wait(0.3f);
        Assert.InRange(Turned(heading, p), 179f, 181f);
        Assert.Equal(at, p.position);
        lv.Wait(0.8f);
        Assert.True(Turned(heading, p) < 1f || Turned(heading, p) > 359f);
    }

    [Fact]
    public void SideProbesOnTerrainSidestepUntilTheFrontProbeLeavesIt()
    {
        Level lv = Play(2, 0);
        Enemy[] e = Enemies(lv);
        float Sidestep(Enemy enemy, float x)
        {
            // The player and enemy are 45 apart on z at the same x, and the result is the enemy's
            // x drift after 0.6 s.
            lv.player.transform.position = new Vector3(x, 0, 0);
            enemy.transform.position = new Vector3(x, 2, 45);
            lv.Wait(0.6f);
            return enemy.transform.position.x - x;
        }
        // Facing -z at the rock's east edge, Point2 lands on it: a step to the enemy's left (+x).
        Assert.InRange(Sidestep(e[0], -15.5f), 0.8f, 1.3f);
        // At the west edge, Point3 lands on it: a step to the right (-x).
        Assert.InRange(Sidestep(e[1], -44.5f), -1.3f, -0.8f);
    }

    [Fact]
    public void PurchaseAddsMeatOnlyWhenTheTestSetsBillingPaid()
    {
        Level lv = Level.Load(0, 1);
        lv.Step();
        // paid is static, so it is reset in finally to keep later purchases unpaid.
        AndroidActivity.paid = true;
        try
        {
            Assert.True(lv.Click("LingquBtn"));
            lv.Step();
            Assert.Equal("30", lv.ui.meat_txt.text);
        }
        finally
        {
            AndroidActivity.paid = false;
        }
    }

    [Fact]
    public void AutoplayMusicFollowsTheMusicSwitchThatAgentSaves()
    {
        // The switch is saved before Load, so the autoplay check reads the stored value.
        Agent.is_music_on = false;
        Agent.SaveMusicAndSound();
        try
        {
            Level lv = Level.Load(0, 1);
            Assert.DoesNotContain(lv.audio.transform.Find("Music").Cast<Transform>(), m => m.GetComponent<AudioSource>().isPlaying);
        }
        finally
        {
            Agent.is_music_on = true;
            Agent.SaveMusicAndSound();
        }
        Level on = Level.Load(0, 1);
        Assert.Contains(on.audio.transform.Find("Music").Cast<Transform>(), m => m.GetComponent<AudioSource>().isPlaying);
    }
}
