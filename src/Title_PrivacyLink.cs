/*
 * Opens the privacy policy page in the browser when a click or tap lands on this object's own 2D
 * collider, found by a point test at the world position under the pointer.
 */
using UnityEngine;

public class Title_PrivacyLink : MonoBehaviour
{
    Vector2 tp;
    Collider2D col;

    void Update()
    {
        /* 画面をクリック／タップしたとき */
        if (Input.GetMouseButtonDown(0))
        {
            /* クリック位置を取得 */
            tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            /* タップ位置のオブジェクトを取得 */
            col = Physics2D.OverlapPoint(tp);
            if (col != null)
            {
                if (col.gameObject == gameObject)
                {
                    /* ブラウザを起動し、プライバシーポリシーのページを表示する */
                    Application.OpenURL("https://apps.example/unity/privacy");
                }
            }
        }
    }
}
