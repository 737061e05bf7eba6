/*
 * Picks a hint from the player's map cell (mymx,mymy) and progress flags during active play, plays
 * a sound when a new hint appears, and pulses the matching sprite's brightness. A positive savecc,
 * which is public and static, takes priority and shows hiChr[1] while it counts down. When there
 * is no hint, hiChr[0] is shown.
 */
using UnityEngine;

public class Game_HintCtrl : MonoBehaviour {
	public static int savecc;
	private int hintn;
	private int hintc;
	public Sprite[] hiChr;
	private SpriteRenderer hintSR;
	private Game_WarpJudge bgWJ;
	private SoundManager soundM;
	// Use this for initialization
	void Start () {
		hintSR=GetComponent<SpriteRenderer>();
		bgWJ=GameObject.Find("BGParent_Main").GetComponent<Game_WarpJudge>();
		soundM=GameObject.Find("SoundManager").GetComponent<SoundManager>();
		hintn=-1;
		hintc=-1;
		savecc=0;
	}
	
	// Update is called once per frame
	void Update () {
		int hn=-1;
		if(Game_WarpJudge.gamef==1 && !Game_WarpJudge.pausef && !Game_WarpJudge.missf && !Game_WarpJudge.clearf){
			// In the else-if chain the earliest match wins, so only one hint is chosen even where
			// several conditions hold.
			if(Game_WarpJudge.mymx==16 && Game_WarpJudge.mymy==17 && !Game_WarpJudge.equip[0,0]){
				hn=0;
			}
			else if(!(Game_WarpJudge.mychara==1 && Game_WarpJudge.equip[Game_WarpJudge.mychara,1]) && (Game_StageInit.bpal==7 || Game_StageInit.bpal==8)){
				hn=1;
			}
			else if(((Game_WarpJudge.mymx==12 && Game_WarpJudge.mymy==18) || (Game_WarpJudge.mymx==15 && Game_WarpJudge.mymy==16)) && Game_WarpJudge.equip[0,0] && !Game_WarpJudge.equip[0,1]){
				hn=2;
			}
			else if(((Game_WarpJudge.mymx==9 && Game_WarpJudge.mymy==20) || (Game_WarpJudge.mymx==12 && Game_WarpJudge.mymy==9)) && Game_WarpJudge.equip[0,1] && !Game_WarpJudge.equip[0,2]){
				hn=3;
			}
			else if(((Game_WarpJudge.mymx==16 && Game_WarpJudge.mymy==20) || (Game_WarpJudge.mymx==9 && Game_WarpJudge.mymy==19) || (Game_WarpJudge.mymx==7 && Game_WarpJudge.mymy==19) || (Game_WarpJudge.mymx==7 && Game_WarpJudge.mymy==20)) && Game_WarpJudge.equip[0,2] && !Game_WarpJudge.cchange){
				hn=4;
			}
			else if(((Game_WarpJudge.mymx==17 && Game_WarpJudge.mymy==6) || (Game_WarpJudge.mymx==31 && Game_WarpJudge.mymy==10)) && Game_WarpJudge.equip[0,3] && !Game_WarpJudge.endinged){
				hn=5;
			}
			else if(Game_WarpJudge.mymx==16 && Game_WarpJudge.mymy==10 && Game_WarpJudge.equip[1,0] && !Game_WarpJudge.equip[1,1]){
				hn=6;
			}
			else if(((Game_WarpJudge.mymx==24 && Game_WarpJudge.mymy==16) || (Game_WarpJudge.mymx==22 && Game_WarpJudge.mymy==20)) && Game_WarpJudge.equip[1,2] && !Game_WarpJudge.cchange){
				hn=7;
			}
			else if(Game_WarpJudge.mymx==8 && Game_WarpJudge.mymy==10 && Game_WarpJudge.equip[0,4] && !Game_WarpJudge.equip[1,4] ||
					Game_WarpJudge.mymx==14 && Game_WarpJudge.mymy==6 && Game_WarpJudge.equip[1,4] && !Game_WarpJudge.equip[0,4] ||
					Game_WarpJudge.mymx==5 && Game_WarpJudge.mymy==12 && Game_WarpJudge.equip[0,5] && !Game_WarpJudge.equip[1,5] ||
					Game_WarpJudge.mymx==7 && Game_WarpJudge.mymy==6 && Game_WarpJudge.equip[1,5] && !Game_WarpJudge.equip[0,5]){
				hn=8;
			}
			else if(Game_WarpJudge.mymx==6 && Game_WarpJudge.mymy==23 && !Game_WarpJudge.equip[1,3]){
				hn=9;
			}
			else{
				hn=-1;
			}
			// The sound plays on entering any hint, including a direct switch from one hint to
			// another, but not while staying on a hint or when leaving one.
			if(hn!=-1 && hn!=hintn){
				soundM.sePlay(6,0.375f*Title_ButtonCtrl.sevol);
			}
			hintn=hn;
		}
		else{
			// Outside active play both the hint and savecc are cleared, so neither pulse carries
			// on through a pause.
			hintn=-1;
			savecc=0;
		}
		if(savecc>0){
			savecc--;
			hintSR.sprite=hiChr[1];
			// savecc counts down, so savecc%60 runs from 59 to 0. Brightness climbs from 1/30 at
			// 59 to full at 30, then falls to black at 0, giving a 60-frame pulse.
			if(savecc%60<30){
				hintSR.color=new Color((savecc%60)/30.0f,(savecc%60)/30.0f,(savecc%60)/30.0f,1.0f);
			}
			else{
				hintSR.color=new Color(1.0f-(savecc%60-30)/30.0f,1.0f-(savecc%60-30)/30.0f,1.0f-(savecc%60-30)/30.0f,1.0f);
			}
		}
		else if(hintn!=-1){
			// hintc starts at -1, so a new hint begins dark. It loops 0..119, brightening over the
			// first 60 frames and dimming over the next 60. It is not reset when one hint changes
			// directly to another.
			hintc++;
			if(hintc>=120){
				hintc-=120;
			}
			hintSR.sprite=hiChr[hintn+2];
			if(hintc<60){
				hintSR.color=new Color(hintc/60.0f,hintc/60.0f,hintc/60.0f,1.0f);
			}
			else{
				hintSR.color=new Color(1.0f-(hintc-60)/60.0f,1.0f-(hintc-60)/60.0f,1.0f-(hintc-60)/60.0f,1.0f);
			}
		}
		else{
			hintc=-1;
			hintSR.sprite=hiChr[0];
		}
	}
}
