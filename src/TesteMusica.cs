/*
 * Cycles through three music tracks with the F key, making one AudioSource audible and silencing
 * the others according to the changemusic counter.
 */
using UnityEngine;

public class TesteMusica : MonoBehaviour
{
    public AudioSource[] music;
    public int changemusic;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.F))
        {
            changemusic++;
        }

        // Presses step through 1, 2 and 3, one per track in turn; 4 silences all three and resets
        // the counter to 0, where no case matches, so the volumes stay silent until the next
        // press.
        switch(changemusic)
        {
            case 1:
            music[0].volume = 100;
            music[1].volume = 0;
            music[2].volume = 0;
            break;
            case 2:
            music[0].volume = 0;
            music[1].volume = 100;
            music[2].volume = 0;
            break;
            case 3:
            music[0].volume = 0;
            music[1].volume = 0;
            music[2].volume = 100;
            break;
            case 4:
            music[0].volume = 0;
            music[1].volume = 0;
            music[2].volume = 0;
            changemusic = 0;
            break;
        }
    }
}
