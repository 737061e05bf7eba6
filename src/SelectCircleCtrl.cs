/*
 * Provides a pseudo cursor moved by arrow keys or the X_1P/Y_1P axes. Its state sits in static
 * fields, so it keeps its position and visibility across scene loads and other scripts can read it
 * through the static query methods. On non-mobile platforms, Update animates and moves the cursor
 * while it is shown. It hides the cursor when the real mouse moves inside the play box with no key
 * input, and shows it when keys are used while the mouse is idle or outside that box. tp_o holds
 * the mouse world position from the previous frame for this motion test.
 */
using UnityEngine;

// 擬似マウス

public class SelectCircleCtrl : MonoBehaviour
{
    // 擬似マウスの素材
    public Sprite[] Chr;

    // 前フレームでの確認用。マウスポジションを取得
    Vector2 tp_o;

    // Transform, SpriteRenderer
    Transform ciTR;
    SpriteRenderer ciSR;

    // Start is called before the first frame update
    void Start()
    {
        // The Transform and SpriteRenderer are cached for use in every Update.
        ciTR = transform;
        ciSR = GetComponent<SpriteRenderer>();

        // 点滅をリセット
        circlicka = 0;
        // Starting at -1 lets the first increment in Update give 0, so the flash cycle begins at
        // its first phase.
        cirflasha = -1;

        // The static cirx, ciry and cirf values carry over from the previous scene, so the cursor
        // reappears where it was left.
        ciTR.position = new Vector3(cirx, ciry, 0);
        ciSR.sprite = Chr[0];

        // The renderer is only enabled when the shared visibility flag is set.
        ciSR.enabled = cirf;

        // 前フレームでの確認用。マウスポジションを取得
        tp_o = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    // Update is called once per frame
    void Update()
    {
        // モバイル端末では「バーチャルパッドがタッチしっぱなしで」「指を引くと固定化し、そこから浮いたのをtouchで終息」しながらも「仮想のマウスはそれ以前に動かない」のでタッチが効かない
        // なので、存在自体を消す
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            // 擬似マウス表示中なら…
            if (cirf)
            {
                // 左クリックでの点滅カウンタ
                if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Mouse0))
                {
                    // The counter climbs by 1 each frame the button is held, up to 5, and falls by
                    // 1 each frame it is not, down to 0. So Chr[1] shows during frames 1 to 4 of a
                    // press or release, and Chr[2] shows once the button has been held for five
                    // frames. Chr needs three sprites.
                    circlicka = Mathf.Min(circlicka + 1, 5);
                }
                else
                {
                    circlicka = Mathf.Max(circlicka - 1, 0);
                }

                // 左クリックの点滅カウンタより判定
                switch (circlicka)
                {
                    // 0（左クリックしてない）はデフォ画像
                    case 0:
                        ciSR.sprite = Chr[0];
                        break;
                    // 5（左クリックし続けて満たした）
                    case 5:
                        ciSR.sprite = Chr[2];
                        break;
                    // それ以外
                    default:
                        ciSR.sprite = Chr[1];
                        break;
                }

                // 点滅
                cirflasha = (cirflasha + 1) % 16;

                // Over one 16-frame cycle the tint runs bright, mid, dark, mid, with the alpha
                // fixed at 0.75.
                switch (cirflasha / 4)
                {
                    // 0～3で alpha=0.75
                    case 0:
                        ciSR.color = new Color(1f, 1f, 1f, 0.75f);
                        break;
                    // 8～11で color=0.5 を乗算
                    case 2:
                        ciSR.color = new Color(0.5f, 0.5f, 0.5f, 0.75f);
                        break;
                    // それ以外 color=0.75 を乗算
                    default:
                        ciSR.color = new Color(0.75f, 0.75f, 0.75f, 0.75f);
                        break;
                }

                // 方向キーで移動（ｙ座標には制限値を設ける）
                if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxisRaw("Y_1P") < 0)
                {
                    // The cursor moves 0.03 world units per frame and is clamped to x in [-2, 2]
                    // and y in [-1.2, 1.2], which is the same box the mouse tests below use.
                    // Holding opposite directions cancels out unless one of the moves is clamped.
                    ciry = Mathf.Max(ciry - 0.03f, -1.2f);
                }

                if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxisRaw("Y_1P") > 0)
                {
                    ciry = Mathf.Min(ciry + 0.03f, 1.2f);
                }

                if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxisRaw("X_1P") < 0)
                {
                    cirx = Mathf.Max(cirx - 0.03f, -2f);
                }

                if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxisRaw("X_1P") > 0)
                {
                    cirx = Mathf.Min(cirx + 0.03f, 2f);
                }

                // The position is written once, after all four axis updates.
                ciTR.position = new Vector3(cirx, ciry, 0);
            }

            // マウス操作があるとかき消す
            if (cirf)
            {
                // Hides the cursor only when three things hold. No listed key, axis or mouse
                // button is held. The mouse is inside [-2, 2) × [-1.2, 1.2). The mouse has moved
                // more than 0.02 world units on either axis since the previous frame.
                if (!Input.GetKey(KeyCode.UpArrow)
                 && !Input.GetKey(KeyCode.DownArrow)
                 && !Input.GetKey(KeyCode.LeftArrow)
                 && !Input.GetKey(KeyCode.RightArrow)
                 && !Input.GetKey(KeyCode.Return)
                 && !Input.GetKey(KeyCode.LeftShift)
                 && !Input.GetKey(KeyCode.RightShift)
                 && !Input.GetKey(KeyCode.RightControl)
                 && !Input.GetKey(KeyCode.LeftControl)
                 && Input.GetAxisRaw("Y_1P") == 0
                 && Input.GetAxisRaw("X_1P") == 0
                 && !Input.GetKey(KeyCode.Mouse0)
                 && !Input.GetKey(KeyCode.Mouse1)
                 && !Input.GetKey(KeyCode.Mouse2)
                 && -2f <= Camera.main.ScreenToWorldPoint(Input.mousePosition).x && Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 2f
                 && -1.2f <= Camera.main.ScreenToWorldPoint(Input.mousePosition).y && Camera.main.ScreenToWorldPoint(Input.mousePosition).y < 1.2f
                 && (Mathf.Abs(Camera.main.ScreenToWorldPoint(Input.mousePosition).y - tp_o.y) > 0.02f
                  || Mathf.Abs(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - tp_o.x) > 0.02f
                  || Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2)))
                {
                    // Resetting the counters means the next appearance starts unpressed and at the
                    // first flash phase.
                    cirf = false;

                    // 点滅をリセット
                    circlicka = 0;
                    cirflasha = -1;

                    ciSR.enabled = cirf;
                }
            }
            // マウス操作がなくキー操作があると出る
            else
            {
                // Entered when the mouse is outside the box or has not moved. Any listed key, axis
                // or mouse button then shows the cursor, including a click with a stationary
                // mouse.
                if (!(-2f <= Camera.main.ScreenToWorldPoint(Input.mousePosition).x && Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 2f
                 && -1.2f <= Camera.main.ScreenToWorldPoint(Input.mousePosition).y && Camera.main.ScreenToWorldPoint(Input.mousePosition).y < 1.2f
                 && (Mathf.Abs(Camera.main.ScreenToWorldPoint(Input.mousePosition).y - tp_o.y) > 0.02f
                  || Mathf.Abs(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - tp_o.x) > 0.02f
                  || Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))))
                {
                    if (Input.GetKey(KeyCode.UpArrow)
                     || Input.GetKey(KeyCode.DownArrow)
                     || Input.GetKey(KeyCode.LeftArrow)
                     || Input.GetKey(KeyCode.RightArrow)
                     || Input.GetKey(KeyCode.Return)
                     || Input.GetKey(KeyCode.LeftShift)
                     || Input.GetKey(KeyCode.RightShift)
                     || Input.GetKey(KeyCode.RightControl)
                     || Input.GetKey(KeyCode.LeftControl)
                     || Input.GetAxisRaw("Y_1P") != 0
                     || Input.GetAxisRaw("X_1P") != 0
                     || Input.GetKey(KeyCode.Mouse0)
                     || Input.GetKey(KeyCode.Mouse1)
                     || Input.GetKey(KeyCode.Mouse2))
                    {
                        // The cursor reappears at the stored cirx and ciry, not at the mouse
                        // position.
                        cirf = true;

                        ciSR.enabled = cirf;
                    }
                }
            }
        }

        // 前フレームでの確認用。マウスポジションを取得
        tp_o = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    // 疑似マウスの位置
    public static bool cirf = false;
    /// <summary>
    /// Hold/release counter, ranging from 0 to 5.
    /// </summary>
    public static int circlicka = 0;
    /// <summary>
    /// Flash phase counter, ranging from 0 to 15, with -1 meaning reset.
    /// </summary>
    public static int cirflasha = -1;
    public static float cirx = 0f;
    public static float ciry = 0f;

    /// <summary>
    /// Callers such as Over_ButtonCtrl assign this to a Vector2, which drops z.
    /// </summary>
    public static Vector3 SelectCirclePosition() { return new Vector3(cirx, ciry, 0); }

    // いわゆるボタンを押してるかどうか
    // 0: Decide
    // 1: Up
    // 2: Down
    public static bool GetSelectCircle(int n)
    {
        // All three query methods return false while the cursor is hidden, so callers then react
        // only to their own real mouse checks.
        if (cirf)
        {
            switch (n)
            {
                // n = 0 means Return or the left mouse button, 1 means either Shift or the right
                // button, 2 means either Ctrl or the middle button. Any other n returns false.
                case 0:
                    return (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Mouse0));
                case 1:
                    return (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.Mouse1));
                case 2:
                    return (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.Mouse2));
                default:
                    return false;
            }
        }
        else
        {
            return false;
        }
    }

    // いわゆるボタンをDownしてるかどうか
    // 0: Decide
    // 1: Up
    // 2: Down
    public static bool GetSelectCircleDown(int n)
    {
        if (cirf)
        {
            switch (n)
            {
                case 0:
                    // Uses the same key mapping, but is true only on the frame a key is pressed.
                    return (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Mouse0));
                case 1:
                    return (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift) || Input.GetKeyDown(KeyCode.Mouse1));
                case 2:
                    return (Input.GetKeyDown(KeyCode.RightControl) || Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.Mouse2));
                default:
                    return false;
            }
        }
        else
        {
            return false;
        }
    }

    // いわゆるボタンをUpしてるかどうか
    // 0: Decide
    // 1: Up
    // 2: Down
    public static bool GetSelectCircleUp(int n)
    {
        if (cirf)
        {
            switch (n)
            {
                case 0:
                    // Uses the same key mapping, but is true only on the frame a key is released.
                    return (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Mouse0));
                case 1:
                    return (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift) || Input.GetKeyUp(KeyCode.Mouse1));
                case 2:
                    return (Input.GetKeyUp(KeyCode.RightControl) || Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.Mouse2));
                default:
                    return false;
            }
        }
        else
        {
            return false;
        }
    }
}
