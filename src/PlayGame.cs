/*
 * Delays a scene change: clickbtn starts a coroutine that waits NextScene seconds and then loads
 * the scene at build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayGame : MonoBehaviour
{
    IEnumerator coroutine;
    public float NextScene;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    IEnumerator WaitAndLoadGame(float waitTime){
        

        yield return new WaitForSeconds(waitTime);
        SceneManager.LoadScene(1);
    }

    public void clickbtn(){
         // Each click starts another waiting coroutine, so several clicks queue several loads.
         coroutine = WaitAndLoadGame(NextScene);
        StartCoroutine(coroutine);
    }
}
