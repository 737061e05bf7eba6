/*
 * Runs the in-game screen as a per-frame state machine on gamef. State 0 waits for the fade-in
 * while tracking the map cell, and state 1 is play, with pause, lava damage and the miss and clear
 * countdowns. State 2 loads the next area after a fade-out, and state 3 goes to the game-over
 * scene. Start picks the first area and entry point, then calls AreaStart, which passes area and
 * warpp to Game_StageInit.MapInit. Life, equipment and progress are static, so they outlive scene
 * loads, and SaveFile writes them to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game_WarpJudge: MonoBehaviour{
    public static int gamef;//画面状態（通常、レベルアップ、ゲームオーバー）
    public static bool pausef;
    public static int area, mychara;
    public static bool missf, clearf, cchange, endinged;
    public static int missc, clearc, mymx, mymy;
    public static int[] mylife = new int[2];
    public static int[] mylifem = new int[2];
    public static bool[,] equip = new bool[2,13];//武器状態、トゥマ、バーサ、スプラ、コンベ、アーマ、ジャンプ、カエル、忍者、火傷、ドラゴン、死人
    /// <summary>
    /// warpp[1]=10000 tells MapInit to use the stage's save point instead of x,y.
    /// </summary>
    public static int[] warpp = new int[3];//area, x, y
    public static int filen;
    public Sprite[] stChr;

    private CSVReader csvCB = new CSVReader();
    private SpriteRenderer[] mylifeSR = new SpriteRenderer[4];
    private GameObject mylifepGO;
    private SpriteRenderer darkfSR;
    private Game_MyCtrl myMC;
    private Game_EnemyBorn enpEB;
    private SoundManager soundM;

    void Start(){
        mylifepGO = GameObject.Find("Life");
        mylifeSR[0] = GameObject.Find("LifeG").GetComponent<SpriteRenderer>();
        mylifeSR[1] = GameObject.Find("LifeB").GetComponent<SpriteRenderer>();
        mylifeSR[2] = GameObject.Find("LifeL").GetComponent<SpriteRenderer>();
        mylifeSR[3] = GameObject.Find("LifeR").GetComponent<SpriteRenderer>();
        darkfSR = GameObject.Find("DarkFade").GetComponent<SpriteRenderer>();
        //マイキャラクターの生成
        Instantiate(Resources.Load("Prefabs/My") as GameObject);
        // Instantiate names the copy with a "(Clone)" suffix, so this Find returns the object just
        // created.
        myMC = GameObject.Find("My(Clone)").GetComponent<Game_MyCtrl>();
        myMC.SetHoko(1);
        enpEB = GameObject.Find("EnemyParent").GetComponent<Game_EnemyBorn>();
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        gamef = 0;
        pausef = false;
        // An area of -1 picks a fixed entry by cchange and mychara; any other area starts at that
        // area's save point.
        if(area == -1){
            if(cchange){
                warpp[0] = 44; warpp[1] = 204; warpp[2] = 70;
            }else if(mychara == 0){
                warpp[0] = 0; warpp[1] = 1524; warpp[2] = 70;
            }else{
                warpp[0] = 18; warpp[1] = 444; warpp[2] = 118;
            }
            StateReset();
        }else{
            warpp[0] = area; warpp[1] = 10000; warpp[2] = 0;
            StateReset();
        }
        area = warpp[0];
        AreaStart();
        FadeChange.isFadeIn = true;
    }
    
    void Update(){
        if(gamef == 0){//マップ生成
            // Clamps the pixel position to the field, then divides by 408 (17 tiles) or 240 (10
            // tiles) to get a cell offset from mapx or mapy. For example, x=500 gives mapx+1.
            mymx = Mathf.Min(Mathf.Max(0, (int)myMC.GetPos().x), Game_StageInit.fldw*24-1)/(24*17)+Game_StageInit.mapx;
            mymy = Mathf.Min(Mathf.Max(0, (int)myMC.GetPos().y), Game_StageInit.fldh*24-1)/(24*10)+Game_StageInit.mapy;
            // The dark overlay appears only on bpal 11, and only character 1 holding equipment
            // slot 3 hides it.
            darkfSR.enabled = (mychara != 1 || !equip[mychara, 3]) && Game_StageInit.bpal == 11;
            if(!FadeChange.isFadeIn){
                gamef = 1;
            }
        }else if(gamef == 1){
            if(Game_GetButton.btn[0, 1, 5]){
                soundM.sePlay(5, 0.25f*1.5f*Title_ButtonCtrl.sevol);
                pausef = !pausef;
                mylifepGO.SetActive(!pausef);
                GetComponent<Game_PauseCtrl>().ShowMenu(pausef);
            }
            //スタートボタンでポーズメニューにする
            if(!pausef){
                mymx = Mathf.Min(Mathf.Max(0, (int)myMC.GetPos().x), Game_StageInit.fldw*24-1)/(24*17)+Game_StageInit.mapx;
                mymy = Mathf.Min(Mathf.Max(0, (int)myMC.GetPos().y), Game_StageInit.fldh*24-1)/(24*10)+Game_StageInit.mapy;
                if(mychara != 1 || !equip[mychara, 1]){//マグマ
                    if(Game_StageInit.bpal == 7 || Game_StageInit.bpal == 8){
                        // Life drops by one only while invulnerability is at 0. SetMuteki(134)
                        // then blocks further loss until it runs out, and reaching 0 life sets the
                        // die state instead.
                        if(myMC.GetMuteki() <= 0 && myMC.GetDie() == 0){
                            mylife[mychara]--;
                            DrawGuage();
                            if(mylife[mychara] > 0){
                                soundM.sePlay(12, 0.25f*1.5f*Title_ButtonCtrl.sevol);
                                myMC.SetDamage(10);
                                myMC.SetMuteki(134);
                            }else{
                                myMC.SetDie(1);
                                myMC.SetLift(null);
                            }
                        }
                    }
                }
                darkfSR.enabled = (mychara != 1 || !equip[mychara, 3]) && Game_StageInit.bpal == 11;
            }
            if(missf){
                missc--;
                if(missc <= 0){
                    FadeChange.isFadeOut = true;
                    gamef = 3;
                }
            }
            //アモールルート
            if(clearf){
                clearc--;
                // The clear sequence waits for the countdown, for GetJump to be 0 and for y below
                // 96. It then refills both lives, saves with area 5 and loads demo_4.
                if(clearc <= 0 && myMC.GetJump() == 0 && myMC.GetPos().y < 96){
                    endinged = true;
                    area = 5;
                    //ライフ初期化
                    for(int i = 0; i < 2; i++){
                        mylife[i] = mylifem[i];
                    }
                    SaveFile();
                    Demo4_ButtonCtrl.s_myx = myMC.GetPos().x;
                    // SoundManager is kept across the load, as it is before each LoadScene here.
                    DontDestroyOnLoad(GameObject.Find("SoundManager"));
                    soundM.bgmStop();
                    SceneManager.LoadScene("demo_4");
                }
            }
        }else if(gamef == 2){
            if(!FadeChange.isFadeOut){
                //次をみる
                area = warpp[0];
                // Reaching area 44 without cchange plays a demo chosen by character. Otherwise the
                // area loads and the cycle returns to state 0.
                if(area == 44 && !cchange){
                    DontDestroyOnLoad(GameObject.Find("SoundManager"));
                    if(mychara == 0){
                        SceneManager.LoadScene("demo_1");
                    }else{
                        SceneManager.LoadScene("demo_3");
                    }
                }else{
                    AreaStart();
                    gamef = 0;
                    FadeChange.isFadeIn = true;
                }
            }
        }else if(gamef == 3){
            if(!FadeChange.isFadeOut){
                Over_ButtonCtrl.s_distn = Game_StageInit.bpal;
                DontDestroyOnLoad(GameObject.Find("SoundManager"));
                soundM.bgmStop();
                SceneManager.LoadScene("over");
            }
        }
    }
    private void StateReset(){
        missf = false;
        missc = 0;
        clearf = false;
        clearc = 0;
        // -1 differs from every bgm except -1, so the next MapInit starts the stage music.
        Game_StageInit.obgm = -1;
    }
    private void AreaStart(){
        ChangeMyChr();
        //区域を再生成＋フィールドの再生成
        GameObject.Find("BGParent_Main").GetComponent<Game_StageInit>().MapInit(area, warpp[1], warpp[2]);
    }
    public void ChangeMyChr(){
        for(int i = 0; i < 4; i++){
            // stChr interleaves both characters: part i uses index i*2+mychara, so mychara 1 takes
            // stChr[5] for part 2.
            mylifeSR[i].sprite = stChr[i*2+mychara];
        }
        DrawGuage();
    }
    public void DrawGuage(){
        // Bars use 8 px per life point, with the fill clamped to 0..max. For example, life 5 of 8
        // gives a 40 px fill over a 64 px back, and the right cap sits at x=64.
        mylifeSR[0].size = new Vector2(Mathf.Min(Mathf.Max(0, mylife[mychara]), mylifem[mychara])*8, 16);
        mylifeSR[1].size = new Vector2(mylifem[mychara]*8, 16);
        mylifeSR[3].transform.localPosition = new Vector3(mylifem[mychara]*8, 0);
    }
    public void SaveFile(){
        int wep = 0, per = 0;
        PlayerPrefs.SetInt("File_" + filen + "_Area", area);
        PlayerPrefs.SetInt("File_" + filen + "_MyChara", mychara);
        for(int i = 0; i < 2; i++){
            PlayerPrefs.SetInt("File_" + filen + "_MyLife_" + i, mylife[i]);
            PlayerPrefs.SetInt("File_" + filen + "_MyLifeM_" + i, mylifem[i]);
        }
        if(cchange){
            PlayerPrefs.SetInt("File_" + filen + "_CChange", 1);
        }else{
            PlayerPrefs.SetInt("File_" + filen + "_CChange", 0);
        }
        if(endinged){
            PlayerPrefs.SetInt("File_" + filen + "_Endinged", 1);
        }else{
            PlayerPrefs.SetInt("File_" + filen + "_Endinged", 0);
        }
        //武器状態、トゥマ、バーサ、スプラ、コンベ、アーマ、ジャンプ、カエル
        //ニンジャ、火傷、ドラゴン、死神、名前
        for(int cc = 0; cc < 2; cc++){
            wep = 0;
            for(int i = 0; i < 13; i++){
                if(equip[cc, i]){
                    // Packs equipped slots as bits: slots 0 and 3 give 1+8=9.
                    wep += (int)Mathf.Pow(2, i);
                    // per is not reset per character, so it sums both: 4 for each slot 0-5 and 3
                    // for each slot 6-12. It then adds 6 for the ending, plus 4 for cchange or
                    // else 2 for character 1. For example, slots 0 and 6 plus the ending give 13.
                    if(i < 6){
                        per += 4;
                    }else{
                        per += 3;
                    }
                }
            }
            PlayerPrefs.SetInt("File_" + filen + "_Equip_" + cc, wep);
        }
        if(endinged){
            per += 6;
        }
        if(cchange){
            per += 4;
        }else if(mychara == 1){
            per += 2;
        }
        PlayerPrefs.SetInt("File_" + filen + "_Per", per);
        PlayerPrefs.Save();
    }
}
