using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    [ModuleInitializer]
    internal static void KeepPrefsInATemporaryFile() =>
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));

    /// <summary>The level as the example builds it, with its gift dialog answered and closed.</summary>
    public static Level Play(int mode, int level = 1)
    {
        AndroidActivity.calls.Clear();
        Level lv = Level.Load(mode, level);
        lv.Step();
        Assert.True(lv.Click("CancelBtn"));
        return lv;
    }

    public static Enemy[] Enemies(Level lv) => lv.enemies.transform.Cast<Transform>().Select(t => t.GetComponent<Enemy>()).ToArray();

    public static AudioSource Source(Level lv, string path) => lv.audio.transform.Find(path).GetComponent<AudioSource>();

    public static bool Playing(Level lv, string path) => Source(lv, path).isPlaying;

    public static float Turned(float from, Transform t) => Mathf.Repeat(t.eulerAngles.y - from, 360);
}
