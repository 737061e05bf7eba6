/*
 * Shows seven story images in turn after the fade-in, each fading in, holding and fading out. The
 * scene then fades out and loads the game scene with the music stopped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Demo0_ButtonCtrl : MonoBehaviour
{
    private int pbn;
    private int pbc;
    public Sprite[] Chr;

    private int sgn;
    private int sgc;

    private SpriteRenderer sgSR;

	KeyCodeSetter configKCS = new KeyCodeSetter();
    SoundManager soundM;

    void Start()
    {
        sgSR = GameObject.Find("Story").GetComponent<SpriteRenderer>();
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        if (!soundM.bgmCheck()) {
		soundM.bgmPlay(0, 0.25f * Title_ButtonCtrl.bgmvol);
        }
        sgn = 0;
        // Each image gets a 301-frame cycle: sgc 300 to 291 fades in, 290 to 10 holds, 9 to 1
        // fades out, and 0 moves to the next image.
        sgc = 240 + 50 + 10 + 1;
        pbn = -1;
        pbc = 46;

        FadeChange.isFadeIn = true;
    }

    void Update()
    {
    
        if (pbn == -1) {
        
            if (!FadeChange.isFadeIn) {
                
                sgc--;
                if (290 >= sgc && sgc > 9) {
                    // A key skips only during the hold, jumping straight to the fade-out.
                    if (Input.anyKeyDown) {
                        sgc = 9;
                    }
                }
                if (sgc > 290) {
                    sgSR.sprite = Chr[sgn];
                    sgSR.color = new Color(1.0f, 1.0f, 1.0f, 1.0f - (sgc-290)/10.0f);
                } else if (sgc > 9) {
                    sgSR.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                } else if (sgc > 0) {
                    sgSR.color = new Color(1.0f, 1.0f, 1.0f, sgc/10.0f);
                } else {
        		    sgn++;
                    sgc = 240 + 50 + 10 + 1;
                    sgSR.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    // Chr needs at least seven sprites, one per image.
                    if (sgn >= 7) {
                    	pbn = 0;
                        return;
                    }
        	    }

            }
        
        } else {

            // Starting at 46, the first decrement reaches 45 and requests the fade-out; the scene
            // changes 45 frames later.
            pbc--;
            if (pbc == 45) {
                FadeChange.isFadeOut = true;
                return;
            }
            if (pbc <= 0) {
                soundM.bgmStop();
                DontDestroyOnLoad(GameObject.Find("SoundManager"));
                SceneManager.LoadScene("game");
                return;
            }

        }

    }

}
