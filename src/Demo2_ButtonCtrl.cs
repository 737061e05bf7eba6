/*
 * Waits 300 frames after the fade-in, or until a key is pressed. It then fades out and loads the
 * game scene with area -1 and character 1, keeping the SoundManager across the load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Demo2_ButtonCtrl : MonoBehaviour
{
    private int pbn;
    private int pbc;
    int sgc;
	KeyCodeSetter configKCS = new KeyCodeSetter();
    SoundManager soundM;

    void Start()
    {
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        if (!soundM.bgmCheck()) {
		soundM.bgmPlay(1, 0.25f * Title_ButtonCtrl.bgmvol);
        }
        // Set to 301 so that the first decrement leaves 300 frames of waiting.
        sgc = 300 + 1;
        pbn = -1;
        pbc = 46;

        FadeChange.isFadeIn = true;
    }

    void Update()
    {
    
        if (pbn == -1) {
        
            if (!FadeChange.isFadeIn) {
                
                sgc--;
                if (Input.anyKeyDown) {
                    sgc = 0;                    
                }
                if (sgc <= 0) {
                	pbn = 0;
                    return;
                }

            }
        
        } else {

            pbc--;
            if (pbc == 45) {
                FadeChange.isFadeOut = true;
                return;
            }
            // The countdown from 46 requests the fade-out at 45 and changes the scene at 0.
            if (pbc <= 0) {
                Game_WarpJudge.area = -1;
                Game_WarpJudge.mychara = 1; // キガネ固定
                DontDestroyOnLoad(GameObject.Find("SoundManager"));
                SceneManager.LoadScene("game");
                return;
            }

        }

   }

}
