/*
 * Runs the bad ending screen. It plays a track, scrolls two background layers at different speeds,
 * spawns the Staff_Flame prefab every fifth frame and lowers the alpha of a white overlay. After
 * the fade-in, any key plays a sound and starts a 46-frame countdown. The countdown requests the
 * fade-out on its first frame and loads the title scene at zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BadEnd_ButtonCtrl : MonoBehaviour
{
    private int pbn;
    private int pbc;
    private float[] scry = new float[2];
	KeyCodeSetter configKCS = new KeyCodeSetter();

    Transform[] bgTR = new Transform[2];
    int flbc;
    SpriteRenderer fwSR;
    SoundManager soundM;

    void Start()
    {
        for (int i=0;i<2;i++) {
            bgTR[i] = GameObject.Find("backg_" + i.ToString()).transform;
        }
        fwSR = GameObject.Find("Fade_White").GetComponent<SpriteRenderer>();
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		soundM.bgmPlay(9, 0.25f * Title_ButtonCtrl.bgmvol);
        flbc = -1;
        for (int i=0;i<2;i++) {
            scry[i] = -120.0f;
        }
        pbn = -1;
        FadeChange.isFadeIn = true;
        pbc = 46;
    }

    void Update()
    {
        flbc++;
        if (flbc >= 5) {
            flbc -= 5;
        }
        if (flbc == 0) {
            Instantiate(Resources.Load("Prefabs/Staff_Flame") as GameObject);
        }
        for (int i=0;i<2;i++) {
            // Layer 0 moves 1 per frame and wraps from -480 back to -120. Layer 1 moves 0.5 per
            // frame and wraps from -840 back to -120, so the two loop over 360 and 720 units.
            scry[i] = scry[i] - 1.0f / (i + 1);
            if (scry[i] <= -360.0f * (i + 1) - 120) {
                scry[i] = scry[i] + 360.0f * (i + 1);
            }
            bgTR[i].position = new Vector3(-2.0f, scry[i] * 0.01f, 0);
        }
        fwSR.color = new Color(1.0f, 1.0f, 1.0f, fwSR.color.a - 0.025f);

        if (pbn == -1) {

            if (!FadeChange.isFadeIn) {
                if (Input.anyKeyDown) {
                    soundM.sePlay(3, 0.5f * 0.75f * Title_ButtonCtrl.sevol);
                	pbn = 0;
                    return;
                }
            }

        } else {

            pbc--;
            if (pbc == 45) {
                FadeChange.isFadeOut = true;
                return;
            }
            if (pbc <= 0) {
                DontDestroyOnLoad(GameObject.Find("SoundManager"));
                SceneManager.LoadScene("title");
                return;
            }

        }
   }


}
