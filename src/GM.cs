/*
 * Drives letter-collection progress each frame: for each of fourteen flags in Points that is true,
 * it sets the "Catch" bool on the matching Animator, and Estado selects which object in Letras to
 * show and which single letter to store in LetraString. Estado values 0 to 13 each show one more
 * object, and 14 loads the scene at build index 3. This class only reads Points and Estado, so
 * whatever changes them drives all of its effects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GM : MonoBehaviour
{
    /// <summary>
    /// Points and Animator are paired by index, and Update reads indices 0 to 13 of both, so each
    /// needs at least fourteen entries.
    /// </summary>
    public bool[] Points;
    public Animator[] Animator;
    /// <summary>
    /// Indexed by Estado from 0 to 13; this class never deactivates an object it has activated
    /// here, so earlier letters stay visible.
    /// </summary>
    public GameObject[] Letras;

    public string LetraString;
    public int Estado;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        print(Estado);


        // The "Catch" bool is only ever set true here, so it stays set even if the matching point
        // later goes back to false.
        if(Points[0] == true)
        {
            Animator[0].SetBool("Catch", true);
        }
        if(Points[1] == true)
        {
            Animator[1].SetBool("Catch", true);
        }
        if(Points[2] == true)
        {
            Animator[2].SetBool("Catch", true);
        }
        if(Points[3] == true)
        {
            Animator[3].SetBool("Catch", true);
        }
        if(Points[4] == true)
        {
            Animator[4].SetBool("Catch", true);
        }
         if(Points[5] == true)
        {
            Animator[5].SetBool("Catch", true);
        }
        if(Points[6] == true)
        {
            Animator[6].SetBool("Catch", true);
        }
        if(Points[7] == true)
        {
            Animator[7].SetBool("Catch", true);
        }
        if(Points[8] == true)
        {
            Animator[8].SetBool("Catch", true);
        }
         if(Points[9] == true)
        {
            Animator[9].SetBool("Catch", true);
        }
        if(Points[10] == true)
        {
            Animator[10].SetBool("Catch", true);
        }
        if(Points[11] == true)
        {
            Animator[11].SetBool("Catch", true);
        }
        if(Points[12] == true)
        {
            Animator[12].SetBool("Catch", true);
        }
         if(Points[13] == true)
        {
            Animator[13].SetBool("Catch", true);
        }

        // Example: Estado 4 activates Letras[4] and sets LetraString to "a"; a negative value or
        // one above 14 matches no case and changes nothing.
        switch(Estado){
            case 0 :
            LetraString = "c";
            
            Letras[Estado].SetActive(true);
            break;
            case 1:
            LetraString = "u";
            
            Letras[Estado].SetActive(true);
             break;
            case 2:
            LetraString = "i";
            
            Letras[Estado].SetActive(true);
             break;
            case 3:
            Letras[Estado].SetActive(true);
            LetraString = "d";
            break;
            case 4:
            Letras[Estado].SetActive(true);
            LetraString = "a";
            break;
            case 5:
            Letras[Estado].SetActive(true);
            LetraString = "d";
            break;
            case 6:
            Letras[Estado].SetActive(true);
            LetraString = "a";
            break;
            case 7:
            Letras[Estado].SetActive(true);
            LetraString = "s";
            break;
            case 8:
            Letras[Estado].SetActive(true);
            LetraString = "u";
            break;
            case 9:
            Letras[Estado].SetActive(true);
            LetraString = "a";
            break;
            case 10:
            Letras[Estado].SetActive(true);
            LetraString = "v";
            break;
            case 11:
            Letras[Estado].SetActive(true);
            LetraString = "i";
            break;
            case 12:
            Letras[Estado].SetActive(true);
            LetraString = "d";
            break;
            case 13:
            Letras[Estado].SetActive(true);
            LetraString = "a";
            break;
            case 14:
                // The load is requested on every frame that Estado stays at 14.
                SceneManager.LoadScene(3);
            break;
        }
       

        
    }
}
