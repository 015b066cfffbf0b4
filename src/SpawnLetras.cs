/*
 * Spawns prefabs into a fixed set of slots at one of ten spawn points while the player is inside
 * this object's 2D trigger. Entering rebuilds the spawn-point pool, starts a repeating
 * SpawnMonster call every spawnTimer seconds, opens a NextSpawn-second window in which emptied
 * slots are refilled, switches to the second music track and enables SFPolygon on three Light
 * objects. Leaving turns the lights off, stops spawning and destroys what was spawned.
 * SpawnMonster, RandomCard and RandomPosition share SpawnTest, which must be drawn before the
 * position and rotation are read, and the F and G keys start spawning and clear spawned objects in
 * the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class SpawnLetras : MonoBehaviour
{
    public GameObject[] monstersToSpawn;
    public float spawnTimer;
    /// <summary>
    /// monsterCount counts filled slots; Update compares it with monsterLimit to stop spawning, and
    /// FindMissingElement lowers it when it finds an emptied slot.
    /// </summary>
    public int monsterLimit;
    public float areaSpawn;
    public Color gizmoColor;
    public GameObject[] spawnedMonsters;
    private Vector3 randomSpawnPosition;
    private int randomAngle;
    private int monsterCount;

    /// <summary>
    /// SpawnTest indexes this array with values 0 to 9 from the pool, so it needs at least ten
    /// entries.
    /// </summary>
    public Transform[] SpawnsObjs;
    private int randomspawn;
    public int SpawnTest;
    public AudioSource[] music;

    public GameObject[] Light;

    public bool Spawn;

    IEnumerator coroutine;
    public float NextSpawn;
    void Start()
    {
        coroutine = OpenRefillWindow(NextSpawn);
        StartCoroutine(coroutine);
        // Sizing the slot array here replaces any array set in the Inspector, giving exactly
        // monsterLimit slots.
        spawnedMonsters = new GameObject[monsterLimit];
    }

    // Update is called once per frame
    void Update()
    {
        if (monsterCount >= monsterLimit)
        {
            CancelInvoke("SpawnMonster");

            if (Spawn == true)
            {
                FindMissingElement();
            }
        }
        
        // GetKeyDown is true only on the frame F is pressed, so each press adds one repeating
        // spawn schedule.
        if(Input.GetKeyDown(KeyCode.F))
        {
            MakeList();
            InvokeRepeating("SpawnMonster",spawnTimer, spawnTimer);
        }
        
        if(Input.GetKey(KeyCode.G))
        {
            MakeList();
            for (int x = 0; x < spawnedMonsters.Length; x++)
            {
                if (spawnedMonsters[x] != null)
                    Destroy(spawnedMonsters[x].gameObject);
            }
        }
    }

    void SpawnMonster()
    {
        for (int x = 0; x < spawnedMonsters.Length; x++)
        {
            if (spawnedMonsters[x] == null)
            {
                // RandomCard must run first because it sets SpawnTest. After ten draws since
                // MakeList it returns -1, so the pool is refilled and drawn from again.
                if (RandomCard() == -1)
                {
                    MakeList();
                    RandomCard();
                }
                GameObject NewMonster = Instantiate(monstersToSpawn[Random.Range(0, monstersToSpawn.Length)], RandomPosition(), SpawnsObjs[SpawnTest].transform.rotation);
                spawnedMonsters[x] = NewMonster;
                monsterCount++;
                break;
            }
            
        }
    }

    Vector3 RandomPosition()
    {
       
       return SpawnsObjs[SpawnTest].localPosition;
       
    }

    /// <summary>
    /// Example: with monsterLimit 3 and all slots filled, one spawned object is destroyed; Unity's
    /// destroyed objects compare equal to null, so the count drops to 2 and one SpawnMonster runs
    /// after spawnTimer, filling the slot and bringing the count back to 3. Each call handles only
    /// one slot.
    /// </summary>
    void FindMissingElement()
    {
        for (int i = 0; i < spawnedMonsters.Length; i++)
        {
            if (spawnedMonsters[i] == null)
            {
                monsterCount--;
                Invoke("SpawnMonster", spawnTimer);
                break;
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        Gizmos.DrawSphere(transform.position, areaSpawn);
    }

    private List<int> CardPicker;

    void MakeList()    {        CardPicker = new List<int>();        for (int i = 0; i <= 9; i++)        {            CardPicker.Add(i);        }    }        int RandomCard()    {        if (CardPicker == null) return -1;        if (CardPicker.Count <= 0) return -1;        int randomIndex = UnityEngine.Random.Range(0, CardPicker.Count);        int result = CardPicker[randomIndex];        CardPicker.RemoveAt(randomIndex);        SpawnTest = result;        return result;    }
     
 

       /// <summary>
       /// With overlapping calls, each runs on its own, so the first to finish sets Spawn to false.
       /// </summary>
       IEnumerator OpenRefillWindow(float NextSpawn){

        Spawn = true;
        yield return new WaitForSeconds(NextSpawn);
        Spawn = false;
    }

void OnTriggerEnter2D(Collider2D other){
    if(other.tag == "Player"){
        MakeList();
            InvokeRepeating("SpawnMonster",spawnTimer, spawnTimer);
        coroutine = OpenRefillWindow(NextSpawn);
        StartCoroutine(coroutine);
        
        

             music[0].volume = 0;
            music[1].volume = 100;
            music[2].volume = 0;

            Light[0].GetComponent<SFPolygon>().enabled = true;
            Light[1].GetComponent<SFPolygon>().enabled = true;
            Light[2].GetComponent<SFPolygon>().enabled = true;
    }
}

void OnTriggerExit2D(Collider2D other){
    if(other.tag == "Player"){

            Light[0].GetComponent<SFPolygon>().enabled = false;
            Light[1].GetComponent<SFPolygon>().enabled = false;
            Light[2].GetComponent<SFPolygon>().enabled = false;
        // Closing the refill window and stopping the repeating spawn keeps the slots empty.
        Spawn = false;
        CancelInvoke("SpawnMonster");
        MakeList();
            for (int x = 0; x < spawnedMonsters.Length; x++)
            {
                if (spawnedMonsters[x] != null)
                    Destroy(spawnedMonsters[x].gameObject);
            }
    }
}

}
