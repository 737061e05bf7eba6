/*
 * Scrolls the view one pixel at a time toward the player and spawns stage-table enemies as their
 * tile rows or columns reach the view's edges. Update calls BGScr(false) only during active play.
 * BGScr(true) must run first, because only it fetches the player controller that every later call
 * reads. The static scrx/scry offset and the cenx/ceny target persist between calls, and each call
 * ends by offsetting the main BG and moving the backdrop at half speed.
 */
using UnityEngine;

public class Game_FieldScrl : MonoBehaviour {
	public static int scrx,scry,cenx,ceny;
	private BGParent mainBGP;
	private Transform backTR;
	private Game_MyCtrl myMC;
	private Game_EnemyBorn enpEB;
	// Use this for initialization
	void Awake () {
		mainBGP=GameObject.Find("BGParent_Main").GetComponent<BGParent>();
		backTR=GameObject.Find("backg").transform;
		enpEB=GameObject.Find("EnemyParent").GetComponent<Game_EnemyBorn>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!Game_WarpJudge.pausef && !Game_WarpJudge.missf && !Game_WarpJudge.clearf && Game_WarpJudge.gamef==1){
			BGScr(false);
		}
	}
	public void BGScr(bool bornf){
		int i;
		int[] ofsbg=new int[2];
		if(bornf){
			myMC=GameObject.Find("My(Clone)").GetComponent<Game_MyCtrl>();
		}
		Vector2 mpos=myMC.GetPos();
		Vector2 mvec=myMC.GetVec();
		// The horizontal target moves against the player's motion and is clamped to 92..308. With
		// mvec.x=2, ceil(2*0.75)=2, so cenx drops by 2 each frame, which leaves more room ahead on
		// the right.
		cenx=Mathf.Min(Mathf.Max(92,cenx-Mathf.CeilToInt((Mathf.Sign(mvec.x))*Mathf.Ceil(Mathf.Abs(mvec.x)*0.75f))),308);
		ceny=120;
		// Steps scry by one pixel per pass until the player is within one pixel of ceny, or the
		// view reaches the bottom limit (scry above fldh*24-241) or the top (scry at or below 0).
		while(!((ceny-1<=mpos.y-scry && mpos.y-scry<ceny+1) || (mpos.y-scry>=ceny+1 && Game_StageInit.fldh*24-241<scry) || (mpos.y-scry<ceny-1 && scry<=0))){
			ofsbg[0]=0;
			if(mpos.y-scry>=ceny+1){
				// ofsbg[0] records the step direction, and ofsbg[1] then picks the edge row to
				// spawn on: 288 below the view when scrolling down, -72 above it when scrolling
				// up.
				ofsbg[0]--;
				scry++;
			}
			if(mpos.y-scry<ceny-1){
				ofsbg[0]++;
				scry--;
			}
			if(!bornf){
				if(ofsbg[0]<0){
					ofsbg[1]=288;
				}
				else{
					ofsbg[1]=-72;
				}
				// Spawns run only on whole 24-pixel tile boundaries. An entry spawns when its row
				// lands exactly on the edge row, its column is within -72..456 of the view, it is
				// not flagged in fldenf, and its fldenrc is at or below zero.
				if(scry%24==0){
					for(i=0;i<Game_StageInit.fldenc;i++){
						// Entries of type 10, and of type 12 with column 3 below 8, are skipped
						// while the equip flag indexed from column 3 is set.
						if(!(Game_StageInit.flden[i,2]==10 && Game_WarpJudge.equip[Game_StageInit.flden[i,3]/13,Game_StageInit.flden[i,3]%13])){
							if(!(Game_StageInit.flden[i,2]==12 && Game_StageInit.flden[i,3]<8 && Game_WarpJudge.equip[Game_StageInit.flden[i,3]/4,Game_StageInit.flden[i,3]%4])){
								if(Game_StageInit.flden[i,1]*24-scry==ofsbg[1] && -72<=Game_StageInit.flden[i,0]*24-scrx && Game_StageInit.flden[i,0]*24-scrx<=456 && !Game_StageInit.fldenf[i] && Game_StageInit.fldenrc[i]<=0){
									Game_StageInit.fldenf[i]=true;
									enpEB.EnemyBorn(i,Game_StageInit.flden[i,2],Game_StageInit.flden[i,0]*24+12,Game_StageInit.flden[i,1]*24+12,null,new float[2]{Game_StageInit.flden[i,3],Game_StageInit.flden[i,4]});
								}
							}
						}
					}
				}
			}
		}
		// Same stepping horizontally: it stops near cenx, at the right limit (fldw*24-405) or at
		// the left limit (scrx at or below 4), and new columns spawn at 456 ahead or -72 behind.
		while(!((cenx-1<=mpos.x-scrx && mpos.x-scrx<cenx+1) || (mpos.x-scrx>=cenx+1 && Game_StageInit.fldw*24-405<scrx) || (mpos.x-scrx<cenx-1 && scrx<=4))){
			ofsbg[0]=0;
			if(mpos.x-scrx>=cenx+1){
				ofsbg[0]--;
				scrx++;
			}
			if(mpos.x-scrx<cenx-1){
				ofsbg[0]++;
				scrx--;
			}
			if(!bornf){
				if(ofsbg[0]<0){
					ofsbg[1]=456;
				}
				else{
					ofsbg[1]=-72;
				}
				if(scrx%24==0){
					for(i=0;i<Game_StageInit.fldenc;i++){
						if(!(Game_StageInit.flden[i,2]==10 && Game_WarpJudge.equip[Game_StageInit.flden[i,3]/13,Game_StageInit.flden[i,3]%13])){
							if(!(Game_StageInit.flden[i,2]==12 && Game_StageInit.flden[i,3]<8 && Game_WarpJudge.equip[Game_StageInit.flden[i,3]/4,Game_StageInit.flden[i,3]%4])){
								if(Game_StageInit.flden[i,0]*24-scrx==ofsbg[1] && -72<=Game_StageInit.flden[i,1]*24-scry && Game_StageInit.flden[i,1]*24-scry<=288 && !Game_StageInit.fldenf[i] && Game_StageInit.fldenrc[i]<=0){
									Game_StageInit.fldenf[i]=true;
									enpEB.EnemyBorn(i,Game_StageInit.flden[i,2],Game_StageInit.flden[i,0]*24+12,Game_StageInit.flden[i,1]*24+12,null,new float[2]{Game_StageInit.flden[i,3],Game_StageInit.flden[i,4]});
								}
							}
						}
					}
				}
			}
		}
		// During first placement no edge spawns run, so every eligible entry inside the full
		// -72..288 by -72..456 window spawns here at once.
		if(bornf){
			for(i=0;i<Game_StageInit.fldenc;i++){
				if(!(Game_StageInit.flden[i,2]==10 && Game_WarpJudge.equip[Game_StageInit.flden[i,3]/13,Game_StageInit.flden[i,3]%13])){
					if(!(Game_StageInit.flden[i,2]==12 && Game_StageInit.flden[i,3]<8 && Game_WarpJudge.equip[Game_StageInit.flden[i,3]/4,Game_StageInit.flden[i,3]%4])){
						if(-72<=Game_StageInit.flden[i,1]*24-scry && Game_StageInit.flden[i,1]*24-scry<=288 && -72<=Game_StageInit.flden[i,0]*24-scrx && Game_StageInit.flden[i,0]*24-scrx<=456 && !Game_StageInit.fldenf[i] && Game_StageInit.fldenrc[i]<=0){
							Game_StageInit.fldenf[i]=true;
							enpEB.EnemyBorn(i,Game_StageInit.flden[i,2],Game_StageInit.flden[i,0]*24+12,Game_StageInit.flden[i,1]*24+12,null,new float[2]{Game_StageInit.flden[i,3],Game_StageInit.flden[i,4]});
						}
					}
				}
			}
		}
		GetComponent<BGParent>().OfsBG(new Vector3((-scrx-200.0f)*0.01f,(-scry-120.0f)*0.01f,0.0f));
		// The backdrop moves at half speed and wraps every 268: scrx=600 gives 300-268=32, so
		// x=(-32-200)*0.01=-2.32.
		backTR.position=new Vector3((-(scrx/2.0f-Mathf.Floor(scrx/2.0f/268)*268)-200.0f)*0.01f,(-(scry/2.0f-Mathf.Floor(scry/2.0f/268)*268)-120.0f)*0.01f,0.0f);
	}
}
