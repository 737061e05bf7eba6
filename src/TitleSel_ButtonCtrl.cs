/*
 * Runs the title-select screen. Each frame it spawns scrolling enemies, scrolls the background,
 * animates the large main-menu image after a long idle, and routes clicks or select-circle presses
 * by button tag and the current menu in menun. ChangeMenu activates one of the nine menu objects
 * and records the state that Update's switches read on later frames. SelectFile copies a save slot
 * from PlayerPrefs into Game_WarpJudge and sets pbn, which stops input handling and starts a
 * countdown that fades out and loads a scene. Key assignment writes Title_ButtonCtrl.keyconf and
 * padconf and stores them in PlayerPrefs.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleSel_ButtonCtrl : MonoBehaviour {
	//ボタンスクリプト
	//■変数宣言
	private KeyCodeSetter configKCS = new KeyCodeSetter();	//キーコード判別クラス

	/// <summary>
	/// bgmtrack cycles 0–11, where 0 means stop and n plays BGM n-1; setrack cycles 0–33 and is
	/// passed straight to sePlay.
	/// </summary>
	private int bgmtrack, setrack;	//BGM / 効果音トラック

	/// <summary>
	/// [0] indexes menuGO; in the key-config menus, [1] is the device (0 keyboard, 1 pad) and [2]
	/// is the action being assigned.
	/// </summary>
	private int[] menun = new int[3];		//現在のメニュー
	/// <summary>
	/// pbn is -1 while input is live, 0 to load demo or game, and 1 to reload the title; pbc counts
	/// down from 46, fading out at 45 and loading at 0.
	/// </summary>
	private int pbn, pbc;	//移動情報
	/// <summary>
	/// deln is the slot whose delete button is being held (-1 for none), and delt is the number of
	/// frames it has been held.
	/// </summary>
	private int deln, delt;	//削除情報

	/// <summary>
	/// The index order here is the value stored in menun[0] and passed to ChangeMenu.
	/// </summary>
	private GameObject[] menuGO = new GameObject[9];	//メニューゲームオブジェクト[0:メイン,1:ファイル選択,2:オプション（A）,3:オプション（P）,4:キーコンフィグ,5:キーコンフィグ確認,6:割り当て中,7:ゲーム音量設定,8:STest]
	private int grc;	//タイトルボタン画像カウント
	private int enbc;	//スクロール敵キャラクターカウント
	private float scrx;	//背景スクロールX軸用
	private Vector2 tp;	//クリックポジション
	private Collider2D col;	//クリックポジション上のコライダー情報
	private SpriteRenderer grapSR;	//大画像SR
	public Sprite[] backChr;
	public Sprite[] grapChr;
	private SoundManager soundM;//サウンドマネージャー
	public LayerMask ckLM;	//クリック判定レイヤーマスク

	//■初期設定
	void Start () {
		//背景画像の変更
		GetComponent<SpriteRenderer>().sprite = backChr[Random.Range(0, 12 + 1)];

		//メニューゲームオブジェクトの取得
		menuGO[0] = GameObject.Find("Menu_Main");
		menuGO[1] = GameObject.Find("Menu_File");
		menuGO[2] = GameObject.Find("Menu_Option_A");
		menuGO[3] = GameObject.Find("Menu_Option_P");
		menuGO[4] = GameObject.Find("Menu_KConfig");
		menuGO[5] = GameObject.Find("Menu_KConfigQ");
		menuGO[6] = GameObject.Find("Menu_KConfiging");
		menuGO[7] = GameObject.Find("Menu_Volume");
		menuGO[8] = GameObject.Find("Menu_STest");

		//大画像スクリプト取得用
		grapSR = menuGO[0].transform.Find("Menu_B").Find("Menu_G").GetComponent<SpriteRenderer>();

		//サウンドマネージャー取得用
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		//音楽を再生
		if (soundM.bgmCheck() == false) soundM.bgmPlay(0, 0.25f * Title_ButtonCtrl.bgmvol);

		//初期設定
		grc = 0;
		// The first enemy appears after 5–99 frames; later spawns wait 60–99 frames.
		enbc = Random.Range(5, 100);
		scrx = -200;
		bgmtrack = 0;
		setrack = 0;
		// With pbn at -1, input is handled; pbc starts at 46 so the fade begins on the first
		// countdown frame.
		pbn = -1;
		pbc = 46;
		deln = -1;
		delt = 0;
		// Hides every menu except Menu_Main and sets menun to zero before the fade-in.
		ChangeMenu(0, 0, 0);
		FadeChange.isFadeIn = true;
	}
	
	//■更新
	void Update () {
		//敵作成
		enbc--;
		if (enbc < 0) {
            GameObject enobj = Instantiate(Resources.Load("Prefabs/TitleSel_Enemy") as GameObject);
            // Random.Range(0, 2) gives 0 or 1, so enh is -1 or 1; the speed is 4–12 eighths, that
            // is 0.5–1.5.
            enobj.GetComponent<TitleSel_EnemyCtrl>().enh = Random.Range(0, 2) * 2 - 1;
            enobj.GetComponent<TitleSel_EnemyCtrl>().ensp = Random.Range(4, 13) * 0.125f;
            // enh 1 spawns at x -2.12 and enh -1 at x 2.12, at a random y from -1.04 to 1.03.
            enobj.transform.position = new Vector3(-2.12f * enobj.GetComponent<TitleSel_EnemyCtrl>().enh, Random.Range(-104, 104) * 0.01f, 0);
            enbc = Random.Range(60, 100);
		}
		//背景スクロール
		scrx -= 0.1875f;
		// scrx starts at -200 and wraps from -468 back by 268, so the loop repeats about every
		// 1429 frames.
		if (scrx <= -468) scrx += 268;
		transform.position = new Vector3(scrx * 0.01f, -1.2f, 0);

		//大画像
		if (menun[0] == 0) {
			grc++;
			// After 1800 frames on the main menu, sound 32 plays once and sprites 1–4 cycle every
			// 4 frames, for example grc 1804 gives index 2 and grc 1816 gives index 1.
			if (grc >= 30 * 60) {
				if (grc == 30 * 60) soundM.sePlay(32, 0.375f * Title_ButtonCtrl.sevol);
				grapSR.sprite = grapChr[Mathf.FloorToInt((grc - 30 * 60) / 4) % 4 + 1];
			}
		} else {
			// The grc check makes this reset run only once after leaving the main menu.
			if (grc > 0) {
				grc = 0;
				grapSR.sprite = grapChr[0];
			}
		}

		//クリック判定
		if (pbn == -1) {
			// Menu 6 waits for the next key or button press to bind it.
			if (menun[0] == 6) {
				//キー・ボタン設定
				if (Input.anyKeyDown == true) {
					int g = -1;
					switch (menun[1]) {
						case 0:	//キーボードキー
							// The keyboard scan stops at the first pressed key index.
							for (int i = 0; i < KeyCodeSetter.b_keyc.Length; i++) {
								if (Input.GetKeyDown(configKCS.KNumToKey(i)) == true) {
									g = i;
									break;
								}
							}
							// Returning here ends this Update call with the same assignment still
							// pending.
							if (g == -1) {	//無効キー
								soundM.sePlay(4, 0.375f * Title_ButtonCtrl.sevol);
								return;
							}
							switch (menun[2]) {
								case 0: soundM.sePlay(2, 0.375f * Title_ButtonCtrl.sevol); break;
								case 1: soundM.sePlay(9, 0.375f * Title_ButtonCtrl.sevol); break;
								case 2: soundM.sePlay(22, 0.375f * Title_ButtonCtrl.sevol); break;
								case 3: soundM.sePlay(23, 0.375f * Title_ButtonCtrl.sevol); break;
								case 4: soundM.sePlay(8, 0.375f * Title_ButtonCtrl.sevol); break;
								case 5: soundM.sePlay(5, 0.375f * Title_ButtonCtrl.sevol); break;
							}
							// The index is stored rather than a KeyCode; KNumToKey converts it
							// back.
							Title_ButtonCtrl.keyconf[menun[1], menun[2]] = g;
							// After the sixth action, all six are saved as KeyConfig_0_0…5 and the
							// screen returns to menu 4; otherwise it prompts for the next action.
							if (menun[2] == 5) {
								for (int i = 0; i < 6; i++) PlayerPrefs.SetInt("KeyConfig_" + menun[1] + "_" + i, Title_ButtonCtrl.keyconf[menun[1], i]);
								PlayerPrefs.Save();
								ChangeMenu(4, 0, 0);
							} else {
								ChangeMenu(6, menun[1], menun[2] + 1);
							}
						break;
						case 1:	//コントローラーボタン
							// With no break, the highest-index pressed button wins.
							for (int i = 0; i < KeyCodeSetter.b_padc.Length; i++) {
								if (Input.GetKeyDown(configKCS.PNumToKey(i)) == true) {
									g = i;
								}
							}
							// This rejects a button already bound earlier in the same pass; for
							// example, choosing the jump button again for pause gives -1.
							for (int i = 0; i < menun[2]; i++) {
								// Device 1 maps to row 0 of padconf.
								if (g == Title_ButtonCtrl.padconf[menun[1] - 1, i]) {
									g = -1;
									break;
								}
							}
							if (g == -1) {
								soundM.sePlay(4, 0.375f * Title_ButtonCtrl.sevol);
								return;
							}
							switch (menun[2]) {
								case 0: soundM.sePlay(8, 0.375f * Title_ButtonCtrl.sevol); break;
								case 1: soundM.sePlay(5, 0.375f * Title_ButtonCtrl.sevol); break;
							}
							Title_ButtonCtrl.padconf[menun[1] - 1, menun[2]] = g;
							if (menun[2] == 1) {
								// The pad bindings are saved as KeyConfig_1_0 and KeyConfig_1_1.
								for (int i = 0; i < 2; i++) PlayerPrefs.SetInt("KeyConfig_" + menun[1] + "_" + i, Title_ButtonCtrl.padconf[menun[1] - 1, i]);
								PlayerPrefs.Save();
								ChangeMenu(4, 0, 0);
							} else {
								ChangeMenu(6, menun[1], menun[2] + 1);
							}
						break;
					}
				}
			} else {
				//クリック判定
				if (Input.GetMouseButtonDown(0) == true || SelectCircleCtrl.GetSelectCircleDown(0) == true) {	//左クリック
					// If the mouse and the select circle fire together, the mouse position is
					// used.
					if (Input.GetMouseButtonDown(0) == true) tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					else tp = SelectCircleCtrl.SelectCirclePosition();
					// Only colliders on ckLM count, and the tag Button_0…8 selects the action,
					// whose meaning depends on menun[0].
					col = Physics2D.OverlapPoint(tp, ckLM);
					if (col != null) {
						if (col.gameObject.tag == "Button_0") {	//OKボタン
							switch (menun[0]) {
								case 0:	soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(1, 0, 0);	break;	//TitleMenu
								case 1:	SelectFile(0);	break;	//ファイル選択
								case 2: case 3:	soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(4, 0, 0);	break; //オプション
								case 4:	soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(5, 0, 0);	break;	//キーコンフィグ（アクション）
								case 5: soundM.sePlay(3, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(4, 0, 0);	break;	//初期設定移行確認
								// Volume levels 0–3 scale the BGM base volume of 0.25, and take
								// effect at once but are saved only on Button_8.
								case 7: Title_ButtonCtrl.bgmvol = 0;	soundM.bgmVolC(0.25f * Title_ButtonCtrl.bgmvol);	break;	//音量
								// Adding 11 keeps the result non-negative, so 0 wraps to 11.
								case 8: bgmtrack = (bgmtrack + 12 - 1) % 12;	GameObject.Find("T_Title_1").GetComponent<Text>().text = bgmtrack.ToString("D2");	break;	//BGMトラック数減少
							}
						} else if (col.gameObject.tag == "Button_1") {
							switch (menun[0]) {
								case 0:
									soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);
									// Android and iPhone open option menu 2; other platforms open
									// menu 3.
									if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) ChangeMenu(2, 0, 0);
									else ChangeMenu(3, 0, 0);
									break;	//TitleMenu
								// In the file menu, odd buttons arm deletion of slots 0–3 and even
								// buttons load them.
								case 1: deln = 0;	delt = 0;	break;	//ファイル選択
								case 2: case 3:	soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(7, 0, 0);	break; //オプション
								case 4:	soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(5, 1, 0);	break;	//キーコンフィグ（パズル）
								case 5:	soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(6, menun[1], 0);	break;	//割り当て
								case 7: Title_ButtonCtrl.bgmvol = 1;	soundM.bgmVolC(0.25f * Title_ButtonCtrl.bgmvol);	break;	//音量
								case 8: bgmtrack = (bgmtrack + 1) % 12;	GameObject.Find("T_Title_1").GetComponent<Text>().text = bgmtrack.ToString("D2");	break;	//BGMトラック数増大
							}
						} else if (col.gameObject.tag == "Button_2") {
							switch (menun[0]) {
								case 0:	soundM.sePlay(3, 0.375f * Title_ButtonCtrl.sevol);	pbn = 1;	break;	//TitleMenu
								case 1:	SelectFile(1);	break;	//ファイル選択
								// Entering the sound test stops the BGM; Button_6 restarts track 0
								// when leaving.
								case 2: case 3:	soundM.bgmStop();	soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(8, 0, 0);	break; //オプション
								case 4:	soundM.sePlay(3, 0.375f * Title_ButtonCtrl.sevol);
									if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) ChangeMenu(2, 0, 0);
									else ChangeMenu(3, 0, 0);
									break;	//キーコンフィグ（戻る）
								case 7: Title_ButtonCtrl.bgmvol = 2;	soundM.bgmVolC(0.25f * Title_ButtonCtrl.bgmvol);	break;	//音量
								// Track 0 stops the music; track n plays BGM n-1.
								case 8: if(bgmtrack == 0)soundM.bgmStop();else soundM.bgmPlay(bgmtrack - 1, 0.25f * Title_ButtonCtrl.bgmvol);	break;	//BGM再生
							}
						} else if (col.gameObject.tag == "Button_3") {
							switch (menun[0]) {
								case 0:	break;	//TitleMenu
								case 1: deln = 1;	delt = 0;	break;	//ファイル選択
								case 2: case 3:	soundM.sePlay(3, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(0, 0, 0);	break; //オプション
								case 4:	soundM.sePlay(1, 0.375f * Title_ButtonCtrl.sevol);	//初期設定処理
									// Resets the in-memory bindings to 1×6 and 1×2 defaults and
									// deletes the stored keys, so the next load also uses the
									// defaults.
									Title_ButtonCtrl.keyconf = new int[,]{{96, 30, 62, 82, 101, 80}};
									Title_ButtonCtrl.padconf = new int[,] {{3, 8}};
									for (int i = 0; i < 6; i++) PlayerPrefs.DeleteKey("KeyConfig_" + 0 + "_" + i);
									for (int i = 0; i < 2; i++) PlayerPrefs.DeleteKey("KeyConfig_" + 1 + "_" + i);
									PlayerPrefs.Save();
								break;
								case 7: Title_ButtonCtrl.bgmvol = 3;	soundM.bgmVolC(0.25f * Title_ButtonCtrl.bgmvol);	break;	//音量
								case 8: setrack = (setrack + 34 - 1) % 34;	GameObject.Find("T_Title_3").GetComponent<Text>().text = setrack.ToString("D2");	break;	//効果音トラック数減少
							}
						} else if (col.gameObject.tag == "Button_4") {
							switch (menun[0]) {
								case 0:	break;	//TitleMenu
								case 1:	SelectFile(2);	break;	//ファイル選択
								case 7: Title_ButtonCtrl.sevol = 0;	soundM.sePlay(0, 0.375f * Title_ButtonCtrl.sevol);	break;	//音量
								case 8: setrack = (setrack + 1) % 34;	GameObject.Find("T_Title_3").GetComponent<Text>().text = setrack.ToString("D2");	break;	//効果音トラック数増大
							}
						} else if (col.gameObject.tag == "Button_5") {
							switch (menun[0]) {
								case 0:	break;	//TitleMenu
								case 1:	deln = 2;	delt = 0;	break;	//ファイル選択
								case 7: Title_ButtonCtrl.sevol = 1;	soundM.sePlay(0, 0.375f * Title_ButtonCtrl.sevol);	break;	//音量
								case 8: soundM.sePlay(setrack, 0.375f * Title_ButtonCtrl.sevol);	break;	//効果音再生
							}
						} else if (col.gameObject.tag == "Button_6") {
							switch (menun[0]) {
								case 0:	break;	//TitleMenu
								case 1:	SelectFile(3);	break;	//ファイル選択
								case 7: Title_ButtonCtrl.sevol = 2;	soundM.sePlay(0, 0.375f * Title_ButtonCtrl.sevol);	break;	//音量
								case 8:	soundM.bgmPlay(0, 0.25f * Title_ButtonCtrl.bgmvol);	soundM.sePlay(3, 0.375f * Title_ButtonCtrl.sevol);
									if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) ChangeMenu(2, 0, 0);
									else ChangeMenu(3, 0, 0);
									break;	//終了
							}
						} else if (col.gameObject.tag == "Button_7") {
							switch (menun[0]) {
								case 0:	break;	//TitleMenu
								case 8:	break;	//サウンドテスト
								case 1: deln = 3;	delt = 0;	break;	//ファイル選択
								case 7: Title_ButtonCtrl.sevol = 3;	soundM.sePlay(0, 0.375f * Title_ButtonCtrl.sevol);	break;	//音量
							}
						} else if (col.gameObject.tag == "Button_8") {
							switch (menun[0]) {
								case 0:	break;	//TitleMenu
								case 8:	break;	//サウンドテスト
								case 1:	soundM.sePlay(3, 0.375f * Title_ButtonCtrl.sevol);	ChangeMenu(0, 0, 0);	break;	//ファイル選択
								case 7:	soundM.sePlay(3, 0.375f * Title_ButtonCtrl.sevol);	//確認
									// Confirming saves both volume levels and returns to the
									// options menu for the platform.
									PlayerPrefs.SetInt("BGMVolume", Title_ButtonCtrl.bgmvol);
									PlayerPrefs.SetInt("SEVolume", Title_ButtonCtrl.sevol);
									PlayerPrefs.Save();
									if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) ChangeMenu(2, 0, 0);
									else ChangeMenu(3, 0, 0);
									break;
							}
						}
					}
				} else if (Input.GetMouseButtonDown(1) == true || SelectCircleCtrl.GetSelectCircleDown(1) == true) {	//右クリック
					// In the sound test, a right-click plays a random track instead of the
					// selected one.
					if (menun[0] == 8) {
						if (Input.GetMouseButtonDown(1) == true) tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						else tp = SelectCircleCtrl.SelectCirclePosition();
						col = Physics2D.OverlapPoint(tp, ckLM);
						if (col != null) {
							if (col.gameObject.tag == "Button_2") {	//BGM再生
								// Random.Range(1, 12) yields 1–11.
								bgmtrack = Random.Range(1, 12);	GameObject.Find("T_Title_1").GetComponent<Text>().text = bgmtrack.ToString("D2");
								if (bgmtrack == 0) soundM.bgmStop();
								else soundM.bgmPlay(bgmtrack - 1, 0.25f * Title_ButtonCtrl.bgmvol);
							} else if (col.gameObject.tag == "Button_5") {	//効果音再生
								// Picks 0–33, the same range the arrows cycle.
								setrack = Random.Range(0, 34);	GameObject.Find("T_Title_3").GetComponent<Text>().text = setrack.ToString("D2");
								soundM.sePlay(setrack, 0.375f * Title_ButtonCtrl.sevol);
							}
						}
					}
				}

				//長押し判定
				if (menun[0] == 1 && deln != -1) {
					if (Input.GetMouseButton(0) == true || SelectCircleCtrl.GetSelectCircle(0) == true) {	//左クリック
						if (Input.GetMouseButton(0) == true) tp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						else tp = SelectCircleCtrl.SelectCirclePosition();
						col = Physics2D.OverlapPoint(tp, ckLM);
						if (col != null) {
							// Any of the four delete buttons keeps the hold going, but the slot
							// deleted is the deln chosen at press time.
							if (col.gameObject.tag == "Button_1" || col.gameObject.tag == "Button_3" || col.gameObject.tag == "Button_5" || col.gameObject.tag == "Button_7") {	//ファイル削除
								delt++;
								// At 300 frames the slot is deleted; before that, a loud tick
								// plays at frames 1, 61, 121 and so on, and a quiet tick at frames
								// 16, 31, 46 and others.
								if (delt == 300) {
									// Calling ChangeMenu(1) again redraws the slot labels to show
									// the emptied slot.
									DeleteFile(deln);	deln = -1;	delt = 0;	ChangeMenu(1, 0, 0);
								} else if (delt % 60 == 1) {
									soundM.sePlay(0, 0.375f * Title_ButtonCtrl.sevol);
								} else if (delt % 15 == 1) {
									soundM.sePlay(0, 0.125f * Title_ButtonCtrl.sevol);
								}
							}
						} else {
							// Releasing over empty space cancels the deletion.
							deln = -1;
						}
					} else {
						// Releasing the button cancels the deletion.
						deln = -1;
					}
				}
			}
		} else {
			// The countdown runs only once input has been frozen by a nonzero pbn.
			pbc--;
			if (pbc == 45) {
				FadeChange.isFadeOut = true;
			} else if (pbc <= 0) {
				// Keeps the SoundManager alive across the scene load.
				DontDestroyOnLoad(GameObject.Find("SoundManager"));
				switch (pbn) {
					// A slot with no _Per key is a new file and starts with demo_0; otherwise the
					// game scene loads.
					case 0:	soundM.bgmStop();	if (PlayerPrefs.GetInt("File_" + Game_WarpJudge.filen.ToString() + "_Per", -1) == -1) SceneManager.LoadScene("demo_0");
									else SceneManager.LoadScene("game");	break;
					case 1:	SceneManager.LoadScene("title");	break;
				}
			}
		}
	}

	//メニュー変更
	//numa:メニュー,numb:メニュー内の1,numc:メニュー内の2
	private void ChangeMenu(int numa, int numb, int numc) {
		//■変数宣言
		int b = 0;
		string disgs = "";	//割り当てメッセージ判別用

		//メニューゲームオブジェクトを非表示
		for (int i = 0; i < 9; i++) menuGO[i].SetActive(false);

		//メニュー表示
		menuGO[numa].SetActive(true);

		// Only menus 1, 5, 6 and 8 need their texts filled; the rest only toggle visibility.
		switch (numa) {
			case 1:	//ファイル選択の場合
				// Slot i writes to T_Button_(i*2); a missing _Per shows the new-game label,
				// otherwise the percentage, for example slot 2 with 45 shows "[3] 45%".
				for (int i = 0; i < 4; i++) {
					b = PlayerPrefs.GetInt("File_" + i + "_Per", -1);
					if (b == -1) {
						menuGO[numa].transform.Find("Menu_Canvas").transform.Find("T_Button_" + (i * 2)).GetComponent<Text>().text = "[" + (i + 1) + "] 始めから";
					} else {
						menuGO[numa].transform.Find("Menu_Canvas").transform.Find("T_Button_" + (i * 2)).GetComponent<Text>().text = "[" + (i + 1) + "] " + b + "%";
					}
				}
			break;
			case 5:
				switch (numb) {	//アクション、パズル
					// Lists the six keyboard bindings using KNumToStr.
					case 0:
						GameObject.Find("T_Title_0").GetComponent<Text>().text =
								"上　：" + configKCS.KNumToStr(Title_ButtonCtrl.keyconf[0, 0]) + 
								"\n下　：" + configKCS.KNumToStr(Title_ButtonCtrl.keyconf[0, 1]) +
								"\n左　：" + configKCS.KNumToStr(Title_ButtonCtrl.keyconf[0, 2]) +
								"\n右　：" + configKCS.KNumToStr(Title_ButtonCtrl.keyconf[0, 3]) +
								"\n跳　：" + configKCS.KNumToStr(Title_ButtonCtrl.keyconf[0, 4]) +
								"\n停止：" + configKCS.KNumToStr(Title_ButtonCtrl.keyconf[0, 5]);
					break;
					case 1:
						// Lists pad row 0 using PNumToStr.
						GameObject.Find("T_Title_0").GetComponent<Text>().text =
								"跳　：" + configKCS.PNumToStr(Title_ButtonCtrl.padconf[0, 0]) +
								"\n停止：" + configKCS.PNumToStr(Title_ButtonCtrl.padconf[0, 1]);
					break;
				}
			break;
			case 6:
				// Builds the prompt for action numc of the chosen device.
				switch (numb) {
					case 0:	//キーコード
						switch (numc) {
							case 0: disgs = "「上キー」"; break;
							case 1: disgs = "「下キー」"; break;
							case 2: disgs = "「左キー」"; break;
							case 3: disgs = "「右キー」"; break;
							case 4: disgs = "「ジャンプキー」"; break;
							case 5: disgs = "「ポーズキー」"; break;
						}
						disgs += "\nを割り当てよう";
						GameObject.Find("T_Title_0").GetComponent<Text>().text = disgs;
					break;
					case 1:	//パッドボタンコード
						switch (numc) {
							case 0: disgs = "「ジャンプボタン」"; break;
							case 1: disgs = "「ポーズボタン」"; break;
						}
						disgs += "\nを割り当てよう";
						GameObject.Find("T_Title_0").GetComponent<Text>().text = disgs;
					break;
				}
			break;
			case 8:	//BGM・効果音メニュー
				// Track numbers are shown as two digits, for example 7 as "07".
				GameObject.Find("T_Title_1").GetComponent<Text>().text = bgmtrack.ToString("D2");
				GameObject.Find("T_Title_3").GetComponent<Text>().text = setrack.ToString("D2");
			break;
		}

		//現在のメニュー保存
		menun[0] = numa;
		menun[1] = numb;
		menun[2] = numc;
	}

	//ファイル選択
	private void SelectFile(int num) {
		//■変数宣言
		int e = 0;

		// Missing keys fall back to area -1, character 0 and 3 lives.
		Game_WarpJudge.area = PlayerPrefs.GetInt("File_" + num + "_Area", -1);
		Game_WarpJudge.mychara = PlayerPrefs.GetInt("File_" + num + "_MyChara", 0);
		for (int i = 0; i < 2; i++) {
			Game_WarpJudge.mylife[i] = PlayerPrefs.GetInt("File_" + num + "_MyLife_" + i, 3);
			Game_WarpJudge.mylifem[i] = PlayerPrefs.GetInt("File_" + num + "_MyLifeM_" + i, 3);
		}
		// Booleans are stored as integers, and only 1 counts as true.
		Game_WarpJudge.cchange = PlayerPrefs.GetInt("File_" + num + "_CChange", 0) == 1;
		Game_WarpJudge.endinged = PlayerPrefs.GetInt("File_" + num + "_Endinged", 0) == 1;
		for (int j = 0; j < 2; j++) {
			// Each equip value is a bitmask, where bit i sets equip[j, i] for i 0–12; for example,
			// 5 sets items 0 and 2.
			e = PlayerPrefs.GetInt("File_" + num + "_Equip_" + j, 0);
			for (int i = 0; i < 13; i++) {
				Game_WarpJudge.equip[j, i] = Mathf.FloorToInt(e / (int)Mathf.Pow(2, i)) % 2 == 1;
			}
		}
		// filen is read later in the countdown to choose between demo_0 and game.
		Game_WarpJudge.filen = num;

		//画面移動
		soundM.sePlay(2, 0.375f * Title_ButtonCtrl.sevol);
		// Setting pbn to 0 freezes input and starts the scene transition.
		pbn = 0;
	}

	//ファイル削除
	private void DeleteFile(int num) {
		// Removes every key that SelectFile reads, plus _Per, so the slot reads as new.
		PlayerPrefs.DeleteKey("File_" + num + "_Per");
		PlayerPrefs.DeleteKey("File_" + num + "_Area");
		PlayerPrefs.DeleteKey("File_" + num + "_MyChara");
		PlayerPrefs.DeleteKey("File_" + num + "_MyLife_0");
		PlayerPrefs.DeleteKey("File_" + num + "_MyLife_1");
		PlayerPrefs.DeleteKey("File_" + num + "_MyLifeM_0");
		PlayerPrefs.DeleteKey("File_" + num + "_MyLifeM_1");
		PlayerPrefs.DeleteKey("File_" + num + "_CChange");
		PlayerPrefs.DeleteKey("File_" + num + "_Endinged");
		PlayerPrefs.DeleteKey("File_" + num + "_Equip_0");
		PlayerPrefs.DeleteKey("File_" + num + "_Equip_1");
		PlayerPrefs.Save();
		soundM.sePlay(31, 0.375f * Title_ButtonCtrl.sevol);
	}
}
