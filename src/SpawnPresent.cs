/*
 * Spawns prefabs into monsterLimit slots at spawn points chosen without repeats from ten indices,
 * while the player is inside this object's 2D trigger. Entering starts a repeating SpawnMonster
 * call every spawnTimer seconds, opens a NextSpawn-second refill window and makes only the first
 * music track audible. Leaving cancels spawning, rebuilds the pool and destroys every spawned
 * object. Update stops the repeating call once all slots are counted as full and, while the window
 * is open, schedules a single refill for an emptied slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class SpawnPresent : MonoBehaviour
{
    public GameObject[] monstersToSpawn;
    public float spawnTimer;
    public int monsterLimit;
    public float areaSpawn;
    public Color gizmoColor;
    public GameObject[] spawnedMonsters;
    private Vector3 randomSpawnPosition;
    private int randomAngle;
    private int monsterCount;

    public Transform[] SpawnsObjs;
    private int randomspawn;
    public int SpawnTest;
    public AudioSource[] music;
    public bool Spawn;

    IEnumerator coroutine;
    public float NextSpawn;
    void Start()
    {
        coroutine = OpenRefillWindow(NextSpawn);
        StartCoroutine(coroutine);
        spawnedMonsters = new GameObject[monsterLimit];
    }

    // Update is called once per frame
    void Update()
    {
        // The repeating call started by a trigger entry or an F press stops here, so once the
        // limit is reached only FindMissingElement's one-off calls spawn more.
        if (monsterCount >= monsterLimit)
        {
            CancelInvoke("SpawnMonster");

            if (Spawn == true)
            {
                FindMissingElement();
            }
        }
        
        if(Input.GetKeyDown(KeyCode.F))
        {
            MakeList();
            InvokeRepeating("SpawnMonster",spawnTimer, spawnTimer);
        }
        
        // GetKey is true on every frame G is held, so the pool is rebuilt and the slots are
        // cleared on each of those frames.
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
        // Fills only the first empty slot per call; if every slot is full, nothing is spawned.
        for (int x = 0; x < spawnedMonsters.Length; x++)
        {
            if (spawnedMonsters[x] == null)
            {
                // RandomCard sets SpawnTest before it is used as an index. Once all ten indices
                // are drawn, the pool is refilled and drawn from again.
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

    /// <summary>
    /// MakeList fills the pool with 0 to 9; RandomCard removes one value at random, stores it in
    /// SpawnTest and returns it, or returns -1 when the pool is null or empty. Example: after draws
    /// of 4 and 7 the pool holds eight values, and the eleventh draw returns -1.
    /// </summary>
    void MakeList()    {        CardPicker = new List<int>();        for (int i = 0; i <= 9; i++)        {            CardPicker.Add(i);        }    }        int RandomCard()    {        if (CardPicker == null) return -1;        if (CardPicker.Count <= 0) return -1;        int randomIndex = UnityEngine.Random.Range(0, CardPicker.Count);        int result = CardPicker[randomIndex];        CardPicker.RemoveAt(randomIndex);        SpawnTest = result;        return result;    }
     
 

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
        
        music[0].volume = 100;
        music[1].volume = 0;
        music[2].volume = 0;
    }
}

void OnTriggerExit2D(Collider2D other){
    if(other.tag == "Player"){
        
        Spawn = false;        CancelInvoke("SpawnMonster");        MakeList();
            for (int x = 0; x < spawnedMonsters.Length; x++)
            {
                if (spawnedMonsters[x] != null)
                    Destroy(spawnedMonsters[x].gameObject);
            }
    }
}
}
