/*
 * Steps a black sprite's alpha by one fortieth per frame while a static fade flag is set, and
 * clears that flag at the end, so a scene only has to raise a flag to fade.
 */
using UnityEngine;

// 画面のフェードイン／フェードアウト（シーンのFadeオブジェクトに付ける）

public class FadeChange : MonoBehaviour
{
    // フェード要求：各シーンが立て、終わったらここで下ろす
    public static bool isFadeIn = false;
    public static bool isFadeOut = false;

    // フェードにかけるフレーム数（ロゴはフェードアウト後 40 フレーム、他のシーンは 45 フレームで次へ進む）
    const int fadeFrames = 40;

    // フェードの進み具合：0 で透明、fadeFrames で真っ黒
    int fadec;

    SpriteRenderer fadeSR;

    void Start()
    {
        fadeSR = GetComponent<SpriteRenderer>();
        // シーンに置かれた濃さから始める
        fadec = Mathf.RoundToInt(fadeSR.color.a * fadeFrames);
    }

    void Update()
    {
        if (isFadeOut)
        {
            // A fade-out overrides a fade-in still running, so the screen ends black.
            isFadeIn = false;
            fadec++;
            if (fadec >= fadeFrames)
            {
                fadec = fadeFrames;
                isFadeOut = false;
            }
        }
        else if (isFadeIn)
        {
            fadec--;
            if (fadec <= 0)
            {
                fadec = 0;
                isFadeIn = false;
            }
        }
        // The colour is rewritten every frame, so any tint the scene gave the sprite becomes
        // black; for example, fadec 10 gives alpha 0.25.
        fadeSR.color = new Color(0.0f, 0.0f, 0.0f, (float)fadec / fadeFrames);
    }
}
