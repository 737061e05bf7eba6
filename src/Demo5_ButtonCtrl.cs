/*
 * Shows a 301-frame scene with a scrolling background, flame prefabs spawned on a timer and a
 * white fade over the last 40 frames. It then loads the staff scene only if every equip flag is
 * set, and otherwise loads badend.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Demo5_ButtonCtrl : MonoBehaviour
{
    int pbc;
    
    int flbc;
    
    float scry;
    
    Transform bgTR;
    SpriteRenderer fwSR;
    SoundManager soundM;
    
    void Start()
    {
        bgTR = GameObject.Find("backg").transform;
        fwSR = GameObject.Find("Fade_White").GetComponent<SpriteRenderer>();
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        soundM.bgmStop();
        
        flbc = -1;
        scry = -120f;
        
        // 301 so that the first Update gives 300, and pbc reaches 0 on the 301st frame.
        pbc = 301;
        FadeChange.isFadeIn = true;
    }
    
    void Update()
    {
        pbc--;
        
        // flbc cycles 0 to 9 and starts at 0 on the first frame: sound 18 plays every 10 frames
        // and a flame spawns every 5.
        flbc++;
        if(flbc >= 10) flbc -= 10;
        if(flbc == 0) soundM.sePlay(18, 0.375f * Title_ButtonCtrl.sevol);
        if(flbc % 5 == 0) Instantiate(Resources.Load("Prefabs/Staff_Flame") as GameObject);
        
        scry -= 8f;
        // Jumping back 268 units loops the background, keeping its y between -1.2 and -3.84 world
        // units.
        if(scry <= -388f) scry += 268f;
        bgTR.position = new Vector3(-2f, scry * 0.01f, 0f);
        
        // Alpha climbs 0.025 per frame: pbc 40 gives 0.025 and pbc 1 gives 1.0, so the screen is
        // fully white just before the load.
        if(40 >= pbc && pbc > 0) fwSR.color = new Color(1f, 1f, 1f, (41 - pbc) * 0.025f);
        
        if(pbc <= 0)
        {
            DontDestroyOnLoad(GameObject.Find("SoundManager"));
            // Requires all 26 flags, columns 0 to 12 in both rows; any false flag sends the player
            // to badend.
            if(
                Game_WarpJudge.equip[0, 0] && Game_WarpJudge.equip[0, 1] && Game_WarpJudge.equip[0, 2] &&  Game_WarpJudge.equip[0, 3] &&
                Game_WarpJudge.equip[0, 4] && Game_WarpJudge.equip[0, 5] && Game_WarpJudge.equip[0, 6] &&  Game_WarpJudge.equip[0, 7] &&
                Game_WarpJudge.equip[0, 8] && Game_WarpJudge.equip[0, 9] && Game_WarpJudge.equip[0,10] &&  Game_WarpJudge.equip[0,11] &&
                Game_WarpJudge.equip[0,12] && Game_WarpJudge.equip[1, 0] && Game_WarpJudge.equip[1, 1] &&  Game_WarpJudge.equip[1, 2] &&
                Game_WarpJudge.equip[1, 3] && Game_WarpJudge.equip[1, 4] && Game_WarpJudge.equip[1, 5] &&  Game_WarpJudge.equip[1, 6] &&
                Game_WarpJudge.equip[1, 7] && Game_WarpJudge.equip[1, 8] && Game_WarpJudge.equip[1, 9] &&  Game_WarpJudge.equip[1,10] &&
                Game_WarpJudge.equip[1,11] && Game_WarpJudge.equip[1,12]
            )SceneManager.LoadScene("staff");
            else SceneManager.LoadScene("badend");
        } 
    }
}
