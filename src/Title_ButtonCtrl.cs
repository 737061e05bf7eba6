/*
 * Runs the title screen. Start sets the prompt text by platform, loads saved key, pad and volume
 * settings into static fields, starts the title BGM and finds the three sprites that Update moves,
 * so Start must run before Update. Each frame, Update walks the sprites back and forth and picks
 * their frames from the anic counters. It also plays a running sound when soundM.bgmCheck() is
 * false and a walker is near the centre. Enter, pad button 0 or a click on empty space starts a
 * countdown that fades out, stops BGM, keeps SoundManager and loads titlesel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Title_ButtonCtrl : MonoBehaviour
{
    /// <summary>
    /// These are static, so the loaded settings stay in memory after this scene unloads. Start
    /// fills them from PlayerPrefs and uses the given defaults when a key is absent.
    /// </summary>
    static public int[,] keyconf = new int[1, 6];
    static public int[,] padconf = new int[1, 2];
    static public int bgmvol;
    static public int sevol;

    /// <summary>
    /// There is one row per moving sprite: rows 0 and 1 are the walkers and row 2 is Enemy. Column
    /// 0 counts frames on the rightward pass and wraps at 24 for walkers and 12 for Enemy. Column 1
    /// counts the leftward pass and wraps at 16 and 12.
    /// </summary>
    private int[,] anic = new int[3, 2];
    /// <summary>
    /// pbn is -1 while waiting for a press and 0 once the countdown runs. pbc holds the frames left
    /// in that countdown.
    /// </summary>
    private int pbn, pbc;
    private bool mybackf, enbossf;
    Vector2 tp;
    Collider2D col;
    private Transform[] myTR = new Transform[3];
    private SpriteRenderer[] mySR = new SpriteRenderer[3];
    public Sprite[] Chr;

    private SoundManager soundM;

    void Start()
    {
        /* 文字を書き換え */
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            GameObject.Find("T_Press").GetComponent<Text>().text = "画面をタップだ！";
        else
            GameObject.Find("T_Press").GetComponent<Text>().text = "画面をクリックだ！<size=\"11\">\nＥｎｔｅｒでもＯＫ！\n</size> ";
        GameObject.Find("T_Copyright").GetComponent<Text>().text = "(C) BRINOBEX 2020-" + System.DateTime.Now.Year.ToString();

        /* キーコンフィグ読み込み */
        keyconf[0, 0] = PlayerPrefs.GetInt("KeyConfig_0_0", 96);
        keyconf[0, 1] = PlayerPrefs.GetInt("KeyConfig_0_1", 30);
        keyconf[0, 2] = PlayerPrefs.GetInt("KeyConfig_0_2", 62);
        keyconf[0, 3] = PlayerPrefs.GetInt("KeyConfig_0_3", 82);
        keyconf[0, 4] = PlayerPrefs.GetInt("KeyConfig_0_4", 101);
        keyconf[0, 5] = PlayerPrefs.GetInt("KeyConfig_0_5", 80);
        padconf[0, 0] = PlayerPrefs.GetInt("KeyConfig_1_0", 3);
        padconf[0, 1] = PlayerPrefs.GetInt("KeyConfig_1_1", 8);

        /* ゲーム設定読み込み */
        bgmvol = PlayerPrefs.GetInt("BGMVolume", 2);
        sevol = PlayerPrefs.GetInt("SEVolume", 2);

        myTR[0] = GameObject.Find("Kigane").transform;
        myTR[1] = GameObject.Find("Shirakane").transform;
        myTR[2] = GameObject.Find("Enemy").transform;
        mySR[0] = GameObject.Find("Kigane").GetComponent<SpriteRenderer>();
        mySR[1] = GameObject.Find("Shirakane").GetComponent<SpriteRenderer>();
        mySR[2] = GameObject.Find("Enemy").GetComponent<SpriteRenderer>();
        /* サウンドマネージャを取得 */
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        /* トップ画面BGMを再生 */
        soundM.bgmPlay(7, 0.25f * bgmvol);

        mybackf = false;
        enbossf = false;
        for (int i = 0; i < 3; i++)
        {
            // Staggered starts keep the sprites out of step. Row 1 starts at 3 and 2, so its frame
            // step leads row 0 by one in both directions.
            anic[i, 0] = i * 3;
            anic[i, 1] = i * 2;
        }
        pbn = -1;
        // The first countdown frame drops this to 45, which starts the fade-out. The scene loads
        // 45 frames later, when it reaches 0.
        pbc = 46;

        /* フェードインさせる */
        FadeChange.isFadeIn = true;
    }

    void Update()
    {
        /* ポップキャラクタの移動 */
        if (mybackf)
        {
            for (int i = 0; i < 3; i++)
                myTR[i].position = new Vector3(myTR[i].position.x - 0.03f, myTR[i].position.y, 0);
            // Motion is per frame, not scaled by time. The leftward pass ends when the second
            // walker reaches -3.6, and the rightward pass ends when Enemy passes 3.6.
            if (myTR[1].position.x <= -3.6f)
                mybackf = false;
        }
        else
        {
            for (int i = 0; i < 3; i++)
                myTR[i].position = new Vector3(myTR[i].position.x + 0.02f, myTR[i].position.y, 0);
            if (myTR[2].position.x > 3.6f)
            {
                mybackf = true;
                // This is rolled at each turn at the right edge. On about one pass in a hundred,
                // Enemy uses Chr[13] to Chr[15] instead of Chr[10] to Chr[12] on the way back.
                enbossf = (Random.value < 0.01f);
            }
        }

        /* ポップキャラクタのアニメーション */
        for (int i = 0; i < 2; i++)
        {
            if (++anic[i, 0] >= 24) anic[i, 0] -= 24;
            if (++anic[i, 1] >= 16) anic[i, 1] -= 16;
        }
        if (++anic[2, 0] >= 12) anic[2, 0] -= 12;
        if (++anic[2, 1] >= 12) anic[2, 1] -= 12;
        for (int i = 0; i < 3; i++)
            mySR[i].flipX = mybackf;
        if (mybackf)
        {
            for (int i = 0; i < 2; i++)
            {
                // Each of the 8 steps lasts 2 frames, and the offsets run 0,1,2,3,4,3,2,1 as a
                // ping-pong over five sprites. The bases swap with direction, so walker 0 uses
                // Chr[5] to Chr[9] here. For example, anic[0,1] = 10 gives step 5 and Chr[8].
                switch (anic[i, 1] / 2)
                {
                    case 0:
                        mySR[i].sprite = Chr[(1 - i) * 5];
                        break;
                    case 2:
                    case 6:
                        mySR[i].sprite = Chr[(1 - i) * 5 + 2];
                        break;
                    case 1:
                    case 7:
                        mySR[i].sprite = Chr[(1 - i) * 5 + 1];
                        break;
                    case 3:
                    case 5:
                        mySR[i].sprite = Chr[(1 - i) * 5 + 3];
                        break;
                    case 4:
                        mySR[i].sprite = Chr[(1 - i) * 5 + 4];
                        break;
                }
            }
            if (enbossf)
            {
                // Steps of 3 frames over 0 to 11 give offsets 0,1,2,1. For example, anic[2,1] = 9
                // gives step 3 and Chr[14].
                switch (anic[2, 1] / 3)
                {
                    case 0:
                        mySR[2].sprite = Chr[13];
                        break;
                    case 2:
                        mySR[2].sprite = Chr[15];
                        break;
                    case 1:
                    case 3:
                        mySR[2].sprite = Chr[14];
                        break;
                }
            }
            else
            {
                switch (anic[2, 1] / 3)
                {
                    case 0:
                        mySR[2].sprite = Chr[10];
                        break;
                    case 2:
                        mySR[2].sprite = Chr[12];
                        break;
                    case 1:
                    case 3:
                        mySR[2].sprite = Chr[11];
                        break;
                }
            }
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                // This is the same ping-pong with 3-frame steps over 24 frames and base i * 5, so
                // walker 0 uses Chr[0] to Chr[4].
                switch (anic[i, 0] / 3)
                {
                    case 0:
                        mySR[i].sprite = Chr[i * 5];
                        break;
                    case 2:
                    case 6:
                        mySR[i].sprite = Chr[i * 5 + 2];
                        break;
                    case 1:
                    case 7:
                        mySR[i].sprite = Chr[i * 5 + 1];
                        break;
                    case 3:
                    case 5:
                        mySR[i].sprite = Chr[i * 5 + 3];
                        break;
                    case 4:
                        mySR[i].sprite = Chr[i * 5 + 4];
                        break;
                }
            }
            mySR[2].sprite = Chr[16];
        }

        /* 走行音 */
        if (!soundM.bgmCheck())
            if ((mybackf &&
                ((anic[0, 1] % 8 == 4 && (-1.88f <= myTR[0].position.x && myTR[0].position.x < 1.88f)) ||
                (anic[1, 1] % 8 == 4 && (-1.88f <= myTR[1].position.x && myTR[1].position.x < 1.88f)))) ||
                (!mybackf &&
                ((anic[0, 0] % 12 == 6 && (-1.88f <= myTR[0].position.x && myTR[0].position.x < 1.88f)) ||
                (anic[1, 0] % 12 == 6 && (-1.88f <= myTR[1].position.x && myTR[1].position.x < 1.88f)))))
                soundM.sePlay(7, 0.375f * sevol);

        /* 画面をクリックしたら演出後次の画面へ */
        if (pbn == -1)
        {
            /* キーボードのEnterキー、パッドのボタンを押すか */
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                /* 決定音を鳴らす */
                soundM.sePlay(2, 0.375f * sevol);
                // The return skips the click check, so a click in the same frame can't play the
                // confirm sound again.
                pbn = 0;
                return;
            }
            /* 画面をクリック／タップしたとき */
            if (Input.GetMouseButtonDown(0))
            {
                /* クリック位置を取得 */
                tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                /* タップ位置にオブジェクトがなければ演出開始 */
                col = Physics2D.OverlapPoint(tp);
                // Only a click on empty space starts the exit. A click on any 2D collider, such as
                // the one Title_PrivacyLink tests, leaves the title screen running.
                if (col == null)
                {
                    /* 決定音を鳴らす */
                    soundM.sePlay(2, 0.375f * sevol);
                    pbn = 0;
                }
            }
        }
        else if (pbn == 0)
        {
            // This runs from the frame after the press. For example, 46 becomes 45 and starts the
            // fade, then 44 down to 0 take 45 more frames before the load.
            pbc--;
            if (pbc == 45)
            {
                /* フェードアウトさせる */
                FadeChange.isFadeOut = true;
            }
            else if (pbc <= 0)
            {
                /* BGMを止める */
                soundM.bgmStop();
                /* サウンドマネージャを次の画面へ引き継ぎ */
                DontDestroyOnLoad(GameObject.Find("SoundManager"));
                /* セレクト画面へ */
                SceneManager.LoadScene("titlesel");
            }
        }
    }
}
