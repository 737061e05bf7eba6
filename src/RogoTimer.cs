/*
 * Shows a logo, then moves on to the title. At start, if any of save slots 0 to 3 has a "_Per"
 * key, the logo is swapped for a random sprite and the BGM starts. A frame counter then starts the
 * fade-in on frame 1, the fade-out on frame 200 and loads "title" on frame 240.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// 企画ロゴシーンのタイマーと遷移

public class RogoTimer : MonoBehaviour
{
    // シーン開始からのフレームカウンタ
    int rogocnt;

    // 差し替え画像
    public Sprite[] Chr;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("File_0_Per")
         || PlayerPrefs.HasKey("File_1_Per")
         || PlayerPrefs.HasKey("File_2_Per")
         || PlayerPrefs.HasKey("File_3_Per"))
        {
            // Random.Range(0, 12) gives 0 to 11, so Chr needs at least 12 sprites.
            GameObject.Find("rogo").GetComponent<SpriteRenderer>().sprite = Chr[Random.Range(0, 12)];
        }

        // SoundManagerを呼び、BGM開始
        GameObject.Find("SoundManager").GetComponent<SoundManager>().bgmPlay(0, 0.25f * PlayerPrefs.GetInt("BGMVolume", 2));

        rogocnt = 0;
    }

    // Update is called once per frame
    void Update()
    {
        rogocnt++;
        if (rogocnt == 1)
        {
            // 企画ロゴ画像フェードイン開始
            FadeChange.isFadeIn = true;
        }
        else if (rogocnt == 200)
        {
            // フェードアウト開始
            FadeChange.isFadeOut = true;
        }
        else if (rogocnt == 240)
        {
            SceneManager.LoadScene("title");
        }
    }
}
