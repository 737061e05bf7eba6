/*
 * Keeps or starts music 8, waits for the fade-in to end and for any key, then plays sound 3. On
 * the first frame of a 46-frame countdown it triggers the fade-out, and at the end it loads the
 * title scene with SoundManager kept alive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndPhoto_ButtonCtrl : MonoBehaviour
{
    int pbn;
    int pbc;
    
    SoundManager soundM;
    KeyCodeSetter configKCS = new KeyCodeSetter();
    
    void Start()
    {
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        // Music 8 starts only when bgmCheck reports false, so a track carried over from the
        // previous scene keeps playing.
        if(!soundM.bgmCheck()) soundM.bgmPlay(8, 0.25f * Title_ButtonCtrl.bgmvol);
        
        pbn = -1;
        pbc = 46;
        
        FadeChange.isFadeIn = true;
    }
    
    void Update()
    {
        if(pbn == -1)
        {
            if(!FadeChange.isFadeIn && Input.anyKeyDown)
            {
                soundM.sePlay(3, 0.375f * Title_ButtonCtrl.sevol);
                pbn = 0;
            }
        }
        else
        {
            pbc--;
            if(pbc == 45) FadeChange.isFadeOut = true;
            else if(pbc <= 0)
            {
                DontDestroyOnLoad(GameObject.Find("SoundManager"));
                SceneManager.LoadScene("title");
            }
        }
    }
}
