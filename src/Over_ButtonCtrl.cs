/*
 * Runs a screen with a scrolling background and randomly spawned enemy sprites, and waits for a
 * click on one of two tagged buttons, made with either the real mouse or the pseudo cursor.
 * Button_0 reads the save slot numbered by Game_WarpJudge.filen from PlayerPrefs into
 * Game_WarpJudge's static fields and sets pbn to 0. Button_1 sets pbn to 1. Once pbn is set, input
 * is ignored and pbc counts down: the fade-out starts at 45, and at 0 the SoundManager object is
 * kept and either "game" or "title" is loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// シーンオーバーのボタン制御

public class Over_ButtonCtrl : MonoBehaviour
{
    // 背景の番号
    public static int s_distn;

    // 分岐キー
    int pbn;

    // 分岐後の進行カウンタ
    int pbc;

    // 敵生成カウンタ
    int enbc;

    // 背景画像のスクロール位置
    float scrx;

    // クリックのタップ位置
    Vector2 tp;

    // クリックしたボタンのColider2D
    Collider2D col;

    // 背景のSprite型配列
    public Sprite[] backChr;

    // クリック位置から座標にあるボタンを判別する際に対象にするLayerMask
    public LayerMask ckLM;

    // SoundManager用の変数：BGM再生/停止/判定、SE再生に使う
    SoundManager soundM;

    /// <summary>
    /// s_distn must be set to a valid index into backChr before this scene starts.
    /// </summary>
    void Start()
    {
        // 難易度によって背景を変える
        GetComponent<SpriteRenderer>().sprite = backChr[s_distn];

        // SoundManagerを取得して、必要あればBGMを再生
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        // Track 0 starts only when nothing is playing, so music still running on a SoundManager
        // kept from the previous scene carries on.
        if (soundM.bgmCheck() == false)
        {
            soundM.bgmPlay(0, 0.25f * Title_ButtonCtrl.bgmvol);
        }

        // The first enemy appears after 5 to 99 frames, because Random.Range on ints excludes the
        // upper bound.
        enbc = Random.Range(5, 100);

        // Starts the background scroll at the near end of its wrap range of -200 to -468.
        scrx = -200f;

        pbn = -1;
        // The first decrement after branching gives 45, so the fade-out starts on the very next
        // frame, and the scene loads 45 frames later.
        pbc = 46;

        // フェードインアニメーションを始動
        FadeChange.isFadeIn = true;
    }

    // Update is called once per frame
    void Update()
    {
        enbc--;
        if (enbc < 0)
        {
            GameObject img = Instantiate(Resources.Load("Prefabs/TitleSel_Enemy") as GameObject);
            // Gives -1 or +1: Random.Range(0, 2) returns 0 or 1, which is doubled and reduced by
            // one.
            img.GetComponent<TitleSel_EnemyCtrl>().enh = Random.Range(0, 2) * 2 - 1;
            // The speed takes one of nine steps from 0.5 (4 × 0.125) to 1.5 (12 × 0.125).
            img.GetComponent<TitleSel_EnemyCtrl>().ensp = Random.Range(4, 13) * 0.125f;
            // The enemy starts at x = -2.12 × enh, on the side opposite the sign of enh, with y
            // between -1.04 and 1.03.
            img.transform.position = new Vector3(-2.12f * img.GetComponent<TitleSel_EnemyCtrl>().enh, Random.Range(-104, 104) * 0.01f, 0);

            // Later enemies follow every 60 to 99 frames.
            enbc = Random.Range(60, 100);
        }

        // 背景のスクロール処理
        scrx -= 3f / 16f;
        // The background moves 3/16 per frame. At -468 it jumps back by 268 to -200, which is a
        // cycle of about 1429 frames.
        if (scrx <= -468f)
        {
            scrx += 268f;
        }
        transform.position = new Vector3(scrx * 0.01f, -1.2f, 0);

        // 分岐前
        if (pbn == -1)
        {
            // クリックの位置とbox2dの当たり判定で選択肢を判別
            if (Input.GetMouseButtonDown(0)
             || SelectCircleCtrl.GetSelectCircleDown(0))
            {
                // A left click while the pseudo cursor is shown fires both checks, and in that
                // case the real mouse position wins.
                if (Input.GetMouseButtonDown(0))
                {
                    tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                }
                else
                {
                    tp = SelectCircleCtrl.SelectCirclePosition();
                }
                // Only colliders on ckLM layers count. If nothing is under the point, col is null
                // and the click does nothing.
                col = Physics2D.OverlapPoint(tp, ckLM);

                if (col != null)
                {
                    if (col.gameObject.tag == "Button_0")
                    {
                        // セーブ番号をもとにセーブデータ読み込み・適用
                        SelectFile(Game_WarpJudge.filen);
                    }
                    else if (col.gameObject.tag == "Button_1")
                    {
                        soundM.sePlay(3, 0.375f * Title_ButtonCtrl.sevol);
                        // Any pbn other than -1 sends later frames to the countdown branch, which
                        // ends further clicks.
                        pbn = 1;
                    }
                }
            }
        }
        // 分岐後
        else
        {
            pbc--;

            // フェードアウト開始
            if (pbc == 45)
            {
                FadeChange.isFadeOut = true;
            }
            // 遷移前の最終処理
            else if (pbc <= 0)
            {
                // SoundManager を残し
                DontDestroyOnLoad(GameObject.Find("SoundManager"));

                // pbn=0: ゲーム本編
                if (pbn == 0)
                {
                    // On the "game" path the BGM is left playing.
                    SceneManager.LoadScene("game");
                }
                // pbn=1: タイトルへ
                else if (pbn == 1)
                {
                    // The BGM is stopped only on the way to the title.
                    soundM.bgmStop();
                    SceneManager.LoadScene("title");
                }
            }
        }
    }

    // セーブデータのロード・適用
    void SelectFile(int num)
    {
        int a, b;
        int k;

        // A missing key gives an area of -1. The key prefix is "File_" followed by the slot
        // number.
        Game_WarpJudge.area = PlayerPrefs.GetInt("File_" + num + "_Area", -1);
        Game_WarpJudge.mychara = PlayerPrefs.GetInt("File_" + num + "_MyChara", 0);
        for (a = 0; a < 2; a++)
        {
            // Each of the two characters gets a current and a maximum life, both defaulting to 3.
            Game_WarpJudge.mylife[a] = PlayerPrefs.GetInt("File_" + num + "_MyLife_" + a, 3);
            Game_WarpJudge.mylifem[a] = PlayerPrefs.GetInt("File_" + num + "_MyLifeM_" + a, 3);
        }
        // Flags are stored as ints, and only the value 1 reads as true.
        Game_WarpJudge.cchange = PlayerPrefs.GetInt("File_" + num + "_CChange", 0) == 1;
        Game_WarpJudge.endinged = PlayerPrefs.GetInt("File_" + num + "_Endinged", 0) == 1;
        for (a = 0; a < 2; a++)
        {
            // The equipment is stored as a bitmask with one int per character. Bit b becomes
            // equip[a, b]. For example, k = 5 gives true for b = 0 and b = 2 and false for b = 1.
            k = PlayerPrefs.GetInt("File_" + num + "_Equip_" + a, 0);
            for (b = 0; b < 13; b++)
                Game_WarpJudge.equip[a, b] = Mathf.FloorToInt(k / (int)Mathf.Pow(2, b)) % 2 == 1;
        }

        // SE: 選択音
        soundM.sePlay(2, 0.375f * Title_ButtonCtrl.sevol);
        // Setting pbn to 0 picks the "game" scene once the countdown ends.
        pbn = 0;
    }
}
