/*
 * Loads a stage from CSV resources into shared static arrays, then rebuilds collision, background
 * chips, player position and music from them. MapInit calls MapLoad first, so every value it uses
 * (fldw, fldh, bpal, save point) comes from the new area's files. Each unpaused frame, Update
 * counts down per-tile life values and applies queued tile changes through ChangeTile. ChangeTile
 * keeps fld, fldhit and the drawn chip in step. The grid is a flat array indexed y*fldw+x with row
 * 0 at the bottom, and other classes reach it through the static fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game_StageInit: MonoBehaviour{

    public Sprite[] bgChr;
    private CSVReader csvCB = new CSVReader();

    /// <summary>
    /// Holds fldw*fldh tile numbers, so a stage must have at most 16383 tiles; fldlife and fldhit
    /// use the same y*fldw+x indexing.
    /// </summary>
    public static int[] fld = new int[16383];
    public static int[] fldlife = new int[16383];
    public static int[] fldhit = new int[16383];
    public static int[,] flden = new int[200, 5];
    public static bool[] fldenf = new bool[200];//鍵付きザコの出現フラグ
    public static int[] fldenrc = new int[200];//鍵付きザコを出す数
    public static int[,] fldwp = new int[40, 2];
    public static int bgm, bpal, mapx, mapy, savecx, savecy;
    public static int fldw, fldh, fldenc, fldwpc;
    public static int obgm;
    public static List<int[]> l_fldch = new List<int[]>();//タイルが変わるとこ：x,y,fld,デクリメントしてくる時間

    private BGParent mainBGP;
    private Transform backTR;
    private SpriteRenderer backSR;
    private Game_MyCtrl myMC;
    private Game_EnemyBorn enpEB;
    private Game_WarpJudge bgWJ;
    private SoundManager soundM;

    void Awake(){
        mainBGP = GameObject.Find("BGParent_Main").GetComponent<BGParent>();
        backTR = GameObject.Find("backg").transform;
        backSR = GameObject.Find("backg").GetComponent<SpriteRenderer>();
        enpEB = GameObject.Find("EnemyParent").GetComponent<Game_EnemyBorn>();
        bgWJ = GameObject.Find("BGParent_Main").GetComponent<Game_WarpJudge>();
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }

    void Update(){
        if(!Game_WarpJudge.pausef){

            //フィールドの生存カウント
            for(int i = 0; i < fldw*fldh; i++){
                // Counters stop at zero rather than going negative.
                if(fldlife[i] > 0){
                    fldlife[i]--;
                }
            }
            //タイル変化
            for(int i = 0; i < l_fldch.Count; i++){
                l_fldch[i][3]--;
                // An entry is applied and removed once its countdown reaches zero. The i-- makes
                // up for RemoveAt shifting the next entry into slot i, which would otherwise be
                // skipped this frame.
                if(l_fldch[i][3] <= 0){
                    ChangeTile(l_fldch[i][0], l_fldch[i][1], l_fldch[i][2]);
                    l_fldch.RemoveAt(i);
                    i--;
                }
            }
        }
    }
    public void MapInit(int area, int startx, int starty){
        myMC = GameObject.Find("My(Clone)").GetComponent<Game_MyCtrl>();
        MapLoad(area);
        //初期位置設定
        if(startx == 10000){
            if(savecx >= 0){
                startx = savecx*24+12;
                starty = (fldh-1-savecy)*24+22;
            }else{
                startx = 36;//ここはエリア1専用
                starty = (fldh-1-1)*24+22;
            }
        }
        for(int i = 0; i < 200; i++){
            fldenf[i] = false;
            fldenrc[i] = 0;
        }
        for(int i = 0; i < fldw*fldh; i++){
            fldlife[i] = 0;
            // Collision class by tile number: below 4 and 35 give 0, 4 to 30 and 36 give 1, 31 to
            // 34 give 2, and 37 or more give 0. ChangeTile repeats these ranges, so both must
            // change together.
            if(fld[i] < 4){
                fldhit[i] = 0;
            }else if(fld[i] < 31){
                fldhit[i] = 1;
            }else if(fld[i] < 35){
                fldhit[i] = 2;
            }else if(fld[i] < 36){
                fldhit[i] = 0;
            }else if(fld[i] < 37){
                fldhit[i] = 1;
            }else{
                fldhit[i] = 0;
            }
        }
        //l_fldchのクリア
        l_fldch.Clear();
        //敵の初期化
        enpEB.DestroyEnemys();
        //スクロールの初期化
        Game_FieldScrl.scrx = 4;
        Game_FieldScrl.scry = 0;
        mainBGP.ChangeScr(fldw, fldh, bpal);
        for(int i = 0; i < fldh; i++){
            for(int j = 0; j < fldw; j++){
                mainBGP.SetChip(j, i, fld[i*fldw+j], 1, 1, 1);
            }
        }
        mainBGP.PrioBG(180);
        //背景更新
        backSR.sprite = bgChr[bpal];
        //プレイヤー初期位置設定
        myMC.ResetStatus((startx+fldw*24*2)%(fldw*24), (starty+fldh*24*2)%(fldh*24));
        enpEB.EnemyBorn(-1, 11, savecx*24+12, (fldh-1-savecy)*24+12, null, new float[1]);
        Game_FieldScrl.cenx = 200;
        Game_FieldScrl.ceny = 120;
        GameObject.Find("BGParent_Main").GetComponent<Game_FieldScrl>().BGScr(true);
        bgWJ.DrawGuage();
        Vector2 myP = myMC.GetPos();
        // Converts the pixel position to world units relative to the scroll and the 200,120
        // centre, snapping to half pixels. Round(x*2)*0.005 is 0.01 units per pixel, so myP.x=300
        // with scrx=4 gives 96 px, which is 0.96.
        GameObject.Find("My(Clone)").transform.position = new Vector3(Mathf.Round((myP.x-Game_FieldScrl.scrx-200)*2)*0.005f,
                                                                      Mathf.Round((myP.y-Game_FieldScrl.scry-120)*2)*0.005f,
                                                                      0);

        //BGM
        if(bgm != obgm){
            if(bgm == -1){
                soundM.bgmStop();
            }else{
                soundM.bgmPlay(bgm, 0.25f*Title_ButtonCtrl.bgmvol);
            }
            obgm = bgm;
        }

    }

    public void MapLoad(int area){
        csvCB.CSVRead("Stages/h" + area);
        bpal = int.Parse(csvCB.csvDatas[0][0]);
        mapx = int.Parse(csvCB.csvDatas[0][1]);
        mapy = int.Parse(csvCB.csvDatas[0][2]);
        savecx = int.Parse(csvCB.csvDatas[0][3]);
        savecy = int.Parse(csvCB.csvDatas[0][4]);
        //フィールドの起こし
        csvCB.CSVRead("Stages/f" + area);
        fldw = int.Parse(csvCB.csvDatas[0][1]);
        fldh = int.Parse(csvCB.csvDatas[0][2]);
        for(int i = 0; i < fldh; i++){
            for(int j = 0; j < fldw; j++){
                // Each tile spans three CSV columns: the third is tens and the second is ones, so
                // "7","2" make tile 27. CSV row i is stored at row fldh-1-i, which puts the first
                // text row at the top of the grid.
                fld[(fldh-1-i)*fldw+j] = int.Parse(csvCB.csvDatas[1+i][j*3+2])*10+int.Parse(csvCB.csvDatas[1+i][j*3+1]);
            }
        }
        //エネミーブロックの起こし
        csvCB.CSVRead("Stages/o" + area);
        fldenc = csvCB.csvDatas.Count;
        for(int i = 0; i < fldenc; i++){
            flden[i,0] = int.Parse(csvCB.csvDatas[i][0]);
            flden[i,1] = fldh-1-int.Parse(csvCB.csvDatas[i][1]);
            flden[i,2] = int.Parse(csvCB.csvDatas[i][2]);
            flden[i,3] = int.Parse(csvCB.csvDatas[i][3]);
            flden[i,4] = int.Parse(csvCB.csvDatas[i][4]);
        }
        //ワープゾーンの起こし
        csvCB.CSVRead("Stages/w" + area);
        fldwpc = csvCB.csvDatas.Count;
        for(int i = 0; i < fldwpc; i++){
            fldwp[i,0] = int.Parse(csvCB.csvDatas[i][0]);
            fldwp[i,1] = int.Parse(csvCB.csvDatas[i][1]);
        }

        //使うBGMの設定
        switch(bpal){
            case 0:
            case 3:
            case 4:
            case 9:
                bgm = 1;
                break;
            case 2:
            case 10:
                bgm = 2;
                break;
            case 5:
            case 6:
                bgm = 3;
                break;
            case 1:
            case 7:
            case 8:
                bgm = 4;
                break;
            case 11:
                bgm = 5;
                break;
            case 12:
                bgm = -1;
                break;
        }

    }
    public void ChangeTile(int x, int y, int num){
        // x,y use the same bottom-up layout as MapLoad. The chip is redrawn after fldhit is
        // recomputed.
        fld[y*fldw+x] = num;
        if(fld[y*fldw+x] < 4){
            fldhit[y*fldw+x] = 0;
        }else if(fld[y*fldw+x] < 31){
            fldhit[y*fldw+x] = 1;
        }else if(fld[y*fldw+x] < 35){
            fldhit[y*fldw+x] = 2;
        }else if(fld[y*fldw+x] < 36){
            fldhit[y*fldw+x] = 0;
        }else if(fld[y*fldw+x] < 37){
            fldhit[y*fldw+x] = 1;
        }else{
            fldhit[y*fldw+x] = 0;
        }
        mainBGP.SetChip(x, y, fld[y*fldw+x], 1, 1, 1);
    }
}
