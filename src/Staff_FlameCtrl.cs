using UnityEngine;

public class Staff_FlameCtrl : MonoBehaviour
{
    // エフェクトの差し替え画像
    public Sprite[] Chr;

    // エフェクトの差し替え用アニメーションカウンタ
    int anit;

    // Start is called before the first frame update
    void Start()
    {
        // -1 so the first frame shows Chr[0].
        anit = -1;
    }

    // Update is called once per frame
    void Update()
    {
        anit++;
        if (anit >= 16)
        {
            Destroy(this.gameObject);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.06f, 0);

            // Two frames per sprite over 16 frames, so Chr needs 8 entries; the flame drifts down
            // 0.06 per frame until it is destroyed.
            GetComponent<SpriteRenderer>().sprite = Chr[anit / 2];
        }
    }
}
