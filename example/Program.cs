/*
 * Main subscribes Build to scene loads, asks for scene 0 and runs one frame so that load
 * completes, then reads standard input one line at a time. Each line is split into words and
 * carried out by Do. A line Do rejects is echoed as unreadable; any other line gets one 0.1 s
 * frame unless it was a wait, and Status then prints a one-line snapshot. Build fills scene 0 with
 * a menu and a Play button, and scene 1 with the GM and its fourteen letters, the shared music,
 * three lights, the player and two spawn zones. The statics hold the current scene's objects for
 * Do and Status.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: builds the scenes as the Inspector would, and turns typed commands into what a player does.
static class Program
{
    /// <summary>
    /// Stays set after scene 1 loads, but the load destroys the button and a destroyed object
    /// compares equal to null, so "click" is then rejected.
    /// </summary>
    static Button play;
    /// <summary>
    /// Null until scene 1 is built, so Do's inGame is false in the menu; once a later scene
    /// replaces scene 1, the destroyed GM compares equal to null again.
    /// </summary>
    static GM gm;
    static AudioSource[] music;
    static GameObject[] lights;
    static Collider2D player;
    static SpawnLetras letras;
    static SpawnPresent presents;
    static TesteMusica test;

    static void Main()
    {
        // Subscribed before the first load is asked for, so Build also sees scene 0; LoadScene
        // only records the request, and the frame that follows completes it.
        SceneManager.sceneLoaded += Build;
        SceneManager.LoadScene(0);
        PlayerLoop.Run(0.1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words; a blank line gives no words at all, and Do
            // rejects it.
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (!Do(word))
            {
                Console.WriteLine("cannot read: " + line);
                continue;
            }
            // A wait has already run its frames; any other command gets one frame, so that Start,
            // Update, due invokes and a tapped key take effect before Status.
            if (word[0] != "wait")
            {
                PlayerLoop.Run(0.1f);
            }
            Console.WriteLine(Status());
        }
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)
        {
            PlayGame menu = new GameObject("Menu").AddComponent<PlayGame>();
            // The tests show PlayGame making scene 1 active NextScene seconds after the click,
            // which runs Build again for that scene.
            menu.NextScene = 1;
            play = new GameObject("Play").AddComponent<Button>();
            play.onClick.AddListener(menu.clickbtn);
        }
        // Only build indices 0 and 1 get contents; any other loaded scene stays empty, and Status
        // then shows just its index.
        if (scene.buildIndex != 1)
        {
            return;
        }
        gm = new GameObject("GM").AddComponent<GM>();
        // One flag per character of the word in the next line; Indices and the point command also
        // assume fourteen.
        gm.Points = new bool[14];
        // Each letter starts inactive; Status reports which ones the GM has switched on.
        gm.Letras = "cuidadasuavida".Select(letter => Inactive(letter.ToString())).ToArray();
        gm.Animator = gm.Letras.Select(letter => letter.AddComponent<Animator>()).ToArray();
        // Created before the zones, because Zone hands this same array to both of them.
        music = Sources("Music");
        lights = Enumerable.Range(0, 3).Select(i => new GameObject("Light" + i)).ToArray();
        // The polygons start off; the tests expect the letters zone to switch them on while the
        // player is inside.
        Array.ForEach(lights, light => light.AddComponent<SFPolygon>().enabled = false);
        GameObject playerObject = new GameObject("Player");
        // The zones react to this tag; enter and exit with any other tag use a fresh collider
        // instead.
        playerObject.tag = "Player";
        player = playerObject.AddComponent<Collider2D>();
        letras = Zone<SpawnLetras>(0, "c", "u", "i", "d", "a");
        letras.Light = lights;
        // Rows 0 and 10 keep apart the positions that Status prints for the two zones.
        presents = Zone<SpawnPresent>(10, "Red present", "Blue present", "Gold present");
        test = new GameObject("TesteMusica").AddComponent<TesteMusica>();
        test.music = Sources("Test music");
    }

    static GameObject Inactive(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    static AudioSource[] Sources(string name)
    {
        return Enumerable.Range(0, 3).Select(i => new GameObject(name + i).AddComponent<AudioSource>()).ToArray();
    }

    /// <summary>
    /// Sets the Inspector fields through dynamic, so one helper serves both zone types; a field a
    /// type lacks fails only at run time. Ten spawn points lie at x 0 to 9 on row y, with the zone
    /// at x 4.5 between them.
    /// </summary>
    static T Zone<T>(float y, params string[] prefabs) where T : MonoBehaviour, new()
    {
        T zone = new GameObject(typeof(T).Name).AddComponent<T>();
        zone.transform.position = new Vector3(4.5f, y, 0);
        dynamic inspector = zone;
        inspector.monstersToSpawn = prefabs.Select(Inactive).ToArray();
        inspector.SpawnsObjs = Enumerable.Range(0, 10).Select(i => new GameObject("Spawn point" + i).transform).ToArray();
        for (int i = 0; i < 10; i++)
        {
            inspector.SpawnsObjs[i].position = new Vector3(i, y, 0);
        }
        inspector.spawnedMonsters = new GameObject[0];
        inspector.music = music;
        inspector.spawnTimer = 1f;
        inspector.monsterLimit = 4;
        inspector.NextSpawn = 5f;
        inspector.areaSpawn = 3f;
        inspector.gizmoColor = new Color(1, 0.8f, 0);
        return zone;
    }

    // Carries out one command; false, with nothing changed, where the line can't be read.
    static bool Do(string[] word)
    {
        // A one-word command gets an empty argument, which no guard below accepts where an
        // argument is needed.
        string argument = word.Length > 1 ? word[1] : "";
        bool inGame = gm != null;
        // Only "letras" or "presents" inside scene 1 pick a zone; otherwise zone is null and enter
        // and exit fall through to false.
        MonoBehaviour zone = !inGame ? null : argument == "letras" ? letras : argument == "presents" ? presents : null;
        int n;
        switch (word.Length > 0 ? word[0] : "")
        {
            case "click" when word.Length == 1 && play != null:
                play.onClick.Invoke();
                return true;
            // Parsed with the invariant culture, so "0.5" reads the same everywhere. Run rounds
            // seconds / 0.1 to whole frames, so "wait 0.04" runs none and "wait 0.26" runs three.
            case "wait" when word.Length == 2 && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0:
                PlayerLoop.Run(seconds);
                return true;
            case "enter" when zone != null && word.Length <= 3:
            case "exit" when zone != null && word.Length <= 3:
                // With two words the player's collider is used; a third word makes a new tagged
                // collider each time, and that collider stays in the scene.
                string tag = word.Length == 3 ? word[2] : "Player";
                Collider2D other = player;
                if (tag != "Player")
                {
                    GameObject otherObject = new GameObject(tag);
                    otherObject.tag = tag;
                    other = otherObject.AddComponent<Collider2D>();
                }
                zone.gameObject.SendMessage(word[0] == "enter" ? "OnTriggerEnter2D" : "OnTriggerExit2D", other);
                return true;
            case "key" when word.Length == 2 && (argument == "F" || argument == "G"):
                // The key is down for the next frame only, which Main runs straight after.
                PlayerLoop.Tap(argument == "F" ? KeyCode.F : KeyCode.G);
                return true;
            // Any integer is taken as it stands, including negative values and values past the
            // last letter.
            case "estado" when word.Length == 2 && inGame && int.TryParse(argument, out n):
                gm.Estado = n;
                return true;
            // Bounded to 0–13 so the index stays inside Points.
            case "point" when word.Length == 2 && inGame && int.TryParse(argument, out n) && n >= 0 && n < gm.Points.Length:
                gm.Points[n] = true;
                return true;
            case "gizmos" when word.Length == 1 && inGame:
                letras.gameObject.SendMessage("OnDrawGizmos");
                presents.gameObject.SendMessage("OnDrawGizmos");
                return true;
        }
        return false;
    }

    // What the screen and the speakers show.
    static string Status()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        // Outside scene 1 the fields may hold destroyed objects or none, so only the index is
        // shown.
        if (scene != 1)
        {
            return "scene=" + scene;
        }
        return string.Join(" | ",
            "scene=1",
            "letter=" + gm.LetraString,
            "shown=" + Indices(i => gm.Letras[i].activeSelf),
            "caught=" + Indices(i => gm.Animator[i].GetBool("Catch")),
            "music=" + Volumes(music),
            "lights=" + string.Join(",", lights.Select(light => light.GetComponent<SFPolygon>().enabled ? "on" : "off")),
            "letras=" + Positions(letras.spawnedMonsters),
            "presents=" + Positions(presents.spawnedMonsters),
            "test=" + Volumes(test.music));
    }

    static string Indices(Func<int, bool> shows)
    {
        return string.Join(",", Enumerable.Range(0, 14).Where(shows));
    }

    static string Volumes(AudioSource[] sources)
    {
        return string.Join(",", sources.Select(source => source.volume.ToString(CultureInfo.InvariantCulture)));
    }

    static string Positions(GameObject[] spawned)
    {
        // Destroyed spawns compare equal to null and are left out. Entries are joined with ';'
        // because each printed Vector3 already holds commas, e.g. "(3.0, 0.0, 0.0);(7.0, 0.0,
        // 0.0)".
        return string.Join(";", spawned.Where(spawn => spawn != null).Select(spawn => spawn.transform.position));
    }
}
