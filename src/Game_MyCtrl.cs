/*
 * Runs one player-controlled character each frame. Update reads buffered buttons from
 * Game_GetButton.btn and builds a control velocity (mycvx, mycvy) from the character's mode flags.
 * It adds any lift motion, then hands position, velocities and the nine hit points in bghx/bghy to
 * Game_SpHitBG.SpHitBG and reads the resolved position, velocity and lift back from its ret_
 * fields. Last, it picks a frame code anic and turns it into a sprite and flip bits. ResetStatus
 * must run before the game path of Update: it caches the components on first use and calls
 * SetChara, which loads sprites and sets the physics constants and collider. Other scripts read
 * and write the state through the Get/Set pairs.
 */
using UnityEngine;

public class Game_MyCtrl : MonoBehaviour
{
    /// <summary>
    /// pfjh times pffd is the upward speed of a normal jump. With the 28 and 3/16 set in SetChara,
    /// that is 5.25.
    /// </summary>
    private float pfjh;
    /// <summary>
    /// Per-frame gravity step, subtracted from mycvy. The fall-speed caps and several jump speeds
    /// are multiples of it.
    /// </summary>
    private float pffd;
    /// <summary>
    /// Top horizontal speed when myj is not 1 (2.5). The mysr0 mode uses three quarters of it as
    /// its cap.
    /// </summary>
    private float pfrs;
    /// <summary>
    /// Top horizontal speed while myj is 1 (1.75). It is also the fixed sideways speed of a wall
    /// kick and of mykg3.
    /// </summary>
    private float pfrsa;
    /// <summary>
    /// Horizontal acceleration step: full when myj is not 1, three quarters under mysr0, one tenth
    /// while myj is 1.
    /// </summary>
    private float pfrd;
    /// <summary>
    /// While true, control velocity is zeroed every frame and sideways input is ignored. A jump
    /// press then gives a stronger 31.5*pffd leap and clears the flag.
    /// </summary>
    private bool mykg0;
    /// <summary>
    /// Countdown: a jump press sets it to 13 and it falls one per frame. On reaching 1 it launches
    /// the character upward, and it stays 1 until a lift landing resets it to 0. Jumping needs it
    /// at 0 or below.
    /// </summary>
    private int mykg1;
    /// <summary>
    /// Recomputed every frame in Update. While true, the fall is held at a constant -0.375.
    /// </summary>
    private bool mykg2;
    /// <summary>
    /// While true, horizontal speed is locked to myh*pfrsa and the early-release jump cut is
    /// skipped. Landing on a lift clears it.
    /// </summary>
    private bool mykg3;
    /// <summary>
    /// Mode with half gravity, a fall cap of -12*pffd and its own jump stacking. ResetStatus can
    /// start it true, and chara 1 can toggle it with buttons 1 and 2.
    /// </summary>
    private bool mysr0;
    /// <summary>
    /// Countdown that calls SHB.SmashBlock exactly once, on the frame it reaches 11, and drives
    /// frames 14 to 16 while positive.
    /// </summary>
    private int mysr2h;
    private int mysr2v;
    /// <summary>
    /// Countdown. While it is positive the damage frame 13 is shown and the mymutd flicker is
    /// paused.
    /// </summary>
    private int mydam;
    /// <summary>
    /// Countdown that flickers the sprite colour. It starts only after mydam reaches 0.
    /// </summary>
    private int mymutd;
    private int mymuts;
    /// <summary>
    /// Any nonzero value sends Update into the death path every frame.
    /// </summary>
    private int mydie;
    /// <summary>
    /// 0 while on a lift, 1 while airborne under gravity. At 2, gravity is skipped unless mysr0 is
    /// set, and the frames 7 to 10 are used.
    /// </summary>
    private int myj;
    /// <summary>
    /// Grace counter: held at 6 while myj is 0 and counted down after leaving, so a jump still
    /// works for 6 frames after walking off.
    /// </summary>
    private int myj_hojoc;
    /// <summary>
    /// Counted down by one per frame in Update. ResetStatus starts it at 16.
    /// </summary>
    private int mycapc;
    /// <summary>
    /// When true, the early-release cut on an upward jump is skipped. ResetStatus sets it for a
    /// rising start, and any jump clears it.
    /// </summary>
    private bool myupflf;
    /// <summary>
    /// Only read as a condition for starting the mykg1 countdown with a jump press.
    /// </summary>
    private bool mybarjs;
    /// <summary>
    /// Its sign picks the side for a wall kick. It is reset to 0 just before each collision call.
    /// </summary>
    private int mywallkw;
    /// <summary>
    /// Facing: -1 mirrors the sprite. It also sets the direction of the mykg3 speed and of the
    /// mysr2v smash offset.
    /// </summary>
    private int myh;
    private float myx;
    private float myy;
    /// <summary>
    /// Total displacement for this frame. Update resets it to 0 and rebuilds it from lift motion
    /// plus mycvx/mycvy.
    /// </summary>
    private float myvx;
    private float myvy;
    /// <summary>
    /// Control velocity. It persists between frames and is rewritten from SHB's result after each
    /// collision call.
    /// </summary>
    private float mycvx;
    private float mycvy;
    /// <summary>
    /// Object stood on. If it is non-null at the landing check, the character counts as landed and
    /// gets that object's Game_EnemyCtrl vector added.
    /// </summary>
    private GameObject mylift;
    /// <summary>
    /// Frame code: anic%100 picks the sprite, the 100 bit flips X and the 200 bit flips Y. For
    /// example, 314 gives sprite 14 flipped on both axes.
    /// </summary>
    private int anic;
    private float px;
    private float py;
    private float w;
    private float h;
    private Game_SpHitBG SHB;
    private SpriteRenderer mySR;
    private BoxCollider2D myBC;
    private Game_EnemyBorn enpEB;
    private Game_WarpJudge bgWJ;
    private SoundManager soundM;

    void Update()
    {
        // Outside play, show the first frame facing myh at full opacity. This needs mySR, so
        // ResetStatus must have run.
        if(Game_WarpJudge.gamef == 0)
        {
            mySR.sprite = Chr[0];
            mySR.flipX = myh == -1;
            mySR.flipY = false;
            mySR.color = new Color(1f,1f,1f,1f);
        }
        else if(Game_WarpJudge.gamef == 1)
        {
            // Copied from the collider each frame, so the collision call and spawn positions use
            // what SetChara wrote into myBC.
            px = myBC.offset.x;
            py = myBC.offset.y;
            w = myBC.size.x;
            h = myBC.size.y;
            myvx = 0f;
            myvy = 0f;
            // While paused nothing below runs, so every timer and velocity freezes.
            if(!Game_WarpJudge.pausef)
            {
                // Death path: plays no input, collision or animation and returns early.
                if(mydie != 0)//死亡
                {
                    // missf makes the sound, spawns and missc happen only on the first death
                    // frame.
                    if(!Game_WarpJudge.missf)
                    {
                        soundM.bgmStop();
                        soundM.sePlay(13, 0.375f * Title_ButtonCtrl.sevol);
                        mycvx = 0f;
                        mycvy = 0f;
                        mySR.color = new Color(1f,1f,1f,0f);
                        // Spawns 24 objects of kind 15 at the collider centre, two per pass. The
                        // first float steps 0, 2, 4 up to 46 and the second alternates 3 and 1.5.
                        for(int i = 0;i < 12;i++)
                        {
                            enpEB.EnemyBorn(-1,15,myx+px,myy+py,null,new float[]{i*4,3,1,Game_WarpJudge.mychara});
                            enpEB.EnemyBorn(-1,15,myx+px,myy+py,null,new float[]{i*4+2,1.5f,1,Game_WarpJudge.mychara});
                        }
                        Game_WarpJudge.missf = true;
                        Game_WarpJudge.missc = 180;
                    }
                    // Control velocity was zeroed on the first death frame and myvx/myvy were
                    // reset above, so the character stays put unless other code sets mycvx/mycvy.
                    myvx += mycvx;
                    myvy += mycvy;
                    myx += myvx;
                    myy += myvy;
                    // World to scene: subtract scroll and (200, 120), double, round, then scale by
                    // 0.005. So one world unit is 0.01 units, snapped to half-unit steps; myx of
                    // 250 with no scroll gives 0.5.
                    this.transform.position = new Vector3(Mathf.Round((myx-Game_FieldScrl.scrx-200f)*2f)*0.005f,Mathf.Round((myy-Game_FieldScrl.scry-120f)*2f)*0.005f,0f);
                    return;                        
                }
                if(myj == 0)
                {
                    myj_hojoc = 6;
                }
                else if(myj_hojoc > 0)
                {
                    myj_hojoc--;
                }
                // Decrement before the new presses are recorded, so a fresh press keeps its full
                // 6-frame window. Only slots 0 to 2 are used here.
                for(int i = 0;i < 3;i++)
                {
                    if(btn_hojoc[i] > 0)
                    {
                        btn_hojoc[i]--;
                    }
                }
                if(Game_GetButton.btn[0,1,4])
                {
                    btn_hojoc[0] = 6;
                }
                if(Game_GetButton.btn[0,1,1])
                {
                    btn_hojoc[1] = 6;
                }
                if(Game_GetButton.btn[0,1,0])
                {
                    btn_hojoc[2] = 6;
                }
                // Branch order matters: mysr0 jump, then the mykg1 start, then the wall kick, then
                // the normal or mykg0 jump.
                if(mykg1 <= 0 && btn_hojoc[0] > 0)
                {
                    if(mysr0)
                    {
                        soundM.sePlay(10, 0.375f * Title_ButtonCtrl.sevol);//ジャンプSE
                        myj = 1;
                        myj_hojoc = 0;
                        myupflf = false;
                        // Repeated presses stack upward speed by 2.25, capped at 3.375.
                        mycvy += 12f*pffd;
                        if(mycvy > 18f*pffd)
                        {
                            mycvy = 18f*pffd;
                        }
                        // Dropping the lift stops the landing block from zeroing the jump on this
                        // frame.
                        mylift = null;
                        btn_hojoc[0] = 0;
                    }
                    else if(Game_WarpJudge.mychara == 0 && Game_WarpJudge.equip[Game_WarpJudge.mychara,1] && mybarjs)
                    {
                        soundM.sePlay(16, 0.375f * Title_ButtonCtrl.sevol);//バーSE
                        mykg1 = 13;
                        mycvx = 0f;
                        btn_hojoc[0] = 0;
                    }
                    else
                    {
                        // Needs myj 1 and the held direction to match the sign of mywallkw: left
                        // input (which sets myh to -1) for a negative value, right input for a
                        // positive one.
                        if(Game_WarpJudge.mychara == 0 && Game_WarpJudge.equip[Game_WarpJudge.mychara,3] && myj == 1 && ((mywallkw < 0 && Game_GetButton.btn[0,0,2]) || (mywallkw > 0 && Game_GetButton.btn[0,0,3])))
                        {
                            soundM.sePlay(19, 0.375f * Title_ButtonCtrl.sevol);//ウォールキックSE
                            if(mywallkw < 0)
                            {
                                // Spawn point is the rounded-up midpoint of hit points 4 and 5
                                // (the x -8 side); points 6 and 7 give the x 7 side.
                                enpEB.EnemyBorn(-1,15,myx+Mathf.Ceil((bghx[4]+bghx[5])/2f),myy+Mathf.Ceil((bghy[4]+bghy[5])/2f),null,new float[]{0,0,0,Game_WarpJudge.mychara});
                            }
                            else
                            {
                                enpEB.EnemyBorn(-1,15,myx+Mathf.Ceil((bghx[6]+bghx[7])/2f),myy+Mathf.Ceil((bghy[6]+bghy[7])/2f),null,new float[]{0,0,0,Game_WarpJudge.mychara});
                            }
                            mykg3 = true;
                            myj = 1;
                            myj_hojoc = 0;
                            myupflf = false;
                            // Kick away from the wall: with mywallkw -1, myh becomes 1, mycvx
                            // becomes 1.75 and mycvy becomes 5.25.
                            myh = -mywallkw;
                            mycvx = -mywallkw*pfrsa;
                            mycvy = pfjh*pffd;
                            mylift = null;
                            btn_hojoc[0] = 0;
                        }
                        else
                        {
                            // Allowed when not in state 1, inside the grace window, or under
                            // mykg0. Otherwise btn_hojoc[0] stays set, so a press just before
                            // landing still jumps within 6 frames.
                            if(myj != 1 || myj_hojoc > 0 || mykg0)
                            {
                                soundM.sePlay(8, 0.375f * Title_ButtonCtrl.sevol);//ジャンプSE
                                if(myj == 2)
                                {
                                    soundM.sePlay(11, 0.375f * Title_ButtonCtrl.sevol);//ダブルジャンプSE
                                }
                                myj = 1;//勝手に2になってたらちゃんと1にする
                                myj_hojoc = 0;
                                myupflf = false;
                                // Side push only if a direction is held: pfrs toward it. Upward
                                // speed 31.5*pffd is about 5.91.
                                if(mykg0)
                                {
                                    myj = 1;
                                    myj_hojoc = 0;
                                    if(Game_GetButton.btn[0,0,2])
                                    {
                                        mycvx = -pfrs;
                                    }
                                    else if(Game_GetButton.btn[0,0,3])
                                    {
                                        mycvx = pfrs;
                                    }
                                    mycvy = 31.5f*pffd;
                                    mykg0 = false;
                                }
                                else
                                {
                                    mycvy = pfjh*pffd;
                                }
                                mylift = null;
                                btn_hojoc[0] = 0;
                            }
                        }
                    }
                }
                // Releasing the button while rising takes off another pffd (half under mysr0) on
                // top of gravity, so a short press gives a lower jump.
                if(!Game_GetButton.btn[0,0,4] && mycvy > 0f && !myupflf && !mykg0 && mykg1 <= 0 && !mykg3)
                {
                    myj = 1;
                    if(mysr0)
                    {
                        mycvy -= pffd/2;
                    }
                    else
                    {
                        mycvy -= pffd;
                    }
                }
                // Needs a fall of at least 0.375, the button held, and no fresh press in the last
                // 3 frames (btn_hojoc[0] at 3 or less).
                if(Game_WarpJudge.mychara == 0 && Game_WarpJudge.equip[Game_WarpJudge.mychara,2] && myj == 1 && mycvy <= -0.375f && !mykg0 && mykg1 <= 0 && !mykg3 && Game_GetButton.btn[0,0,4] && btn_hojoc[0] <= 3)
                {
                    mykg2 = true;
                }
                else
                {
                    mykg2 = false;
                }
                // Horizontal control while free. mykg1 at 1, after launch, counts as free.
                if(!mykg0 && mykg1 <= 1 && !mykg3)
                {
                    if(Game_GetButton.btn[0,0,2])
                    {
                        myh = -1;
                        if(mysr0)
                        {
                            // Character 0 on the ground reaches the 2.5 cap in one frame. In the
                            // air, steps of 0.25 reach 1.75 after 7 frames.
                            mycvx = Mathf.Max(mycvx-pfrd/4f*3f,-pfrs/4f*3f);
                        }
                        else if(myj == 1)
                        {
                            mycvx = Mathf.Max(mycvx-pfrd/10f,-pfrsa);
                        }
                        else
                        {
                            mycvx = Mathf.Max(mycvx-pfrd,-pfrs);
                        }
                    }
                    else if(Game_GetButton.btn[0,0,3])
                    {
                        myh = 1;
                        if(mysr0)
                        {
                            mycvx = Mathf.Min(mycvx+pfrd/4f*3f,pfrs/4f*3f);
                        }
                        else if(myj == 1)
                        {
                            mycvx = Mathf.Min(mycvx+pfrd/10f,pfrsa);
                        }
                        else
                        {
                            mycvx = Mathf.Min(mycvx+pfrd,pfrs);
                        }
                    }
                    else if(mycvx > 0)
                    {
                        if(mysr0)
                        {
                            mycvx = Mathf.Max(mycvx-pfrd/4f*3f,0);
                        }
                        else if(myj == 1)
                        {
                            mycvx = Mathf.Max(mycvx-pfrd/10f,0);
                        }
                        else
                        {
                            mycvx = Mathf.Max(mycvx-pfrd,0);
                        }
                    }
                    else if(mycvx < 0)
                    {
                        if(mysr0)
                        {
                            mycvx = Mathf.Min(mycvx+pfrd/4f*3f,0);
                        }
                        else if(myj == 1)
                        {
                            mycvx = Mathf.Min(mycvx+pfrd/10f,0);
                        }
                        else
                        {
                            mycvx = Mathf.Min(mycvx+pfrd,0);
                        }
                    }
                }
                else if(mykg3)
                {
                    mycvx = myh*pfrsa;
                }
                else
                {
                    // Reached under mykg0 or while mykg1 is above 1.
                    mycvx = 0f;
                }
                if(Game_WarpJudge.mychara == 1 && Game_WarpJudge.equip[Game_WarpJudge.mychara,0] && mysr2h <= 0 && mysr2v <= 0)
                {
                    // Entering mysr0 from state 2 also moves the character once by myvy. With
                    // SetChara's points this is ceil(-6.5) - 9 = -15, shifting the hit box down.
                    if(btn_hojoc[1] > 0 && !mysr0 && myj == 2)
                    {
                        soundM.sePlay(20, 0.375f * Title_ButtonCtrl.sevol);//ゴースト化＆解除SE
                        mysr0 = true;
                        myj = 1;//空中ゴースト化
                        mycvx = 0f;
                        mycvy = 0f;
                        myvy = Mathf.Ceil((bghy[4]+bghy[5])/2f)-Mathf.Ceil((bghy[2]+bghy[3])/2f);
                        btn_hojoc[1] = 0;
                    }
                    // Leaves mysr0 only when the grid cell at the mid-left point (x -8, between y
                    // -16 and 3) holds 1 in fld and the cell one row up is not 1 in fldhit. Grid
                    // indices are clamped and stored row-major as row*fldw+col in 24-unit cells.
                    if(btn_hojoc[2] > 0 && mysr0 && Game_StageInit.fld[Mathf.Min(Mathf.Max(0,Mathf.FloorToInt((myy+Mathf.Ceil((bghy[4]+bghy[5])/2f))/24)),Game_StageInit.fldh-1)*Game_StageInit.fldw+Mathf.Min(Mathf.Max(0,Mathf.FloorToInt((myx+Mathf.Ceil((bghx[0]+bghx[1])/2f))/24)),Game_StageInit.fldw-1)] == 1 && Game_StageInit.fldhit[Mathf.Min(Mathf.Max(0,Mathf.FloorToInt((myy+Mathf.Ceil((bghy[4]+bghy[5])/2f))/24)+1),Game_StageInit.fldh-1)*Game_StageInit.fldw+Mathf.Min(Mathf.Max(0,Mathf.FloorToInt((myx+Mathf.Ceil((bghx[0]+bghx[1])/2f))/24)),Game_StageInit.fldw-1)] != 1)
                    {
                        soundM.sePlay(20, 0.375f * Title_ButtonCtrl.sevol);//ゴースト化＆解除SE
                        mysr0 = false;
                        myj = 2;
                        mycvx = 0f;
                        mycvy = 0f;
                        btn_hojoc[2] = 0;
                    }
                }
                // Terminal speeds: -2.25 under mysr0, -4.5 otherwise.
                if(mysr0)
                {
                    mycvy -= pffd/2f;
                    if(mycvy < -12f*pffd)
                    {
                        mycvy = -12f*pffd;
                    }
                }
                else if(myj != 2)
                {
                    if(mykg2)
                    {
                        mycvy = -0.375f;
                    }
                    else
                    {
                        mycvy -= pffd;
                        if(mycvy < -24f*pffd)
                        {
                            mycvy = -24f*pffd;
                        }
                    }
                }
                // From 13, twelve frames pass before the launch at 38.5*pffd, about 7.22. The
                // value then stays 1 until a lift landing.
                if(mykg1 > 1)
                {
                    mykg1--;
                    if(mykg1 <= 1)
                    {
                        soundM.sePlay(17, 0.375f * Title_ButtonCtrl.sevol);//バー横移動中止SE
                        soundM.sePlay(19, 0.375f * Title_ButtonCtrl.sevol);//壁タッチSE
                        enpEB.EnemyBorn(-1,15,myx+Mathf.Ceil((bghx[0]+bghx[1])/2f),myy+Mathf.Ceil((bghy[0]+bghy[1])/2f),null,new float[]{0,0,0,Game_WarpJudge.mychara});
                        myj = 1;
                        myj_hojoc = 0;
                        mycvy = 38.5f*pffd;
                        mylift = null;
                    }
                }
                if(mysr2h > 0)
                {
                    mysr2h--;
                    // Smash centred on the collider, 24 by 16. The mysr2v version is shifted 8
                    // units toward myh and is 16 by 40.
                    if(mysr2h == 11)
                    {
                        SHB.SmashBlock(myx+px,myy+py,24,16);
                    }
                }
                if(mysr2v > 0)
                {
                    mysr2v--;
                    if(mysr2v == 11)
                    {
                        SHB.SmashBlock(myx+px+myh*8,myy+py,16,40);
                    }
                }
                if(mycapc > 0)
                {
                    mycapc--;
                }
                if(mydam > 0)
                {
                    mydam--;
                }
                else if(mymutd > 0)
                {
                    mymutd--;
                    // Cycle of 8 frames: mymutd/2%4 of 0 is normal, 2 is half grey, 1 or 3 is
                    // 0.75. It ends at 0 with normal colour.
                    if(mymutd/2%4 == 0)
                    {
                        mySR.color = new Color(1f,1f,1f,1f);
                    }
                    else if(mymutd/2%4 == 2)
                    {
                        mySR.color = new Color(0.5f,0.5f,0.5f,1f);
                    }
                    else
                    {
                        mySR.color = new Color(0.75f,0.75f,0.75f,1f);
                    }
                }
                if(mymuts > 0)
                {
                    mymuts--;
                }
                // Landing: sound only when coming from state 1. Adding the lift vector makes the
                // character ride the lift.
                if(mylift != null)
                {
                    if(myj == 1)
                    {
                        soundM.sePlay(9, 0.375f * Title_ButtonCtrl.sevol);//着地SE
                    }
                    mycvy = 0f;
                    myj = 0;
                    if(mykg1 == 1)
                    {
                        mykg1 = 0;
                    }
                    mykg3 = false;
                    myupflf = false;
                    Vector2 liftvec = mylift.GetComponent<Game_EnemyCtrl>().GetVec();
                    myvx += liftvec.x;
                    myvy += liftvec.y;
                }
                // Cleared before the collision call, so the next frame's wall-kick test sees only
                // a value written after this point.
                mywallkw = 0;
                if(mykg0)
                {
                    mycvx = 0f;
                    mycvy = 0f;
                }
                myvx += mycvx;
                myvy += mycvy;
                // The ret_ fields must be read right after this call; mylift taken back here
                // decides next frame's landing.
                SHB.SpHitBG(-1,myx,myy,myvx,myvy,mycvx,mycvy,mylift,px,py,w,h,bghx,bghy);
                myx = SHB.ret_x;
                myy = SHB.ret_y;
                mycvx = SHB.ret_cvx;
                mycvy = SHB.ret_cvy;
                mylift = SHB.ret_lift;
                this.transform.position = new Vector3(Mathf.Round((myx-Game_FieldScrl.scrx-200f)*2f)*0.005f,Mathf.Round((myy-Game_FieldScrl.scry-120f)*2f)*0.005f,0f);
                // anit[0] is a random 180 to 299 countdown for alternate idle frames 1 and 8
                // (values 2, 1, 0). Its initial -1 forces a reset on the first frame.
                anit[0]--;
                if(anit[0] < 0)
                {
                    anit[0] = Random.Range(180,300);
                }
                anit[1]++;
                anit[1] %= 24;
                anit[2]++;
                anit[2] %= 16;
                // Animation priority: mykg0, mykg1, mykg2, mykg3, mysr2h, mysr2v, damage, then
                // movement.
                if(mykg0)
                {
                    if(anit[2]%8 == 0)
                    {
                        soundM.sePlay(15, 0.375f * Title_ButtonCtrl.sevol);//ウォールグラブSE
                    }
                    // A 16-frame cycle: frames 14, 15, then both flipped on both axes, with a
                    // sound every 8 frames.
                    switch(anit[2]/4)
                    {
                        case 0:
                            anic = 14;
                            break;
                        case 1:
                            anic = 15;
                            break;
                        case 2:
                            anic = 314;
                            break;
                        case 3:
                            anic = 315;
                            break;
                    }
                }
                else if(mykg1 > 0)
                {
                    // 16 for values 13 to 8, 17 for 7 to 2, then by rising speed: 32.5*pffd is
                    // about 6.09 and 26.5*pffd about 4.97.
                    if(mykg1 > 7)
                    {
                        anic = 16;
                    }
                    else if(mykg1 > 1)
                    {
                        anic = 17;
                    }
                    else if(mycvy >= 32.5f*pffd)
                    {
                        anic = 18;
                    }
                    else if(mycvy >= 26.5f*pffd)
                    {
                        anic = 19;
                    }
                    else if(mycvy >= 0f)
                    {
                        anic = 11;
                    }
                    else
                    {
                        anic = 12;
                    }
                }
                else if(mykg2)
                {
                    if(anit[2]%8 == 0)
                    {
                        soundM.sePlay(18, 0.375f * Title_ButtonCtrl.sevol);//アーマーSE
                    }
                    switch(anit[2]/4)
                    {
                        case 0:
                        case 2:
                            anic = 20;
                            break;
                        case 1:
                        case 3:
                            anic = 21;
                            break;
                    }
                }
                else if(mykg3)
                {
                    // (28-7)*0.1875 = 3.9375 marks the start of a kick.
                    if(mycvy >= (pfjh-7)*pffd)
                    {
                        anic = 22;
                    }
                    else if(mycvy >= 0f)
                    {
                        anic = 11;
                    }
                    else
                    {
                        anic = 12;
                    }
                }
                else if(mysr2h > 0)
                {
                    // Values 1 to 20 map to groups 0 to 4. Above 20 no case matches and anic keeps
                    // its last value.
                    switch((mysr2h-1)/4)
                    {
                        case 0:
                        case 4:
                            anic = 14;
                            break;
                        case 1:
                        case 3:
                            anic = 15;
                            break;
                        case 2:
                            anic = 16;
                            break;
                    }
                }
                else if(mysr2v > 0)
                {
                    switch((mysr2v-1)/4)
                    {
                        case 0:
                        case 4:
                            anic = 17;
                            break;
                        case 1:
                        case 3:
                            anic = 18;
                            break;
                        case 2:
                            anic = 19;
                            break;
                    }
                }
                else if(mydam > 0)
                {
                    anic = 13;
                }
                else
                {
                    // Run cycle over anit[1]/3 gives frames 4, 5, 6, 5, 4, 3, 2, 3. The step sound
                    // every 12 frames plays only when myj is 0.
                    if(myj == 0 || mysr0)
                    {
                        //接地中 or 空中ゴースト化
                        if(mycvx == 0)
                        {
                            if(anit[0] < 3)
                            {
                                anic = 1;
                            }
                            else
                            {
                                anic = 0;
                            }
                        }
                        else
                        {
                            if(myj == 0 && anit[1]%12 == 0)
                            {
                                soundM.sePlay(7, 0.375f * Title_ButtonCtrl.sevol);//走る
                            }
                            switch(anit[1]/3)
                            {
                                case 6:
                                    anic = 2;
                                    break;
                                case 5:
                                case 7:
                                    anic = 3;
                                    break;
                                case 0:
                                case 4:
                                    anic = 4;
                                    break;
                                case 1:
                                case 3:
                                    anic = 5;
                                    break;
                                case 2:
                                    anic = 6;
                                    break;
                            }
                        }
                    }
                    else if(myj == 1)
                    {
                        if(mycvy >= 0f)
                        {
                            anic = 11;
                        }
                        else
                        {
                            anic = 12;
                        }
                    }
                    else
                    {
                        // State 2 uses frames 7 to 10; moving runs a 24-frame cycle in 6-frame
                        // steps.
                        if(mycvx == 0)
                        {
                            if(anit[0] < 3)
                            {
                                anic = 8;
                            }
                            else
                            {
                                anic = 7;
                            }
                        }
                        else
                        {
                            if(anit[1]%12 == 0)
                            {
                                soundM.sePlay(10, 0.375f * Title_ButtonCtrl.sevol);//ダッシュ
                            }
                            switch(anit[1]/6)
                            {
                                case 0:
                                case 2:
                                    anic = 7;
                                    break;
                                case 1:
                                    anic = 9;
                                    break;
                                case 3:
                                    anic = 10;
                                    break;
                            }
                        }
                    }
                }
                mySR.sprite = Chr[anic%100];
                mySR.flipX = (anic/100)%2 == 1;
                mySR.flipY = (anic/200)%2 == 1;
                // XOR with facing, so a left-facing character mirrors any frame's own X flip.
                mySR.flipX = mySR.flipX ^ (myh == -1);
            }
        }
    }

    public void SetChara()
    {
        // Called before the sprite loading; everything below does not depend on its result.
        bgWJ.ChangeMyChr();
        Object [] spriteSheet;
        Sprite[] bS;
        // The static cache is filled once for all instances: slot 0 gets pl00_0 to pl00_22, slot 1
        // gets pl01_0 to pl01_19. A missing name leaves a null sprite.
        if(b_Chr.Count == 0)
        {
            spriteSheet = Resources.LoadAll("Images/gchara/pl00/", typeof (Sprite));
            bS = new Sprite[23];
            for(int i = 0;i < 23;i++)
            {
                bS[i] = (Sprite)System.Array.Find<Object>(spriteSheet,
                    (sprite) => sprite.name.Equals("pl00_"+i));
            }
            b_Chr.Add(bS);
            spriteSheet = Resources.LoadAll("Images/gchara/pl01/", typeof (Sprite));
            bS = new Sprite[20];
            for(int i = 0;i < 20;i++)
            {
                bS[i] = (Sprite)System.Array.Find<Object>(spriteSheet,
                    (sprite) => sprite.name.Equals("pl01_"+i));
            }
            b_Chr.Add(bS);
        }
        // Both cases set identical constants and points and differ only in sprite source and
        // count.
        switch(Game_WarpJudge.mychara)
        {
            case 0://リーナ
                pfjh = 28f;
                pffd = 3f/16f;
                pfrs = 5f/2f;
                pfrsa = 7f/4f;
                pfrd = 5f/2f;
                // Nine hit points: 0 and 1 bottom, 2 and 3 top, 4 and 5 left side, 6 and 7 right
                // side, 8 centre, before the trims below.
                bghx[0] = -8;
                bghx[1] = 7;
                bghx[2] = -8;
                bghx[3] = 7;
                bghx[4] = -8;
                bghx[5] = -8;
                bghx[6] = 7;
                bghx[7] = 7;
                bghx[8] = 0;
                bghy[0] = -22;
                bghy[1] = -22;
                bghy[2] = 9;
                bghy[3] = 9;
                bghy[4] = -22;
                bghy[5] = 9;
                bghy[6] = -22;
                bghy[7] = 9;
                bghy[8] = 0;
                px = 0f;
                py = -6f;
                w = 16f;
                h = 32f;
                for(int i = 0;i < 23;i++)
                {
                    Chr[i] = b_Chr[0][i];
                }
                break;
            case 1://フィル
                pfjh = 28f;
                pffd = 3f/16f;
                pfrs = 5f/2f;
                pfrsa = 7f/4f;
                pfrd = 5f/2f;
                bghx[0] = -8;
                bghx[1] = 7;
                bghx[2] = -8;
                bghx[3] = 7;
                bghx[4] = -8;
                bghx[5] = -8;
                bghx[6] = 7;
                bghx[7] = 7;
                bghx[8] = 0;
                bghy[0] = -22;
                bghy[1] = -22;
                bghy[2] = 9;
                bghy[3] = 9;
                bghy[4] = -22;
                bghy[5] = 9;
                bghy[6] = -22;
                bghy[7] = 9;
                bghy[8] = 0;
                px = 0f;
                py = -6f;
                w = 16f;
                h = 32f;
                for(int i = 0;i < 20;i++)
                {
                    Chr[i] = b_Chr[1][i];
                }
                break;
        }
        // Trims the points: the bottom pair becomes x -6 and 5, the top pair x -2 and 1, the side
        // pairs y -16 and 3.
        bghx[0] += 2;
        bghx[1] -= 2;
        bghx[2] += 6;
        bghx[3] -= 6;
        bghy[4] += 6;
        bghy[5] -= 6;
        bghy[6] += 6;
        bghy[7] -= 6;
        // LiftCol sits at x (-6+5+1)/2 = 0, y -23, one unit below the bottom pair, and is 12 by 1
        // wide.
        this.transform.Find("LiftCol").localPosition = new Vector3((bghx[0]+bghx[1]+1f)/2f,(bghy[0]+bghy[1])/2f-1f,0f);
        this.transform.Find("LiftCol").GetComponent<BoxCollider2D>().size = new Vector2(Mathf.Abs(-bghx[0]+bghx[1])+1f,1);
        // The 16 by 32 box at offset (0, -6) becomes 8 by 20 at (0, -4).
        w -= 8f;
        h -= 8f;
        py += 2f;
        h -= 4f;
        myBC.offset = new Vector2(px,py);
        myBC.size = new Vector2(w,h);
    }

    public void ResetStatus(float startx,float starty)
    {
        // mySR doubles as a first-call marker. Components and scene objects are found by name once
        // and kept.
        if(mySR == null)
        {
            SHB = new Game_SpHitBG();
            mySR = this.GetComponent<SpriteRenderer>();
            myBC = this.GetComponent<BoxCollider2D>();
            enpEB = GameObject.Find("EnemyParent").GetComponent<Game_EnemyBorn>();
            bgWJ = GameObject.Find("BGParent_Main").GetComponent<Game_WarpJudge>();
            soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        }
        // Must follow the caching, because SetChara uses bgWJ and myBC.
        SetChara();
        mykg0 = false;
        mykg1 = 0;
        mykg2 = false;
        mykg3 = false;
        mysr2h = 0;
        mysr2v = 0;
        mydam = 0;
        mymutd = 0;
        mymuts = 0;
        mydie = 0;
        myj = 0;
        myj_hojoc = 0;
        mycapc = 16;
        myupflf = false;
        mybarjs = false;
        mywallkw = 0;
        myx = startx;
        myy = starty;
        myvx = 0f;
        myvy = 0f;
        mycvx = 0f;
        mycvy = 0f;
        mylift = null;
        for(int i = 0;i < 5;i++)
        {
            btn_hojoc[i] = 0;
        }
        // Starts in mysr0 only for chara 1 when the start cell under the point (x 0, y -6) holds 2
        // in fld.
        mysr0 = Game_StageInit.fld[Mathf.Min(Mathf.Max(0,Mathf.FloorToInt((myy+Mathf.Ceil((bghy[4]+bghy[5])/2f))/24)),Game_StageInit.fldh-1)*Game_StageInit.fldw+Mathf.Min(Mathf.Max(0,Mathf.FloorToInt((myx+Mathf.Ceil((bghx[0]+bghx[1])/2f))/24)),Game_StageInit.fldw-1)] == 2 && Game_WarpJudge.mychara == 1;
        // A start y of exactly 1 begins the character already rising: 3.9375 under mysr0, 5.25
        // otherwise, with the early-release cut disabled.
        if(starty == 1)
        {
            myj = 1;
            if(mysr0)
            {
                mycvy = 21f*pffd;
            }
            else
            {
                mycvy = pfjh*pffd;
            }
            myupflf = true;
        }
        enpEB.EnemyBorn(-1,13,myx,myy,this.gameObject,new float[]{0});//シャドウ
    }

    /// <summary>
    /// The setters write fields with no checks. Callers must keep the ranges Update relies on, such
    /// as myh at 1 or -1 and mykg1 counting from 13.
    /// </summary>
    public void SetKiga0(bool val)
    {
        mykg0 = val;
    }
    public void SetKiga1(int val)
    {
        mykg1 = val;
    }
    public void SetKiga2(bool val)
    {
        mykg2 = val;
    }
    public void SetKiga3(bool val)
    {
        mykg3 = val;
    }
    public void SetShira0(bool val)
    {
        mysr0 = val;
    }
    public void SetShira2H(int val)
    {
        mysr2h = val;
    }
    public void SetShira2V(int val)
    {
        mysr2v = val;
    }
    public void SetDamage(int val)
    {
        mydam = val;
    }
    public void SetMuteki(int val)
    {
        mymutd = val;
    }
    public void SetMutekiStomp(int val)
    {
        mymuts = val;
    }
    public void SetDie(int val)
    {
        mydie = val;
    }
    public void SetJump(int val)
    {
        myj = val;
    }
    public void SetCapsuleCount(int val)
    {
        mycapc = val;
    }
    public void SetUpFloorFlug(bool val)
    {
        myupflf = val;
    }
    public void SetBarJumpStand(bool val)
    {
        mybarjs = val;
    }
    public void SetWallKickWall(int val)
    {
        mywallkw = val;
    }
    public void SetHoko(int val)
    {
        myh = val;
    }
    public void SetPos(Vector2 val)
    {
        myx = val.x;
        myy = val.y;
    }
    public void SetVec(Vector2 val)
    {
        myvx = val.x;
        myvy = val.y;
    }
    public void SetCVec(Vector2 val)
    {
        mycvx = val.x;
        mycvy = val.y;
    }
    public void SetLift(GameObject val)
    {
        mylift = val;
    }

    public bool GetKiga0()
    {
        return mykg0;
    }
    public int GetKiga1()
    {
        return mykg1;
    }
    public bool GetKiga2()
    {
        return mykg2;
    }
    public bool GetKiga3()
    {
        return mykg3;
    }
    public bool GetShira0()
    {
        return mysr0;
    }
    public int GetShira2H()
    {
        return mysr2h;
    }
    public int GetShira2V()
    {
        return mysr2v;
    }
    public int GetDamage()
    {
        return mydam;
    }
    public int GetMuteki()
    {
        return mymutd;
    }
    public int GetMutekiStomp()
    {
        return mymuts;
    }
    public int GetDie()
    {
        return mydie;
    }
    public int GetJump()
    {
        return myj;
    }
    public int GetCapsuleCount()
    {
        return mycapc;
    }
    public bool GetUpFloorFlug()
    {
        return myupflf;
    }
    public bool GetBarJumpStand()
    {
        return mybarjs;
    }
    public int GetWallKickWall()
    {
        return mywallkw;
    }
    public int GetHoko()
    {
        return myh;
    }
    public Vector2 GetPos()
    {
        return new Vector2(myx,myy);
    }
    public Vector2 GetVec()
    {
        return new Vector2(myvx,myvy);
    }
    public Vector2 GetCVec()
    {
        return new Vector2(mycvx,mycvy);
    }
    public GameObject GetLift()
    {
        return mylift;
    }
    /// <summary>
    /// Index 0 to 3 gives offset x, offset y, width and height as last copied from the collider;
    /// any other index gives 0.
    /// </summary>
    public float GetColP(int pt)
    {
        switch(pt)
        {
            case 0:
                return px;
            case 1:
                return py;
            case 2:
                return w;
            case 3:
                return h;
        }
        return 0f;
    }
    /// <summary>
    /// The shared helper; its ret_ fields hold the result of the last SpHitBG call.
    /// </summary>
    public Game_SpHitBG GetSHB()
    {
        return SHB;
    }
    /// <summary>
    /// Slots 0 to 2 hold press windows for three buttons. ResetStatus clears all five.
    /// </summary>
    private int[] btn_hojoc = new int[5];
    private int[] anit = new int[3]{-1,-1,-1};
    /// <summary>
    /// x and y of the nine hit points that SetChara sets and the collision call and spawns use.
    /// </summary>
    private float[] bghx = new float[9];
    private float[] bghy = new float[9];
    /// <summary>
    /// Per-instance frame table copied from b_Chr. Character 1 fills only the first 20 slots.
    /// </summary>
    private Sprite[] Chr = new Sprite[24];
    /// <summary>
    /// Static, so it is shared by every instance and loaded only once.
    /// </summary>
    public static System.Collections.Generic.List<Sprite[]> b_Chr = new System.Collections.Generic.List<Sprite[]>(2);
}
