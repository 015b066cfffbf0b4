/*
 * Checks the game scripts against the engine stubs with xUnit. Each test builds its objects by
 * hand, drives whole 0.1 s frames with PlayerLoop.Run, taps keys or sends trigger messages, and
 * asserts on the resulting state. The constructor loads scene 0 before every test, which destroys
 * all objects left by the previous one. Zone sets a spawn zone's Inspector fields and runs its
 * Start, Collider makes a tagged collider, and Live drops destroyed entries from a spawned array.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time, each in a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // The load completes only inside the frame run next; Destroy also drops each object from
        // the scene list, so old behaviours get no more calls.
        SceneManager.LoadScene(0);
        PlayerLoop.Run(0.1f);
    }

    static AudioSource[] Sources()
    {
        return Enumerable.Range(0, 3).Select(i => new GameObject("Music" + i).AddComponent<AudioSource>()).ToArray();
    }

    // A zone as the Inspector sets it up, started: ten spawn points, spawnTimer 1, monsterLimit 4, NextSpawn 5.
    static T Zone<T>() where T : MonoBehaviour, new()
    {
        T zone = new GameObject("Zone").AddComponent<T>();
        dynamic inspector = zone;
        inspector.monstersToSpawn = new[] { new GameObject("a"), new GameObject("b") };
        inspector.SpawnsObjs = Enumerable.Range(0, 10).Select(i => new GameObject("Point").transform).ToArray();
        for (int i = 0; i < 10; i++)
        {
            // Here y is twice x at every point, so a later check can tell that a spawn sits
            // exactly on a spawn point.
            inspector.SpawnsObjs[i].position = new Vector3(i, 2 * i, 0);
        }
        inspector.music = Sources();
        inspector.spawnTimer = 1f;
        inspector.monsterLimit = 4;
        inspector.NextSpawn = 5f;
        // Only the letters zone has lights, and they start with their polygons off.
        if (zone is SpawnLetras letras)
        {
            letras.Light = Enumerable.Range(0, 3).Select(i => new GameObject("Light")).ToArray();
            Array.ForEach(letras.Light, light => light.AddComponent<SFPolygon>().enabled = false);
        }
        // One frame runs Start before the caller sends any trigger message.
        PlayerLoop.Run(0.1f);
        return zone;
    }

    static Collider2D Collider(string tag)
    {
        GameObject other = new GameObject(tag);
        other.tag = tag;
        return other.AddComponent<Collider2D>();
    }

    static GameObject[] Live(GameObject[] spawned)
    {
        return spawned.Where(spawn => spawn != null).ToArray();
    }

    [Fact]
    public void PlayLoadsTheGameSceneAfterNextSceneSeconds()
    {
        PlayGame menu = new GameObject("Menu").AddComponent<PlayGame>();
        menu.NextScene = 2;
        menu.clickbtn();
        // At 1.9 s the menu scene is still active; one more frame, reaching 2 s, makes scene 1
        // active.
        PlayerLoop.Run(1.9f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        PlayerLoop.Run(0.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LetterBoardShowsEachLetterCatchesEachPointAndEndsInSceneThree()
    {
        GM gm = new GameObject("GM").AddComponent<GM>();
        gm.Points = new bool[14];
        gm.Letras = Enumerable.Range(0, 14).Select(i => new GameObject("Letter")).ToArray();
        gm.Animator = gm.Letras.Select(letter => letter.AddComponent<Animator>()).ToArray();
        Array.ForEach(gm.Letras, letter => letter.SetActive(false));
        for (int i = 0; i < 14; i++)
        {
            // Setting Estado to i and marking point i, then running one frame, must show letter i,
            // make LetraString its character, and leave Catch set on letters 0 to i only.
            gm.Estado = i;
            gm.Points[i] = true;
            PlayerLoop.Run(0.1f);
            Assert.True(gm.Letras[i].activeSelf);
            Assert.Equal("cuidadasuavida"[i].ToString(), gm.LetraString);
            Assert.All(Enumerable.Range(0, 14), j => Assert.Equal(j <= i, gm.Animator[j].GetBool("Catch")));
        }
        // Estado 14, one past the last letter, ends the board by loading scene 3.
        gm.Estado = 14;
        PlayerLoop.Run(0.1f);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    // Spawns one prefab clone every second at spawn points that don't repeat, up to the limit, while the
    // player is inside; only music[audible] plays; leaving destroys them and no more come.
    static void AssertSpawnsWhilePlayerInside<T>(int audible) where T : MonoBehaviour, new()
    {
        T zone = Zone<T>();
        dynamic inspector = zone;
        Collider2D player = Collider("Player");
        zone.gameObject.SendMessage("OnTriggerEnter2D", player);
        // Each whole second adds exactly one spawn: 1, 2, 3, then 4.
        for (int count = 1; count <= 4; count++)
        {
            PlayerLoop.Run(1);
            Assert.Equal(count, Live(inspector.spawnedMonsters).Length);
        }
        // Three more seconds keep the count at 4, the monsterLimit.
        PlayerLoop.Run(3);
        GameObject[] spawned = Live(inspector.spawnedMonsters);
        Assert.Equal(4, spawned.Length);
        Assert.All(spawned, spawn => Assert.Contains(spawn.name, new[] { "a(Clone)", "b(Clone)" }));
        // Four distinct positions mean that no spawn point was used twice.
        Assert.Equal(4, spawned.Select(spawn => spawn.transform.position).Distinct().Count());
        Assert.All(spawned, spawn => Assert.Equal(spawn.transform.position.y, 2 * spawn.transform.position.x));
        for (int i = 0; i < 3; i++)
        {
            // Only the music index passed in is at 100; the other two are at 0.
            Assert.Equal(i == audible ? 100 : 0, inspector.music[i].volume);
        }
        zone.gameObject.SendMessage("OnTriggerExit2D", player);
        // Checked with no frame in between, so the spawns must go during the exit message itself.
        Assert.Empty(Live(inspector.spawnedMonsters));
        PlayerLoop.Run(3);
        Assert.Empty(Live(inspector.spawnedMonsters));
        // Leaving before the limit is reached stops the spawning too.
        inspector = Zone<T>();
        inspector.gameObject.SendMessage("OnTriggerEnter2D", player);
        // In 1.5 s one spawn appears before the player leaves; none may remain or follow.
        PlayerLoop.Run(1.5f);
        inspector.gameObject.SendMessage("OnTriggerExit2D", player);
        PlayerLoop.Run(3);
        Assert.Empty(Live(inspector.spawnedMonsters));
    }

    [Fact]
    public void LettersZoneSpawnsWhilePlayerInside()
    {
        AssertSpawnsWhilePlayerInside<SpawnLetras>(1);
    }

    [Fact]
    public void PresentsZoneSpawnsWhilePlayerInside()
    {
        AssertSpawnsWhilePlayerInside<SpawnPresent>(0);
    }

    [Fact]
    public void LettersZoneLightsFollowThePlayerAndNoOtherTag()
    {
        SpawnLetras zone = Zone<SpawnLetras>();
        // An Enemy-tagged collider must change nothing: no spawns, volumes still at their default
        // of 1, and lights off.
        zone.gameObject.SendMessage("OnTriggerEnter2D", Collider("Enemy"));
        PlayerLoop.Run(3);
        Assert.Empty(Live(zone.spawnedMonsters));
        Assert.All(zone.music, source => Assert.Equal(1, source.volume));
        Assert.All(zone.Light, light => Assert.False(light.GetComponent<SFPolygon>().enabled));
        Collider2D player = Collider("Player");
        zone.gameObject.SendMessage("OnTriggerEnter2D", player);
        Assert.All(zone.Light, light => Assert.True(light.GetComponent<SFPolygon>().enabled));
        zone.gameObject.SendMessage("OnTriggerExit2D", player);
        Assert.All(zone.Light, light => Assert.False(light.GetComponent<SFPolygon>().enabled));
    }

    [Fact]
    public void FullZoneRefillsOnlyWithinNextSpawnSecondsOfEntering()
    {
        SpawnLetras zone = Zone<SpawnLetras>();
        zone.gameObject.SendMessage("OnTriggerEnter2D", Collider("Player"));
        // Spawns at 1, 2, 3 and 4 seconds fill the zone by 4.3 s.
        PlayerLoop.Run(4.3f);
        Assert.Equal(4, Live(zone.spawnedMonsters).Length);
        UnityEngine.Object.Destroy(zone.spawnedMonsters[0]);
        // The gap made at 4.3 s is still open at 5.3 s and is filled by 5.4 s.
        PlayerLoop.Run(1);
        Assert.Equal(3, Live(zone.spawnedMonsters).Length);
        PlayerLoop.Run(0.1f);
        Assert.Equal(4, Live(zone.spawnedMonsters).Length);
        UnityEngine.Object.Destroy(zone.spawnedMonsters[1]);
        // A second gap, made at 5.4 s, stays open for the next three seconds.
        PlayerLoop.Run(3);
        Assert.Equal(3, Live(zone.spawnedMonsters).Length);
    }

    [Fact]
    public void DebugKeysStartSpawningAndDestroyTheSpawned()
    {
        SpawnPresent zone = Zone<SpawnPresent>();
        PlayerLoop.Tap(KeyCode.F);
        // F starts spawning without any trigger: one spawn after 1.1 s.
        PlayerLoop.Run(1.1f);
        Assert.Single(Live(zone.spawnedMonsters));
        PlayerLoop.Tap(KeyCode.G);
        // G removes all the spawned within one frame.
        PlayerLoop.Run(0.1f);
        Assert.Empty(Live(zone.spawnedMonsters));
    }

    [Fact]
    public void MusicTestCyclesThroughTheTracksThenMutesAll()
    {
        TesteMusica test = new GameObject("Test").AddComponent<TesteMusica>();
        test.music = Sources();
        for (int press = 1; press <= 5; press++)
        {
            PlayerLoop.Tap(KeyCode.F);
            PlayerLoop.Run(0.1f);
            // press % 4 picks the loud track: presses 1 to 3 turn up sources 0 to 2 alone, press 4
            // gives 0 and mutes all, and press 5 returns to the first source.
            Assert.Equal(Enumerable.Range(1, 3).Select(track => track == press % 4 ? 100f : 0f), test.music.Select(source => source.volume));
        }
    }

    [Fact]
    public void GizmoDrawsTheSpawnAreaInItsColour()
    {
        SpawnPresent zone = new GameObject("Zone").AddComponent<SpawnPresent>();
        zone.transform.position = new Vector3(1, 2, 0);
        zone.areaSpawn = 3;
        zone.gizmoColor = new Color(1, 0, 0);
        // Output is captured because the stub's DrawSphere writes through Debug.Log; it is
        // restored before any assertion can fail.
        TextWriter standardOutput = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        zone.gameObject.SendMessage("OnDrawGizmos");
        Console.SetOut(standardOutput);
        Assert.Equal(zone.gizmoColor, Gizmos.color);
        // A radius of 3 prints as "3", since the float is formatted with the invariant culture and
        // no fixed decimals.
        Assert.Contains("(1.0, 2.0, 0.0), radius 3,", output.ToString());
    }
}
