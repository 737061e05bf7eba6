/*
 * Plays a scripted meeting on the stage f44 background. Kigane walks right and Shirakane walks
 * left until they stand at x -1.2 and 1.2, and both show effect sprites. They then walk on to x
 * -0.06 and 0.06, take a final pose with a sound and wait 121 frames. The scene fades out and
 * loads the game scene with area -1, character 0 and cchange set. Any key after the fade-in skips
 * to the fade-out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Demo3_ButtonCtrl : MonoBehaviour
{
    private int pbn;
    private int pbc;
    public Sprite[] Chr;
    /// <summary>
    /// Used only as a plain CSV parser through CSVRead and csvDatas.
    /// </summary>
    private CSVReader csvCB = new CSVReader();

    int[] anic = new int[2];
    int sgn;
    int sgc;
    SpriteRenderer[] mySR = new SpriteRenderer[6];
    /// <summary>
    /// Index 0 is Kigane and index 1 is Shirakane; mySR entries 2 to 5 are their effect sprites.
    /// </summary>
    Transform[] myTR = new Transform[2];

    BGParent mainBGP;

	KeyCodeSetter configKCS = new KeyCodeSetter();
    SoundManager soundM;

    void Start()
    {
        mainBGP = GameObject.Find("BGParent").GetComponent<BGParent>();
        myTR[0] = GameObject.Find("Kigane").transform;
        myTR[1] = GameObject.Find("Shirakane").transform;
        mySR[0] = GameObject.Find("Kigane").GetComponent<SpriteRenderer>();
        mySR[1] = GameObject.Find("Shirakane").GetComponent<SpriteRenderer>();
        mySR[2] = GameObject.Find("Kigane_F").GetComponent<SpriteRenderer>();
        mySR[3] = GameObject.Find("Shirakane_F").GetComponent<SpriteRenderer>();
        mySR[4] = GameObject.Find("Kigane_T").GetComponent<SpriteRenderer>();
        mySR[5] = GameObject.Find("Shirakane_T").GetComponent<SpriteRenderer>();
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        if (!soundM.bgmCheck()) {
		soundM.bgmPlay(1, 0.25f * Title_ButtonCtrl.bgmvol);
        }
        for (int k=0;k<2;k++) {
            // The counters start at -1 and 2, so after the first increment they are 0 and 3. This
            // keeps the two walk cycles one walk sprite apart.
            anic[k] = k*3-1;
        }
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
                // Uses the same CSV layout as the other f44 scene. The tile number is field j*3+2
                // times ten plus field j*3+1, read from CSV row bgh-i, so the top row comes first.
                mainBGP.SetChip(j, i, (int.Parse(csvCB.csvDatas[bgh-1-i+1][j*3+2])*10+int.Parse(csvCB.csvDatas[bgh-1-i+1][j*3+1])) , 1.0f, 1.0f, 1.0f);
            }
        }

        FadeChange.isFadeIn = true;
    }

    void Update()
    {
    
        if (pbn == -1) {
        
            if (!FadeChange.isFadeIn) {
        
                if (Input.anyKeyDown) {
                    // Skipping only sets pbn, so this frame's animation still runs.
                    pbn = 0;
                }

                for (int i=0;i<2;i++) {
                    anic[i]++;
                    if (anic[i] >= 24) {
                        anic[i] -= 24;
                    }
                }

                    switch(sgn) {

                        case 0:
                            // キガネ＆シラカネ前進
                            myTR[0].position = new Vector3(myTR[0].position.x + 0.025f * 1, myTR[0].position.y, 0);
                            myTR[1].position = new Vector3(myTR[1].position.x - 0.025f * 1, myTR[1].position.y, 0);
                            // Chr holds seven sprites per character starting at i*7: standing at
                            // 0, walk sprites 1 to 5 in back-and-forth order over anic/3, and the
                            // final pose at 6.
                            for (int i=0;i<2;i++) {
				                if (anic[i]/3 == 0) {
					                mySR[i].sprite = Chr[i*7+1];
				                } else if (anic[i]/3 == 1 || anic[i]/3 == 7) {
					                mySR[i].sprite = Chr[i*7+2];
				                } else if (anic[i]/3 == 2 || anic[i]/3 == 6) {
					                mySR[i].sprite = Chr[i*7+3];
				                } else if (anic[i]/3 == 3 || anic[i]/3 == 5) {
					                mySR[i].sprite = Chr[i*7+4];
				                } else if (anic[i]/3 == 4) {
					                mySR[i].sprite = Chr[i*7+5];
				                }
				            }
                            // One footstep sound plays if either character is on a step frame
                            // between x -1.88 and 1.88, even when both are.
                            if ((anic[0]%12 == 6 && -1.88f <= myTR[0].position.x && myTR[0].position.x < 1.88f) ||
                               (anic[1]%12 == 6 && -1.88f <= myTR[1].position.x && myTR[1].position.x < 1.88f)) {
                                soundM.sePlay(7, 0.375f * Title_ButtonCtrl.sevol);
                            }

                            // Only Shirakane's x is tested; then both characters are snapped to x
                            // -1.2 and 1.2.
                            if (0.01f*24*5 >= myTR[1].position.x) {
                                myTR[0].position = new Vector3(-0.01f*24*5, myTR[0].position.y, 0);
                                myTR[1].position = new Vector3(0.01f*24*5, myTR[1].position.y, 0);
				                for (int i=0;i<2;i++) {
					                mySR[i].sprite = Chr[i*7];
				                }
                                // With 106, the effects appear on the next frame at 105 and hide
                                // at 30.
                                sgn++; sgc = 106;
                            }
                        break;

                        case 1:
                            sgc--;
                            if (sgc == 105) { // SE
				                for (int i=2;i<6;i++) {
					                mySR[i].enabled = true;
				                }
                                soundM.sePlay(26, 0.375f * Title_ButtonCtrl.sevol);
                            } else if (sgc == 30) {
				                for (int i=2;i<6;i++) {
					                mySR[i].enabled = false;
				                }
                            }
                            
                            // Leaves sgc at 0, which stage 2 does not use.
                            if (sgc <= 0) {
                                sgn++;
                            }
                        break;

                        case 2:
                            // キガネ＆シラカネ前進
                            myTR[0].position = new Vector3(myTR[0].position.x + 0.025f * 1, myTR[0].position.y, 0);
                            myTR[1].position = new Vector3(myTR[1].position.x - 0.025f * 1, myTR[1].position.y, 0);
                            for (int i=0;i<2;i++) {
				                if (anic[i]/3 == 0) {
					                mySR[i].sprite = Chr[i*7+1];
				                } else if (anic[i]/3 == 1 || anic[i]/3 == 7) {
					                mySR[i].sprite = Chr[i*7+2];
				                } else if (anic[i]/3 == 2 || anic[i]/3 == 6) {
					                mySR[i].sprite = Chr[i*7+3];
				                } else if (anic[i]/3 == 3 || anic[i]/3 == 5) {
					                mySR[i].sprite = Chr[i*7+4];
				                } else if (anic[i]/3 == 4) {
					                mySR[i].sprite = Chr[i*7+5];
				                }
				            }
                            if ((anic[0]%12 == 6 && -1.88f <= myTR[0].position.x && myTR[0].position.x < 1.88f) ||
                               (anic[1]%12 == 6 && -1.88f <= myTR[1].position.x && myTR[1].position.x < 1.88f)) {
                                soundM.sePlay(7, 0.375f * Title_ButtonCtrl.sevol);
                            }

                            if (0.06f >= myTR[1].position.x) {
                                myTR[0].position = new Vector3(-0.06f, myTR[0].position.y, 0);
                                myTR[1].position = new Vector3(0.06f, myTR[1].position.y, 0);
                                for (int i=0;i<2;i++) {
					                mySR[i].sprite = Chr[i*7+6];
				                }
                                // The final pose is held for 121 frames before the fade-out
                                // starts.
                                sgn++; sgc = 106+15;
                                soundM.sePlay(28, 0.375f * Title_ButtonCtrl.sevol);
                            }
                        break;

                        case 3:
                            sgc--;
                            if (sgc <= 0) {
                                pbn = 0;
                                return;
                            }
                        break;

                    }

            }
        
        } else {
        
            // The countdown from 46 requests the fade-out at 45 and loads the game at 0 with the
            // area, character and cchange flag set below.
            pbc--;
            if (pbc == 45) {
                FadeChange.isFadeOut = true;
                return;
            }
            if (pbc <= 0) {
                Game_WarpJudge.area = -1;
                Game_WarpJudge.mychara = 0;
                Game_WarpJudge.cchange = true;
                DontDestroyOnLoad(GameObject.Find("SoundManager"));
                SceneManager.LoadScene("game");
                return;
            }

        }

   }

}
