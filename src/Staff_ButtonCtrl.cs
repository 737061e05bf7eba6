/*
 * Plays the credits. Start finds two background layers, a white overlay, a Text and the
 * SoundManager, then starts BGM track 8. Each frame, Update spawns a flame prefab every fifth
 * frame, scrolls the two layers at different speeds and fades the overlay. It also shows each
 * b_staff entry in turn on a timer that runs faster while any key is held. Once the timer passes
 * the last entry by 30, endf is set, pbn moves to 0 on the next frame, and pbc then counts down to
 * the fade-out at 45 and the load of "endphoto" at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// スタッフ名を流すシーンのボタン制御

public class Staff_ButtonCtrl : MonoBehaviour
{
    // 分岐キー
    int pbn;

    // 分岐後の進行カウンタ
    int pbc;

    // 表示中の文字の番号
    int srn;

    // 文字表示用カウンタ
    int srt;

    // 分岐条件のフラグ
    bool endf;

    // 炎のエフェクトの生成カウンタ
    int flbc;

    // fadeWhiteのSpriteRenderer
    SpriteRenderer fwSR;

    // テキスト用Text
    Text srTX;

    // SoundManager用の変数：BGM再生/停止/判定、SE再生に使う
    SoundManager soundM;

    void Start()
    {
        for (int i = 0; i < 2; i++)
        {
            bgTR[i] = GameObject.Find("backg_" + i).transform;
        }

        fwSR = GameObject.Find("Fade_White").GetComponent<SpriteRenderer>();

        srTX = GameObject.Find("Talk_Lines").GetComponent<Text>();

        // SoundManagerを取得して、BGM開始
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        soundM.bgmPlay(8, 0.25f * Title_ButtonCtrl.bgmvol);

        pbn = -1;
        pbc = 46;

        srn = 0;
        srt = 0;
        endf = false;

        // Starting at -1 means the first Update lands on 0 and spawns a flame at once, and then
        // every 5 frames.
        flbc = -1;

        for (int i = 0; i < 2; i++)
        {
            scry[i] = -120f;
        }

        // フェードインアニメーションを始動
        FadeChange.isFadeIn = true;
    }

    // Update is called once per frame
    void Update()
    {
        flbc++;
        if (flbc >= 5)
        {
            flbc -= 5;
        }
        if (flbc == 0)
        {
            Instantiate(Resources.Load("Prefabs/Staff_Flame") as GameObject);
        }

        for (int i = 0; i < 2; i++)
        {
            // Layer 0 moves 1 unit per frame and layer 1 moves 0.5. Layer 0 wraps at -480 back to
            // -120 (adding 360), and layer 1 wraps at -840 back to -120 (adding 720).
            scry[i] -= 1f / (i + 1f);
            if (scry[i] <= -360f * (i + 1) - 120f)
            {
                scry[i] += 360f * (i + 1);
            }

            bgTR[i].position = new Vector3(-2f, scry[i] * 0.01f, 0);
        }

        // The alpha drops by 0.025 per frame, so a fully opaque overlay clears in 40 frames.
        fwSR.color = new Color(1f, 1f, 1f, fwSR.color.a - 0.025f);

        // 演出終了判定
        if (endf)
        {
            // 分岐まで進める
            if (pbn == -1)
            {
                // The countdown starts on the frame after this, and the first decrement from 46
                // gives 45.
                pbn = 0;
            }
            // フェードアウト開始
            else
            {
                pbc -= 1;

                if (pbc == 45)
                {
                    FadeChange.isFadeOut = true;
                }
                // 遷移前の最終処理
                else if (pbc <= 0)
                {
                    // SoundManager を残し
                    DontDestroyOnLoad(GameObject.Find("SoundManager"));

                    SceneManager.LoadScene("endphoto");
                }
            }
        }
        else
        {
            // (srt + 2) / 2 * 2 steps to the next even number: 5 becomes 6, and 6 becomes 8. Every
            // threshold below is a multiple of 50 and therefore even, so fast-forwarding never
            // skips one.
            if (Input.anyKey)
            {
                // キー入力中は２の倍数に揃えて早送り
                srt = (srt + 2) / 2 * 2;
            }
            else
            {
                srt += 1;
            }

            // Entry i appears at srt = (6i + 2) × 50 and clears at (6i + 7) × 50, so it shows for
            // 250 frames with a 50-frame gap before the next. With 11 entries the text stage ends
            // at 3400, and endf is set at 3430.
            if (srt < (b_staff.Length * 6 + 2) * 50)
            {
                // 表示
                if (srt == (srn * 6 + 2) * 50)
                    srTX.text = b_staff[srn];
                // 非表示
                else if (srt == (srn * 6 + 7) * 50)
                {
                    srTX.text = "";
                    // srn advances only when an entry clears, so the next show threshold depends
                    // on the previous clear.
                    srn += 1;
                }
            }
            else if (srt >= (b_staff.Length * 6 + 2) * 50 + 30)
            {
                // 30：フェードアウトまでの猶予
                endf = true;
            }
        }
    }

    // スタッフロールその他
    string[] b_staff = new string[]{
        "スタッフ",
        "企画\ncalnotor",
        "プログラム\ncalnotor",
        "美術\ncalnotor",
        "キャラクター\ncalnotor",
        "ステージ\ncalnotor",
        "デモシナリオ\ncalnotor",
        "効果音\n（Ｃ）\u3000効果音ラボ\u3000さん",
        "音楽\n（Ｃ）\u3000ＴＡＭ\u3000ＭＵＳＩＣ ＦＡＣＴＯＲＹ\u3000さん",
        "その他感謝\nＭａｐ\u3000Ａｒｒａｎｇｅｒ\u3000さん\nＳａｍｐｌｅＰｌａｙｅｒ４２\u3000さん",
        "製作・著作\nVALNEDEX",
    };

    // 背景の移動距離、スクロール後の座標
    float[] scry = new float[2];

    KeyCodeSetter configKCS = new KeyCodeSetter();

    // 背景用Transform
    Transform[] bgTR = new Transform[2];
}
