/*
 * A title-select flyer drifts sideways by enh's sign, bobbing and flapping between two sprites,
 * and leaves past x = ±2.12. A click or select-circle press that hits it, with nothing on the
 * front mask there, plays a sound, spawns eight clash pieces and destroys it.
 */
using UnityEngine;

public class TitleSel_EnemyCtrl : MonoBehaviour
{
    /* 移動方向 */
    public int enh;
    /* 移動スピード */
    public float ensp;
    private float envx, envy;
    private int enyh;
    private int anit;
    Vector2 tp;
    Collider2D col;
    public Sprite[] Chr;
    /* 当たり判定に使用するレイヤーマスクを登録する配列 */
    public LayerMask[] ckLM;

    private SoundManager soundM;

    void Start()
    {
        /* サウンドマネージャを取得 */
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        GetComponent<SpriteRenderer>().sprite = Chr[0];
        GetComponent<SpriteRenderer>().flipX = enh == -1;

        envx = enh * ensp;
        // envy starts at one of the fifteen steps from -0.875 to 0.875, since the int Range
        // excludes 8; enyh is -1 or 1.
        envy = Random.Range(-7, 8) * 0.125f;
        enyh = Random.Range(0, 2) * 2 - 1;
        anit = 0;
    }

    void Update()
    {
        anit++;
        if (anit >= 6) anit -= 6;
        // anit cycles 0 to 5, so anit / 3 shows Chr[0] for three frames, then Chr[1] for three.
        GetComponent<SpriteRenderer>().sprite = Chr[anit / 3];

        /* ふわふわ飛んでいく */
        envy += 0.125f * enyh;
        if (envy >= 1) enyh = -1;
        else if (envy <= -1) enyh = 1;
        transform.position = new Vector3(transform.position.x + envx * 0.01f, transform.position.y + envy * 0.01f, 0);

        /* 一定位置まで来たら消える */
        if (transform.position.x * enh > 2.12f)
        {
            Destroy(this.gameObject);
            return;
        }

        if (Input.GetMouseButtonDown(0) || SelectCircleCtrl.GetSelectCircleDown(0))
        {
            if (Input.GetMouseButtonDown(0)) tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            else tp = SelectCircleCtrl.SelectCirclePosition();
            /* 手前のレイヤーに何かあれば何もしない */
            col = Physics2D.OverlapPoint(tp, ckLM[0]);
            if (col == null)
            {
                /* レイヤーマスクに一致すればプレイヤーの攻撃を受ける */
                col = Physics2D.OverlapPoint(tp, ckLM[1]);
                if (col != null)
                {
                    // Every flyer runs this test on the same click, but only the one collider that
                    // OverlapPoint returns bursts.
                    if (gameObject == col.gameObject)
                    {
                        soundM.sePlay(33, 0.09375f * Title_ButtonCtrl.sevol);
                        for (int i = 0; i < 8; i++)
                        {
                            GameObject mc = Instantiate(Resources.Load("Prefabs/TitleSel_Clash")) as GameObject;
                            mc.GetComponent<TitleSel_ClashCtrl>().clh = i;
                            mc.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                        }
                        Destroy(this.gameObject);
                    }
                }
            }
        }
    }
}
