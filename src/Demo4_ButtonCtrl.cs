/*
 * Plays a short cutscene as a frame-driven state machine, with sgn as the phase and sgc as its
 * counter. Two characters jump from the shared start position s_myx, land side by side and shake
 * with the missile for 240 frames. All three then rise until the missile is high enough. Once pbn
 * leaves -1, either through the cutscene ending or a key press, a 46-frame countdown fades the
 * screen out and loads demo_5 with SoundManager kept alive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Demo4_ButtonCtrl : MonoBehaviour
{
    /// <summary>
    /// Start x for both characters, in units where 200 maps to world x 0 and each unit is 0.01
    /// world units.
    /// </summary>
    public static float s_myx;
    
    int pbn;
    int pbc;
    int sgn;
    int sgc;
    
    float[] vecx = new float[2];
    float vecy;
    
    public Sprite[] Chr;
    
    Transform[] myTR = new Transform[3];
    SpriteRenderer[] mySR = new SpriteRenderer[3];
    BGParent mainBGP;
    SoundManager soundM;
    CSVReader csvCB = new CSVReader();
    KeyCodeSetter configKCS = new KeyCodeSetter();
    
    void Start()
    {
        mainBGP = GameObject.Find("BGParent").GetComponent<BGParent>();
        
        myTR[0] = GameObject.Find("Kigane").transform;
        myTR[1] = GameObject.Find("Shirakane").transform;
        myTR[2] = GameObject.Find("Missile").transform;
        
        mySR[0] = GameObject.Find("Kigane").GetComponent<SpriteRenderer>();
        mySR[1] = GameObject.Find("Shirakane").GetComponent<SpriteRenderer>();
        mySR[2] = GameObject.Find("Missile").GetComponent<SpriteRenderer>();
        
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        soundM.bgmStop();
        
        // Per-frame x speeds that aim the jumps at 180 and 220, which map to world x -0.2 and 0.2.
        // For example, s_myx 200 gives vecx[0] = -20/38 ≈ -0.53, so Kigane moves left and is drawn
        // flipped.
        vecx[0] = (180f - s_myx) / 38f;
        vecx[1] = (220f - s_myx) / 38f;
        // vecy drops 0.1875 per frame, so the jump lasts 39 frames before it goes below -3.1875
        // (3.9375 - 39 × 0.1875 = -3.375).
        vecy = 3.9375f;
        for(int i = 0; i < 2; i++)
        {
            myTR[i].position = new Vector3((s_myx - 200f) * 0.01f, myTR[i].position.y, 0f);
            mySR[i].flipX = vecx[i] < 0f;
        }
        soundM.sePlay(8, 0.375f * Title_ButtonCtrl.sevol);
        
        sgn = 0;
        sgc = 0;
        // pbn -1 means the cutscene is still running, and pbc counts down the exit once it is not.
        pbn = -1;
        pbc = 46;
    }
    
    void Update()
    {
        if(pbn == -1)
        {
            // Nothing animates and keys are ignored during the fade-in. A key press starts the
            // exit, but the current phase still runs this frame.
            if(FadeChange.isFadeIn) return;
            else if(Input.anyKeyDown) pbn = 0;
            switch(sgn)
            {
            case 0:
                for(int i = 0; i < 2; i++)
                {
                    myTR[i].position = new Vector3(myTR[i].position.x + vecx[i] * 0.01f, myTR[i].position.y + vecy * 0.01f, 0f);
                }
                vecy -= 0.1875f;
                for(int i = 0; i < 2; i++)
                {
                    // Chr holds three sprites per character: index i*3 while rising, i*3+1 while
                    // falling and i*3+2 after landing.
                    if(vecy >= 0f)
                    {
                        mySR[i].sprite = Chr[i * 3];
                    }
                    else
                    {
                        mySR[i].sprite = Chr[i * 3 + 1];
                    }
                }
                if(vecy < -3.1875f)
                {
                    // Landing snaps both characters to their exact targets, since 39 steps of vecx
                    // only approximate them.
                    myTR[0].position = new Vector3(-0.2f, myTR[0].position.y, 0f);
                    myTR[1].position = new Vector3(0.2f, myTR[1].position.y, 0f);
                    for(int i = 0; i < 2; i++)
                    {
                        mySR[i].sprite = Chr[i * 3 + 2];
                    }
                    mySR[0].flipX = false;
                    mySR[1].flipX = true;
                    sgn++;
                    // Set to 241 so the first decrement gives 240, which plays sound 29 on the
                    // phase's first frame.
                    sgc = 241;
                    vecy = 0f;
                    soundM.sePlay(14, 0.375f * Title_ButtonCtrl.sevol);
                }
            break;
            case 1:
                sgc--;
                if(sgc == 240) soundM.sePlay(29, 0.375f * Title_ButtonCtrl.sevol);
                if(sgc > 0)
                {
                    // Two frames up, then two down. From sgc 240 to 1 that makes 60 whole cycles,
                    // so all three end at the height they started.
                    if(sgc % 4 < 2)
                    {
                        for(int i = 0; i < 3; i++)
                        {
                            myTR[i].position = new Vector3(myTR[i].position.x, myTR[i].position.y + 1f / 100f, 0f);
                        }
                    }
                    else
                    {
                        for(int i = 0; i < 3; i++)
                        {
                            myTR[i].position = new Vector3(myTR[i].position.x, myTR[i].position.y - 1f / 100f, 0f);
                        }
                    }
                }
                else
                {
                    sgn++;
                    sgc = 0;
                    soundM.sePlay(30, 0.375f * Title_ButtonCtrl.sevol);
                }
            break;
            case 2:
                for(int i = 0; i < 3; i++)
                {
                    myTR[i].position = new Vector3(myTR[i].position.x, myTR[i].position.y + 8f / 100f, 0f);
                }
                // The missile climbs 0.08 per frame; reaching y 2.8 starts the exit countdown.
                if(myTR[2].position.y >= 2.8f) pbn = 0;
            break;
            }
        }
        else
        {
            pbc--;
            // The first step brings pbc to 45 and starts the fade-out; the scene loads 45 frames
            // later.
            if(pbc == 45) FadeChange.isFadeOut = true;
            else if(pbc <= 0)
            {
                DontDestroyOnLoad(GameObject.Find("SoundManager"));
                SceneManager.LoadScene("demo_5");
            }
        }
    }
}
