/*
 * Each test builds a level through Level.Load or Scene's Play, then drives it by hand. It advances
 * time with Step or Wait, sends input with Run commands and Click, and reads state back from the
 * player, enemies, UI panels and audio sources. The Scene helpers (Play, Enemies, Playing, Turned,
 * Source) are used through the static import. Much of what the tests touch is static and lives
 * across tests: Time.timeScale, MainUI counters, Agent switches and AndroidActivity.calls. Only
 * the audio-switch test puts back what it changes, in a finally block. That test also starts a
 * second process of the same assembly to check that saved PlayerPrefs reach the next run.
 */
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scene;

/// <summary>One test for each thing the game does, through the example's scene and the game's own scripts.</summary>
public class GameTests
{
    [Fact]
    public void LevelStartsByMode()
    {
        // The recorded calls are static and shared, so they are cleared first; the Contains check
        // below then sees only calls made by this load.
        AndroidActivity.calls.Clear();
        Level lv = Level.Load(1, 4);
        // Before any step, the tips panel is up, time is frozen at scale 0 and the attack button's
        // collider is off.
        Assert.True(lv.ui.tips_ui.activeSelf && Time.timeScale == 0 && !lv.ui.attack_btn.GetComponent<Collider>().enabled);
        // Of the tips panel's children named Level…, only the one for the loaded level, Level4,
        // may be active.
        Assert.Equal(new[] { "Level4" }, lv.ui.tips_ui.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith("Level")).Select(t => t.name));
        Assert.Contains("PopGiftDialog", AndroidActivity.calls);
        lv.Step();
        Assert.True(lv.ui.gift_ui.activeSelf);
        // The lighting decides the expected pair: intensity below 0.5 expects one of the first two
        // sky boxes and music2, otherwise one of the rest and music1.
        bool dark = lv.ui.sunlight.intensity < 0.5f;
        Assert.Contains(lv.ui.sky.material, dark ? lv.ui.sky_boxes.Take(2) : lv.ui.sky_boxes.Skip(2));
        Assert.True(Playing(lv, dark ? "Music/music2" : "Music/music1"));

        // Mode 2, level 3 must spawn exactly three Ankylosaurus, each between 38 and 38.1 units
        // from the player.
        lv = Level.Load(2, 3);
        Assert.Equal(3, Enemies(lv).Length);
        Assert.All(Enemies(lv), e =>
        {
            Assert.Equal("Ankylosaurus", e.name);
            Assert.InRange(Vector3.Distance(e.transform.position, lv.player.transform.position), 38f, 38.1f);
        });
    }

    [Fact]
    public void StickTurnsWalksRunsAndPullsBackToTurnRound()
    {
        Level lv = Play(0);
        Transform p = lv.player.transform;
        Animation anim = lv.player.GetComponent<Animation>();
        // A half push straight ahead: after 0.3 s Walk must play at speed 1.3 (checked to 3
        // decimals) with sound27.
        lv.Run("stick 0 0.5");
        lv.Wait(0.3f);
        Assert.True(anim.IsPlaying("Walk") && Playing(lv, "Sound/sound27"));
        Assert.Equal(1.3f, anim["Walk"].speed, 3);

        Vector3 from = p.position;
        float heading = p.eulerAngles.y;
        // The stick is now about 0.714 long (the square root of 0.25 + 0.2601). Over one second
        // this must give Run, 6 to 6.3 units of travel and a turn of 24 to 26.5 degrees.
        lv.Run("stick 0.5 0.51");
        lv.Wait(1);
        Assert.True(anim.IsPlaying("Run") && Playing(lv, "Sound/sound28"));
        Assert.InRange(Vector3.Distance(from, p.position), 6f, 6.3f);
        Assert.InRange(Turned(heading, p), 24f, 26.5f);

        heading = p.eulerAngles.y;
        lv.Run("stick 0 -1");
        // The start is taken after the command, so the exact equality below demands no movement at
        // all while the player turns 178 to 182 degrees in 0.7 s.
        from = p.position;
        lv.Wait(0.7f);
        Assert.InRange(Turned(heading, p), 178f, 182f);
        Assert.Equal(from, p.position);
    }

    [Fact]
    public void AttackHurtsEnemiesInReachAndTurnsToTheWeakest()
    {
        Level lv = Play(2, 8);
        Transform p = lv.player.transform;
        Enemy[] e = Enemies(lv);
        // e[0] is placed 6 units to the right and given 100 hp; e[1] is placed 7 units behind;
        // e[2] stays where it spawned.
        e[0].transform.position = p.position + p.right * 6;
        e[0].cur_hp = 100;
        e[1].transform.position = p.position - p.forward * 7;
        Assert.True(lv.Click("AttackBtn"));
        lv.player.Attack();
        // e[0] goes from 100 to 85; the expected list fixes the other two at 135 and 150 after the
        // same attack.
        Assert.Equal(new[] { 85, 135, 150 }, e.Select(x => x.cur_hp));
        Assert.True(Playing(lv, "Sound/sound24"));
        lv.Wait(0.5f);
        // Half a second later the player must face e[0] almost exactly, which at 85 holds the
        // lowest hp of the three.
        Assert.InRange(MyTools.AtMyForward(p, e[0].transform), 0.99f, 1f);

        lv.Wait(0.5f);
        // With e[0] moved to the left side, a second attack must still take it from 85 to 70, yet
        // leave the heading within 0.01 degrees.
        e[0].transform.position = p.position - p.right * 6;
        float heading = p.eulerAngles.y;
        lv.player.Attack();
        lv.Wait(0.3f);
        Assert.Equal(70, e[0].cur_hp);
        Assert.InRange(Turned(heading, p), 0f, 0.01f);

        // After a lethal hit and a second of time, Attack must change nothing: e[0] stays at 70.
        lv.player.AddHp(-1000);
        lv.Wait(1);
        lv.player.Attack();
        Assert.Equal(70, e[0].cur_hp);
    }

    [Fact]
    public void HealthDrainsAndDeathEndsTheGame()
    {
        Level lv = Play(0);
        Player pl = lv.player;
        float hp = pl.cur_health_point;
        lv.Wait(2);
        // Two seconds of play must cost between 1.9 and 2.1 hp.
        Assert.InRange(hp - pl.cur_health_point, 1.9f, 2.1f);
        // Dropping to y = -11 for 0.2 s must raise the total loss to 25.9 to 26.5.
        pl.transform.position = new Vector3(0, -11, 0);
        lv.Wait(0.2f);
        Assert.InRange(hp - pl.cur_health_point, 25.9f, 26.5f);
        while (!pl.is_death) lv.Step();
        // Death must play the Death clip and sound26 and remove the EasyTouch object.
        Assert.True(pl.GetComponent<Animation>().IsPlaying("Death") && Playing(lv, "Sound/sound26"));
        Assert.Null(GameObject.Find("EasyTouch"));
        // The game-over panel must appear between 2.9 and 3.1 s after death.
        lv.Wait(2.9f);
        Assert.False(lv.ui.game_over.activeSelf);
        lv.Wait(0.2f);
        Assert.True(lv.ui.game_over.activeSelf);
    }

    [Fact]
    public void CameraFollowsBehindAndSwitchesHeight()
    {
        Level lv = Play(0);
        Transform p = lv.player.transform, cam = Camera.main.transform;
        lv.Wait(3);
        Vector3 behind = p.position - p.forward * 10;
        // The camera's own height is copied into the target, so only the horizontal gap to the
        // point 10 units behind the player is checked.
        Assert.InRange(Vector3.Distance(new Vector3(behind.x, cam.position.y, behind.z), cam.position), 0f, 0.1f);
        Assert.InRange(cam.position.y, 4.9f, 5.1f);
        // Each CameraBtn click changes the height the camera settles at: 5, then 11, then 2, each
        // checked after 3 s.
        lv.Click("CameraBtn");
        lv.Wait(3);
        Assert.InRange(cam.position.y, 10.9f, 11.1f);
        lv.Click("CameraBtn");
        lv.Wait(3);
        Assert.InRange(cam.position.y, 1.9f, 2.1f);
    }

    [Fact]
    public void TapPutsTheBallOnTheGroundAndTurnsThePlayerToIt()
    {
        Level lv = Play(0);
        lv.Wait(3);
        float heading = lv.player.transform.eulerAngles.y;
        // A tap at screen point (700, 300) must put Ball at height 0.2 and turn the player toward
        // it by 1 to 89 degrees.
        lv.Run("tap 700 300");
        lv.Wait(0.5f);
        Transform ball = GameObject.Find("Ball").transform;
        Assert.Equal(0.2f, ball.position.y, 3);
        Assert.InRange(MyTools.AtMyForward(lv.player.transform, ball), 0.999f, 1f);
        Assert.InRange(Turned(heading, lv.player.transform), 1f, 89f);
    }

    [Fact]
    public void BornPointsSpawnOutOfSightAndRefillAfterAKill()
    {
        Level lv = Play(0);
        BornPoint near = GameObject.Find("BornPoint3").GetComponent<BornPoint>();
        Enemy[] FromNear() => Enemies(lv).Where(e => e.born_point == near).ToArray();
        Assert.Equal(6, Enemies(lv).Length);
        // BornPoint3 starts with none of the six enemies.
        Assert.Empty(FromNear());

        // After the player moves to (200, 0, 200), two steps must give BornPoint3 two enemies with
        // index 0 or 1.
        lv.player.transform.position = new Vector3(200, 0, 200);
        lv.Step();
        lv.Step();
        Assert.Equal(2, FromNear().Length);
        Assert.All(FromNear(), e => Assert.InRange(e.index, 0, 1));
        // Killing one of them, then one step, must bring BornPoint3 back to two; the total is 6 +
        // 2 = 8.
        FromNear()[0].ReceiveHurt(1000);
        lv.Step();
        Assert.Equal(2, FromNear().Length);
        Assert.Equal(8, Enemies(lv).Length);
    }

    [Fact]
    public void EnemiesChaseBiteAndDie()
    {
        Level lv = Play(2, 3);
        Player pl = lv.player;
        float hp = pl.cur_health_point;
        bool hurt = false;
        // 45 * 8 = 360 steps. Hurt is ORed in at each step so that it counts if it plays at any
        // one of them.
        for (int i = 0; i < 45 * 8; i++)
        {
            lv.Step();
            hurt |= pl.GetComponent<Animation>().IsPlaying("Hurt");
        }
        Assert.True(hurt);
        // The loss must exceed 8 + 3 * 7 = 29 hp, and every enemy must end within 4 units of the
        // player.
        Assert.True(hp - pl.cur_health_point > 8 + 3 * 7);
        Assert.All(Enemies(lv), e => Assert.InRange(e.DistanceToPlayer(), 0f, 4f));

        Enemy first = Enemies(lv)[0];
        // The counters are static, so the test compares against their values just before the kill,
        // not against fixed numbers.
        int kills = MainUI.kill_nums[3], meat = MainUI.total_meat_num;
        first.ReceiveHurt(1000);
        lv.Step();
        Assert.Equal(kills + 1, MainUI.kill_nums[3]);
        Assert.Equal(meat + 25, MainUI.total_meat_num);
        // The dead enemy compares equal to null because it has been destroyed, and two of the
        // three remain.
        Assert.True(first == null);
        Assert.Equal(2, Enemies(lv).Length);
    }

    [Fact]
    public void DuelWinsOnTheThirdKillAndAdventureOnItsTargetKind()
    {
        Level lv = Play(2, 0);
        Enemy[] e = Enemies(lv);
        e[0].ReceiveHurt(1000);
        e[1].ReceiveHurt(1000);
        // Two kills and 6 s must not win a duel; the third kill must show the win panel between
        // 4.9 and 5.1 s later.
        lv.Wait(6);
        Assert.False(lv.ui.you_win.activeSelf);
        e[2].ReceiveHurt(1000);
        lv.Wait(4.9f);
        Assert.False(lv.ui.you_win.activeSelf);
        lv.Wait(0.2f);
        Assert.True(lv.ui.you_win.activeSelf);

        lv = Play(1, 2);
        // An extra enemy is made 50 units along x. Each enemy's map item type must then be 4 for
        // Dilophosaurus and 2 otherwise.
        lv.enemies.CreatOneEnemy(null, lv.player.transform.position + new Vector3(50, 0, 0), 1);
        lv.Step();
        Assert.All(Enemies(lv), x => Assert.Equal(x.name == "Dilophosaurus" ? 4 : 2, x.GetComponent<NJGMapItem>().type));
        // Killing the last listed enemy must show the adventure-complete panel within 5.1 s.
        Enemies(lv).Last().ReceiveHurt(1000);
        lv.Wait(5.1f);
        Assert.True(lv.ui.adventrue_complete.activeSelf);
    }

    [Fact]
    public void AnimalsWanderAndFallAway()
    {
        Level lv = Play(0);
        Transform[] animals = GameObject.Find("Animals").transform.Cast<Transform>().ToArray();
        Assert.InRange(animals.Length, 4, 7);
        Vector3[] start = animals.Select(a => a.position).ToArray();
        // Only x and z count: every animal must start within 26 units of the origin on the ground
        // plane.
        Assert.All(start, s => Assert.InRange(new Vector3(s.x, 0, s.z).magnitude, 0f, 26f));
        lv.Wait(1);
        for (int i = 0; i < animals.Length; i++)
        {
            Animation anim = animals[i].GetComponent<Animation>();
            // After 1 s, an animal must have moved more than 0.2 units exactly when Walk or Run is
            // playing.
            Assert.Equal(anim.IsPlaying("Walk") || anim.IsPlaying("Run"), Vector3.Distance(start[i], animals[i].position) > 0.2f);
        }
        // An animal dropped to y = -11 must be destroyed after a single step.
        animals[0].position = new Vector3(0, -11, 0);
        lv.Step();
        Assert.True(animals[0] == null);
    }

    [Fact]
    public void TerrainPushesThePlayerBack()
    {
        Level lv = Play(0);
        Transform p = lv.player.transform;
        p.rotation = Quaternion.identity;
        // The player faces along +z and starts at z = 36.5. One step must push it back to z = 36,
        // and a second step must leave it there.
        p.position = new Vector3(-30, 0, 36.5f);
        lv.Step();
        Assert.Equal(36f, p.position.z, 3);
        lv.Step();
        Assert.Equal(36f, p.position.z, 3);
    }

    [Fact]
    public void PauseAndLevelButtons()
    {
        Level lv = Play(1, 2);
        Assert.True(lv.Click("ContinueBtn"));
        lv.Wait(0.2f);
        // Continue slides the tips panel to y = 430 within 0.2 s.
        Assert.Equal(430f, lv.ui.tips_ui.transform.localPosition.y, 1);

        Assert.True(lv.Click("PauseBtn"));
        Assert.True(Time.timeScale == 0 && Playing(lv, "Sound/sound30") && AndroidActivity.calls.Contains("PopGiftDialog"));
        // While paused, the attack button must refuse the click.
        Assert.False(lv.Click("AttackBtn"));
        lv.Wait(0.2f);
        Assert.Equal(0f, lv.ui.pause_ui.transform.localPosition.y, 1);
        Assert.True(lv.Click("ResumeBtn"));
        lv.Wait(0.2f);
        Assert.Equal(430f, lv.ui.pause_ui.transform.localPosition.y, 1);
        Assert.Equal(1, Time.timeScale);
        // A null button must be accepted without throwing.
        lv.ui.ButtonLogic(null);

        UI old = lv.ui;
        lv.ui.ShowGameOver(true);
        Assert.True(lv.Click("NextLevelBtn"));
        Assert.Equal(3, MainUI.selected_level);
        // The replaced UI compares equal to null once destroyed, and UI.Instance must point at the
        // new one; NextLevelBtn moves from level 2 to 3.
        Assert.True(old == null && UI.Instance == lv.ui);
        old = lv.ui;
        Assert.True(lv.Click("ReplayBtn"));
        Assert.True(old == null && UI.Instance == lv.ui && Agent.scene_id == 2);

        Assert.True(lv.Click("UpgradesBtn"));
        // Upgrades must set do_index to 1 and scene 0.
        Assert.True(MainUI.do_index == 1 && Agent.scene_id == 0);
        MainUI.total_meat_num++;
        // MainBtn must store the meat total under PROJECT_NAME + "total_meat_num".
        Assert.True(lv.Click("MainBtn"));
        Assert.Equal(MainUI.total_meat_num, PlayerPrefs.GetInt(Agent.PROJECT_NAME + "total_meat_num"));
    }

    [Fact]
    public void GiftDialogAndUnpaidPurchase()
    {
        AndroidActivity.calls.Clear();
        Level lv = Level.Load(0, 1);
        // Even after the button is taken, one more step is needed before the recorded call
        // appears.
        lv.Step();
        Assert.True(lv.ui.gift_ui.activeSelf && Time.timeScale == 0);
        Assert.True(lv.Click("LingquBtn"));
        lv.Step();
        Assert.Contains("jifei 30", AndroidActivity.calls);
        Assert.True(!lv.ui.gift_ui.activeSelf && Time.timeScale == 1);
        // The call is recorded and time resumes, but the meat shown stays "0".
        Assert.Equal("0", lv.ui.meat_txt.text);

        // The dialog can be reopened with an empty argument and closed with CancelBtn.
        lv.ui.PopGiftDialog("");
        Assert.True(lv.Click("CancelBtn"));
        Assert.False(lv.ui.gift_ui.activeSelf);
    }

    [Fact]
    public void MeatCounter()
    {
        Level lv = Play(0);
        int total = MainUI.total_meat_num;
        lv.ui.AddMeat(5);
        // The int and string forms both add: 5 + 7 = 12 on screen and 12 on the static total,
        // which this test does not restore.
        lv.ui.AddMeat("7");
        Assert.Equal("12", lv.ui.meat_txt.text);
        Assert.Equal(total + 12, MainUI.total_meat_num);
    }

    [Theory]
    [InlineData(0, false, "GameOver", 31)]
    [InlineData(1, true, "AdventrueComplete", 33)]
    [InlineData(1, false, "AdventrueFailed", 31)]
    [InlineData(2, true, "YouWin", 33)]
    [InlineData(2, false, "YouLost", 31)]
    public void GameOverPanelOfTheModeAndResult(int mode, bool success, string panel, int sound)
    {
        Level lv = Play(mode);
        GameObject shown = lv.ui.game_over_ui.transform.Find(panel).gameObject;
        // The panel must still be hidden at 0.9 s and shown by 1.3 s. By then the player and the
        // pause collider are disabled, and the panel sits at y = 0.
        lv.ui.ShowGameOver(success, 1);
        lv.Wait(0.9f);
        Assert.False(shown.activeSelf);
        lv.Wait(0.4f);
        Assert.True(shown.activeSelf && !lv.player.enabled && !lv.ui.pause_btn.GetComponent<BoxCollider>().enabled);
        Assert.True(Playing(lv, "Sound/sound" + sound));
        Assert.Equal(0f, lv.ui.game_over_ui.transform.localPosition.y, 1);
    }

    [Fact]
    public void FormsAndDebugText()
    {
        Level lv = Play(0);
        lv.ui.ShowForm("PauseUI");
        // Showing PauseUI must leave only Camera and PauseUI active among the UI's children, and
        // must freeze time until GameUI is shown.
        Assert.Equal(new[] { "Camera", "PauseUI" }, lv.ui.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal(0, Time.timeScale);
        lv.ui.ShowForm("GameUI");
        Assert.Equal(1, Time.timeScale);
        UI.Debug("hello");
        Assert.Equal("hello", lv.ui.debug_txt.text);
    }

    [Fact]
    public void AudioPlayerSourcesAndRules()
    {
        Level lv = Play(0);
        AudioPlayer a = lv.audio;
        Assert.Equal(34, a.transform.Find("Sound").Cast<Transform>().Count());
        Assert.Equal(4, a.transform.Find("Music").Cast<Transform>().Count());
        a.playSound(5);
        a.playSound(27);
        lv.Wait(0.5f);
        // Playing again rewinds sound5 to 0 but leaves sound27 running past 0.4 s.
        a.playSound(5);
        a.playSound(27);
        Assert.Equal(0f, Source(lv, "Sound/sound5").time);
        Assert.True(Source(lv, "Sound/sound27").time > 0.4f);
        lv.Wait(1.1f);
        // 1.1 s later, sound5 must have stopped while sound27 still plays.
        Assert.True(!Playing(lv, "Sound/sound5") && Playing(lv, "Sound/sound27"));
        a.stopSound(27);
        Assert.False(Playing(lv, "Sound/sound27"));

        a.playMusic(1);
        // Starting music2 must stop music1; pausing and playing again must resume it.
        a.playMusic(2);
        Assert.True(!Playing(lv, "Music/music1") && Playing(lv, "Music/music2"));
        a.pauseMusic(2);
        Assert.False(Playing(lv, "Music/music2"));
        a.playMusic(2);
        Assert.True(Playing(lv, "Music/music2"));

        a.setSoundVolume(0.4f);
        a.setMusicVolume(0.5f);
        // Volumes are set by group: every sound source, and every music source, takes its own
        // group's value.
        Assert.True(Source(lv, "Sound/sound3").volume == 0.4f && Source(lv, "Music/music0").volume == 0.5f);
        a.destroyMusic(2);
        a.destroySound(5);
        // Destroy acts at the end of the frame, so a step is needed before the children vanish;
        // music1 must still play afterwards.
        lv.Step();
        Assert.True(a.transform.Find("Music/music2") == null && a.transform.Find("Sound/sound5") == null);
        a.playMusic(1);
        Assert.True(Playing(lv, "Music/music1"));
    }

    [Fact]
    public void SwitchesGovernAudioAndEscapeSavesForTheNextRun()
    {
        Level lv = Play(0);
        Agent agent = lv.audio.GetComponent<Agent>();
        int meat = MainUI.total_meat_num, hp = MainUI.hp_level;
        try
        {
            Agent.is_sound_on = Agent.is_music_on = false;
            agent.PlaySound(3);
            agent.PlayMusic(0);
            // With both switches off, neither request may start a source.
            Assert.False(Playing(lv, "Sound/sound3") || Playing(lv, "Music/music0"));

            MainUI.total_meat_num = 77;
            MainUI.hp_level = 2;
            // Escape must save the state that the second run reads back.
            lv.Run("key Escape");
            // The next run: the example started again on the same PlayerPrefs file.
            var next = Process.Start(new ProcessStartInfo("dotnet", new[] { typeof(Level).Assembly.Location, "0", "1" }) { RedirectStandardInput = true, RedirectStandardOutput = true });
            next.StandardInput.Close();
            string state = next.StandardOutput.ReadLine();
            next.WaitForExit();
            Assert.Contains("hp=130.0", state);
            Assert.Contains("(total 77)", state);
            Assert.Contains("| audio  |", state);
        }
        finally
        {
            // Restores the switches and values, then saves so that the PlayerPrefs file holds them
            // again.
            Agent.is_sound_on = Agent.is_music_on = true;
            MainUI.total_meat_num = meat;
            MainUI.hp_level = hp;
            agent.SaveGame();
        }
    }

    [Fact]
    public void SceneRequests()
    {
        Level lv = Play(0);
        Agent.LoadScene(0);
        lv.Step();
        Assert.Equal(0, Agent.scene_id);
        // Scene 0 must only record its id and report that it is not in this code; LoadingScene(5)
        // likewise reports Load.
        Assert.Contains("scenes 0 (not in this code) |", lv.Status());
        Agent.LoadingScene(5);
        lv.Step();
        Assert.Equal(5, Agent.scene_id);
        Assert.Contains("scenes Load (not in this code) |", lv.Status());
        UI old = lv.ui;
        Agent.LoadScene(2);
        lv.Step();
        // Loading scene 2 must destroy the old UI and build a new one.
        Assert.True(old == null && UI.Instance == lv.ui && lv.ui != null);
    }

    [Fact]
    public void AgentHelpers()
    {
        // The number after the prefix is parsed. A missing prefix or a null string gives -1.
        Assert.Equal(12, Agent.ParseInt("Level12", "Level"));
        Assert.Equal(-1, Agent.ParseInt("12", "Level"));
        Assert.Equal(-1, Agent.ParseInt(null, "Level"));
        // The cases match reading the second argument as a bit index. 5 is binary 101, so bit 2 is
        // set and bit 1 is not. int.MinValue has bit 31 set, 0 does not, and 32 is out of range
        // even for -1, whose bits are all set.
        Assert.True(Agent.CheckIntNum(5, 2) && !Agent.CheckIntNum(5, 1));
        Assert.True(Agent.CheckIntNum(int.MinValue, 31) && !Agent.CheckIntNum(0, 31) && !Agent.CheckIntNum(-1, 32));

        Level lv = Level.Load(1, 1);
        Transform tips = lv.ui.tips_ui.transform;
        Agent.ShowGameObject(tips, "Level3");
        // A null parent must be ignored, leaving only Level3 active.
        Agent.ShowGameObject(null, "Level3");
        Assert.Equal(new[] { "Level3" }, tips.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        // The transform's name is saved under "TriceratopsTipsn" and its local y under
        // "TriceratopsTipspy"; a null transform returns false.
        Assert.True(Agent.SaveTransform(tips, "Tips"));
        Assert.False(Agent.SaveTransform(null, "Tips"));
        Assert.Equal("TipsUI", PlayerPrefs.GetString("TriceratopsTipsn"));
        Assert.Equal(tips.localPosition.y, PlayerPrefs.GetFloat("TriceratopsTipspy"));
    }
}
