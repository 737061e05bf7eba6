/*
 * Drives the pause menu. ShowMenu(true) picks one of two menu objects, depending on whether equip
 * slot 4 is owned, and caches its sprite renderers. ChangeMyChr fills them from the shared
 * Game_WarpJudge state for the current character. While the menu is open, Update blinks the radar
 * markers and handles character switching. ShowMenu(false) hides the menu again.
 */
using UnityEngine;

public class Game_PauseCtrl : MonoBehaviour {
	
	private KeyCodeSetter configKCS = new KeyCodeSetter();
	
	/// <summary>
	/// Index of the open menu in menuGO: 0 for the plain menu, 1 for the one with a radar, and -1
	/// while closed.
	/// </summary>
	private int menun;
	/// <summary>
	/// Frame counter that cycles from 0 to 59 while the menu is open and times the radar blink.
	/// </summary>
	private int ladarc;
	private GameObject[] menuGO = new GameObject[2];
	public Sprite[] charaChr;
	public Sprite[] lifeChr;
	public Sprite[] equipChr;
	private SpriteRenderer charaSR;
	private SpriteRenderer[] lifeSR = new SpriteRenderer[4];
	private SpriteRenderer[] equipSR = new SpriteRenderer[6];
	private SpriteRenderer ladarpSR;
	private SpriteRenderer[] ladariSR = new SpriteRenderer[26];
	
	private Game_MyCtrl myMC;
	private Game_WarpJudge bgWJ;
	
	private SoundManager soundM;
	
	// Use this for initialization
	void Start () {
		
		menuGO[0] = GameObject.Find("Menu_NM");
		menuGO[0].SetActive(false);
		
		menuGO[1] = GameObject.Find("Menu_YM");
		menuGO[1].SetActive(false);
		
		bgWJ = GameObject.Find("BGParent_Main").GetComponent<Game_WarpJudge>();
		
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		
		menun = -1;
		ladarc = -1;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(menun != -1){
			
			// Wraps after 59, so at 60 frames per cycle the markers go hidden at 0 and reappear at
			// 15. They stay hidden for 15 frames and shown for 45.
			ladarc++;
			if(ladarc >= 60){ ladarc -= 60; }
			
			if(menun == 1){
				
				if(ladarc == 0){
					
					ladarpSR.color = new Color(1f, 1f, 1f, 0f);
					for(int i=0;i<26;i++){
						ladariSR[i].color = new Color(1f, 1f, 1f, 0f);
					}
					
				}else if(ladarc == 15){
					
					ladarpSR.color = new Color(1f, 1f, 1f, 1f);
					for(int i=0;i<26;i++){
						ladariSR[i].color = new Color(1f, 1f, 1f, 1f);
					}
					
				}
				
			}
			
			// キャラ変更
			if(Game_WarpJudge.cchange && Game_GetButton.btn[0,1,4]){
				
				// The switch happens only when none of these player states is active. Otherwise
				// sound 4 plays and nothing changes.
				if(
					!myMC.GetKiga0() && myMC.GetKiga1() <= 0 && !myMC.GetKiga2() &&
					!myMC.GetKiga3() && !myMC.GetShira0() &&
					myMC.GetShira2H() <= 0 && myMC.GetShira2V() <= 0
					){
					
					soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);
					
					// Toggles between characters 0 and 1.
					Game_WarpJudge.mychara = (Game_WarpJudge.mychara+1) % 2;
					
					ChangeMyChr();
					
					// The menu sprites are updated first, then the background judge and the player
					// controller are told about the new character.
					bgWJ.ChangeMyChr();
					myMC.SetChara();
					
				}else{
					
					soundM.sePlay(4, 0.375f * Title_ButtonCtrl.sevol);
					
				}
				
			}
			
		}
		
	}
	
	public void ShowMenu(bool enaf){
		
		// The player controller is looked up on the first opening and reused afterwards.
		if(enaf && myMC == null){ myMC = GameObject.Find("My(Clone)").GetComponent<Game_MyCtrl>(); }
		
		if(enaf){
			
			// When cchange is set, owning slot 4 with either character is enough. Otherwise only
			// the current character's slot 4 counts.
			if(
				(Game_WarpJudge.cchange && (Game_WarpJudge.equip[0,4] || Game_WarpJudge.equip[1,4])) ||
				(!Game_WarpJudge.cchange && Game_WarpJudge.equip[Game_WarpJudge.mychara,4])
				){
				menun = 1;
			}else{
				menun = 0;
			}
			
			menuGO[menun].SetActive(true);
			
			charaSR = menuGO[menun].transform.Find("Menu_T").transform.Find("Menu_Chara").GetComponent<SpriteRenderer>();
			
			lifeSR[0] = menuGO[menun].transform.Find("Menu_T").transform.Find("Menu_Life").transform.Find("Menu_LifeG").GetComponent<SpriteRenderer>();
			lifeSR[1] = menuGO[menun].transform.Find("Menu_T").transform.Find("Menu_Life").transform.Find("Menu_LifeB").GetComponent<SpriteRenderer>();
			lifeSR[2] = menuGO[menun].transform.Find("Menu_T").transform.Find("Menu_Life").transform.Find("Menu_LifeL").GetComponent<SpriteRenderer>();
			lifeSR[3] = menuGO[menun].transform.Find("Menu_T").transform.Find("Menu_Life").transform.Find("Menu_LifeR").GetComponent<SpriteRenderer>();
			
			for(int i=0;i<6;i++){
				equipSR[i] = menuGO[menun].transform.Find("Menu_T").transform.Find("Menu_Equip_"+i).GetComponent<SpriteRenderer>();
			}
			
			if(menun == 1){
				ladarpSR = menuGO[menun].transform.Find("Menu_T").transform.Find("Menu_Ladar").transform.Find("Menu_Ladar_P").GetComponent<SpriteRenderer>();
				for(int i=0;i<26;i++){
					ladariSR[i] = menuGO[menun].transform.Find("Menu_T").transform.Find("Menu_Ladar").transform.Find("Menu_Ladar_"+i).GetComponent<SpriteRenderer>();
				}
			}
			
			ChangeMyChr();
			
			if(menun == 1){
				
				// Maps the player's map cell to radar space. For example, mymx 20 and mymy 12 give
				// local position (10, 0).
				ladarpSR.transform.localPosition = new Vector3((Game_WarpJudge.mymx-18)*5, (Game_WarpJudge.mymy-12)*5);
				ladarpSR.color = new Color(1f, 1f, 1f, 1f);
				
				for(int i=0;i<26;i++){
					ladariSR[i].color = new Color(1f, 1f, 1f, 1f);
				}
				
				// Slot 5 decides whether the player marker shows, with the same either-character
				// rule as slot 4.
				if(
					(Game_WarpJudge.cchange && (Game_WarpJudge.equip[0,5] || Game_WarpJudge.equip[1,5])) ||
					(!Game_WarpJudge.cchange && Game_WarpJudge.equip[Game_WarpJudge.mychara,5])
					){
					ladarpSR.enabled = true;
				}else{
					ladarpSR.enabled = false;
				}
				
				for(int i=0;i<26;i++){
					// Radar items are indexed 0..25, with character = i/13 and slot =
					// i%13. For example, 17 maps to equip[1,4]. A marker shows only while that
					// item is still uncollected and the player marker is enabled.
					ladariSR[i].enabled = (ladarpSR.enabled && !Game_WarpJudge.equip[i/13,i%13]);
				}
				
			}
			
		}else{
			
			// Must follow a ShowMenu(true), since menun indexes menuGO here.
			menuGO[menun].SetActive(false);
			menun = -1;
			
		}
		
	}
	
	/// <summary>
	/// Needs the renderers cached by ShowMenu before it is called.
	/// </summary>
	private void ChangeMyChr(){
		
		charaSR.sprite = charaChr[Game_WarpJudge.mychara];
		
		for(int i=0;i<4;i++){
			// Sprites are interleaved by character. Character 1 uses lifeChr 1, 3, 5 and 7.
			lifeSR[i].sprite = lifeChr[i*2+Game_WarpJudge.mychara];
		}
		lifeSR[0].size = new Vector2(
				Mathf.Min(Mathf.Max(0, Game_WarpJudge.mylife[Game_WarpJudge.mychara]), Game_WarpJudge.mylifem[Game_WarpJudge.mychara]) * 8f,
				16f);
		lifeSR[1].size = new Vector2(
				Game_WarpJudge.mylifem[Game_WarpJudge.mychara] * 8f,
				16f);
		lifeSR[3].transform.localPosition = new Vector3(
				Game_WarpJudge.mylifem[Game_WarpJudge.mychara] * 8f,
				0);
		
		for(int i=0;i<6;i++){
			if(Game_WarpJudge.equip[Game_WarpJudge.mychara,i]){
				// Index 0 is the empty-slot sprite. Character 1, slot 2 uses equipChr[9].
				equipSR[i].sprite = equipChr[Game_WarpJudge.mychara*6+i+1];
			}else{
				equipSR[i].sprite = equipChr[0];
			}
		}
		
	}
	
}
