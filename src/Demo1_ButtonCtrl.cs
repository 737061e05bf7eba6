/*
 * Plays a scripted scene on the stage f44 background and then loads demo_2. Kigane walks left to x
 * 1.0, shows two effect sprites, makes two jumps, shows another effect and walks off to x -2.32,
 * after which the scene fades out. Start builds the tile grid from the CSV. Update steps a
 * frame-driven script in which sgn picks the stage and sgc counts frames or jumps. Any key after
 * the fade-in skips straight to the fade-out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Demo1_ButtonCtrl : MonoBehaviour
{
    private int pbn;
    private int pbc;
    public Sprite[] Chr;
    /// <summary>
    /// Used only as a plain CSV parser through CSVRead and csvDatas.
    /// </summary>
    private CSVReader csvCB = new CSVReader();

    int anic;
    int sgn;
    int sgc;
    SpriteRenderer[] mySR = new SpriteRenderer[4];
    Transform myTR;
    float vecy;

    BGParent mainBGP;

	KeyCodeSetter configKCS = new KeyCodeSetter();
    SoundManager soundM;

    void Start()
    {
        mainBGP = GameObject.Find("BGParent").GetComponent<BGParent>();
        myTR = GameObject.Find("Kigane").transform;
        mySR[0] = GameObject.Find("Kigane").GetComponent<SpriteRenderer>();
        mySR[1] = GameObject.Find("Kigane_F").GetComponent<SpriteRenderer>();
        mySR[2] = GameObject.Find("Kigane_T_0").GetComponent<SpriteRenderer>();
        mySR[3] = GameObject.Find("Kigane_T_1").GetComponent<SpriteRenderer>();
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        if (!soundM.bgmCheck()) {
		soundM.bgmPlay(1, 0.25f * Title_ButtonCtrl.bgmvol);
        }
        anic = -1;
        vecy = 0.0f;
        sgn = 0;
        sgc = 0;
        pbn = -1;
        pbc = 46;

        csvCB.CSVRead("Stages/f44"); // ステージデータCSV

        int i, j;
        int bgw, bgh;

        // BG関連
        bgw = int.Parse(csvCB.csvDatas[0][1]);
        bgh = int.Parse(csvCB.csvDatas[0][2]);
        mainBGP.ChangeScr(bgw, bgh, 9);
        for (i=0;i<bgh;i++) {
            for (j=0;j<bgw;j++) {
                // Each cell takes three fields, and its tile number is field j*3+2 times ten plus
                // field j*3+1. For column 0, field 2 holding 3 and field 1 holding 5 give tile 35.
                // Grid row i reads CSV row bgh-i, so the file lists the top row first.
                mainBGP.SetChip(j, i, int.Parse(csvCB.csvDatas[bgh-1-i+1][j*3+2])*10+int.Parse(csvCB.csvDatas[bgh-1-i+1][j*3+1]) , 1.0f, 1.0f, 1.0f);
            }
        }

        FadeChange.isFadeIn = true;
    }

    void Update()
    {
    
        if (pbn == -1) {
        
            if (!FadeChange.isFadeIn) {
        
                if (Input.anyKeyDown) {
                    // Skipping only sets pbn, so the rest of this frame's animation still runs.
                    pbn = 0;
                }

                // anic cycles from 0 to 23, and anic/3 picks walk sprites 1,2,3,4,5,4,3,2.
                // anic%12==6 plays a footstep twice per cycle while Kigane is between x -1.88 and
                // 1.88.
                anic++;
                if (anic >= 24) {
                    anic -= 24;
                }

                    switch(sgn) {

                        case 0:
                            // キガネ前進
                            myTR.position = new Vector3(myTR.position.x - 0.025f * 1, myTR.position.y, 0);
                            if (anic/3 == 0) {
                                mySR[0].sprite = Chr[1];
                            } else if (anic/3 == 1 || anic/3 == 7) {
                                mySR[0].sprite = Chr[2];
                            } else if (anic/3 == 2 || anic/3 == 6) {
                                mySR[0].sprite = Chr[3];
                            } else if (anic/3 == 3 || anic/3 == 5) {
                                mySR[0].sprite = Chr[4];
                            } else if (anic/3 == 4) {
                                mySR[0].sprite = Chr[5];
                            }
                            if (anic%12 == 6 && -1.88f <= myTR.position.x && myTR.position.x < 1.88f) {
                                soundM.sePlay(7, 0.375f * Title_ButtonCtrl.sevol);
                            }

                            if (1.0f >= myTR.position.x) {
                                myTR.position = new Vector3(1.0f, myTR.position.y, 0);
                                mySR[0].sprite = Chr[0];
                                // With 106, the first decrement gives 105, which shows the effect;
                                // it is hidden again at 30.
                                sgn++; sgc = 106;
                            }
                        break;

                        case 1:
                            sgc--;
                            if (sgc == 105) { // SE
                                mySR[1].enabled = true;
                                mySR[2].enabled = true;
                                soundM.sePlay(26, 0.375f * Title_ButtonCtrl.sevol);
                            } else if (sgc == 30) {
                                mySR[1].enabled = false;
                                mySR[2].enabled = false;
                            }
                            
                            if (sgc <= 0) {
                                
                                // From here sgc counts the jumps left, and vecy is the launch
                                // speed, 21 steps of 0.1875.
                                sgn++; sgc = 2; vecy = 0.1875f*21;
                                soundM.sePlay(8, 0.375f * Title_ButtonCtrl.sevol);
                                
                            }
                        break;

                        case 2:
                            // キガネ上へ
                            myTR.position = new Vector3(myTR.position.x, myTR.position.y + vecy*0.01f, 0);
                            vecy = vecy - 0.1875f;
                            if (vecy >= 0) {
                                mySR[0].sprite = Chr[6];
                            } else {
                                mySR[0].sprite = Chr[7];
                            }

                            // A landing plays its sound. If jumps are left, Kigane launches again;
                            // otherwise the script moves to the walk-off stage with 76 frames of
                            // effect timing.
                            if (-0.1875f*21 > vecy) {

                                sgc--;
                                soundM.sePlay(9, 0.375f * Title_ButtonCtrl.sevol);

                                if (sgc > 0) {
                                    vecy = 0.1875f*21;
                                    soundM.sePlay(8, 0.375f * Title_ButtonCtrl.sevol);
                                } else {
                                    sgn++; sgc = 76;
                                    vecy = 0.0f;
                                }
                                
                            }
                        break;

                        case 3:
                            // The effect shows at 75 and hides at 0 while Kigane keeps walking;
                            // after that sgc keeps dropping with no further effect.
                            sgc--;
                            if (sgc == 75) {
                                mySR[1].enabled = true;
                                mySR[3].enabled = true;
                                soundM.sePlay(27, 0.375f * Title_ButtonCtrl.sevol);
                            } else if (sgc == 0) {
                                mySR[1].enabled = false;
                                mySR[3].enabled = false;
                            }
                            // キガネ前進
                            myTR.position = new Vector3(myTR.position.x - 0.025f * 1, myTR.position.y, 0);
                            if (anic/3 == 0) {
                                mySR[0].sprite = Chr[1];
                            } else if (anic/3 == 1 || anic/3 == 7) {
                                mySR[0].sprite = Chr[2];
                            } else if (anic/3 == 2 || anic/3 == 6) {
                                mySR[0].sprite = Chr[3];
                            } else if (anic/3 == 3 || anic/3 == 5) {
                                mySR[0].sprite = Chr[4];
                            } else if (anic/3 == 4) {
                                mySR[0].sprite = Chr[5];
                            }
                            if (anic%12 == 6 && -1.88f <= myTR.position.x && myTR.position.x < 1.88f) {
                                soundM.sePlay(7, 0.375f * Title_ButtonCtrl.sevol);
                            }

                            // Reaching x -2.32 ends the script and starts the fade-out countdown
                            // below.
                            if (-2.32f >= myTR.position.x) {
                                myTR.position = new Vector3(-2.32f, myTR.position.y, 0);
                                mySR[0].sprite = Chr[0];
                                pbn = 0;
                            }
                        break;

                    }

            }
        
        } else {
        
            // The same 46-frame countdown requests the fade-out at 45 and loads demo_2 at 0.
            pbc--;
            if (pbc == 45) {
                FadeChange.isFadeOut = true;
                return;
            }
            if (pbc <= 0) {
                DontDestroyOnLoad(GameObject.Find("SoundManager"));
                SceneManager.LoadScene("demo_2");
                return;
            }

        }

   }

}
