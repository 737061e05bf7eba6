/*
 * Runs enemies, bosses, pickups, save points, shots, stomp boxes and effects as one component
 * whose per-frame behaviour is chosen by enn. EBorn has to run first: it caches the shared scene
 * components, sizes the collider and probe arrays for the chosen kind, and resets all state. Each
 * unpaused Update then runs that kind's routine. The routine builds this frame's displacement from
 * the carried velocity, passes it through Game_SpHitBG and copies back the resolved position,
 * velocity and lift, and the field position is then snapped into world space. Trigger callbacks
 * handle player contact, riders on lifts and stomps, while DamageEnemy and DestroyEnemy update the
 * shared stage tables when an object is hit or removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_EnemyCtrl : MonoBehaviour {

	/// <summary>
	/// enn selects the routine in Update's switch and the setup branch in EBorn. enid is the stage
	/// slot cleared by DestroyEnemy, or -1 for objects that were spawned at run time.
	/// </summary>
	private int enid, enn;
	/// <summary>
	/// enhitt[0] picks the contact mode in OnTriggerStay2D: 1 hurts or serves the player, and 3
	/// carries riders. A non-zero enhitt[1] lets the object be stomped, and the value 2 makes it
	/// immune to the stomp.
	/// </summary>
	private int[] enhitt = new int[2];
	private bool enhitb;
	/// <summary>
	/// enx/eny are field coordinates with y pointing up. envx/envy hold only this frame's
	/// displacement and are rebuilt from zero each tick. encvx/encvy are the velocity carried
	/// between frames.
	/// </summary>
	private float enx, eny, envx, envy, encvx, encvy;
	private bool endie;
	/// <summary>
	/// ent counts frames. Most routines treat ent == 0 as their one-time setup, and Update only
	/// advances it while no hit stop is active.
	/// </summary>
	private int ent;
	private bool eng;
	/// <summary>
	/// endam is a hit-stop countdown that freezes behaviour and shakes the sprite. enmutd and
	/// enmutg are invincibility countdowns that block stomps while above zero.
	/// </summary>
	private int enlife, endam, enmutd, enmutg;
	private GameObject enlift, enp;

	/// <summary>
	/// ena holds per-kind parameters: boss variant or item index in [0], and mode and countdowns in
	/// [1] and [2]. anit holds the animation tick, which starts at -1 so the first increment lands
	/// on frame 0.
	/// </summary>
	private float[] ena = new float[5];
	private int[] anit = new int[1];
	private int anic;

	private float px, py, w, h;
	/// <summary>
	/// Nine collision probe offsets from the object's position. Indices 0 and 1 are the foot x
	/// positions, 2 and 3 the side x positions, and 4 to 7 the y positions, each inset from the box
	/// edges in EBorn.
	/// </summary>
	private float[] bghx = new float[9], bghy = new float[9];
	private bool destroyf;

	private Sprite[] Chr;

	private Game_SpHitBG SHB;
	private Game_MyCtrl myMC;
	private SpriteRenderer enSR;
	private BoxCollider2D enBC;
	private Game_EnemyBorn enpEB;
	private BGParent mainBGP;
	private Game_WarpJudge bgWJ;
	private SoundManager soundM;

	// Update is called once per frame
	void Update () {
		// The collider rectangle is refreshed every frame. Any scale other than the base 0.01
		// multiplies the width and height, so a scale of 0.02 doubles them.
		if (Game_WarpJudge.gamef == 1) {
			px = enBC.offset.x;
			py = enBC.offset.y;
			w = enBC.size.x;
			h = enBC.size.y;
			if (transform.localScale.x != 0.01f) w *= transform.localScale.x * 100;
			if (transform.localScale.y != 0.01f) h *= transform.localScale.y * 100;
			if (!Game_WarpJudge.pausef) {
				if (endam <= 0) {
					switch (enn) {
						case 0:
							Walker();
							break;
						case 1:
							Hopper();
							break;
						case 2:
							Sniper();
							break;
						case 3:
							Climber();
							break;
						case 4:
							Flyer_D();
							break;
						case 5:
							Flyer_H();
							break;
						case 6:
							Flyer_C();
							break;
						case 7:
							Swimmer_H();
							break;
						case 8:
							Swimmer_V();
							break;
						case 9:
							Flyer_C();
							break;
						case 10:
							Item();
							break;
						case 11:
							SavePoint();
							break;
						case 12:
							// Boss variants come in pairs that share a routine: 0 and 4 run
							// Boss_0, and so on up to 3 and 7. Only 8 runs Boss_4. The variant
							// number also decides the reward in DamageEnemy.
							switch ((int) ena[0]) {
								case 0:
								case 4:
									Boss_0();
									break;
								case 1:
								case 5:
									Boss_1();
									break;
								case 2:
								case 6:
									Boss_2();
									break;
								case 3:
								case 7:
									Boss_3();
									break;
								case 8:
									Boss_4();
									break;
							}
							break;
						case 13:
							My_Stomp();
							break;
						case 14:
							En_Shot();
							break;
						case 15:
							Effect_Dead();
							break;
						case 16:
							Effect_Break();
							break;
					}
				} else if (!endie) {
					// During hit stop, solid kinds still ride their lift and settle against the
					// ground with zero velocity, so they do not hang in the air while frozen.
					if (enhitb) {
						envx = 0;
						envy = 0;
						OffsetLift(true);
						SHB.SpHitBG(enn, enx, eny, envx, envy, 0, -0.1875f, enlift, px, py, w, h, bghx, bghy);
						enx = SHB.ret_x;
						eny = SHB.ret_y;
						enlift = SHB.ret_lift;
					}
					if (enn == 12) {
						anic = 6;
						enSR.sprite = Chr[anic];
					}
				}
				// A routine above may have called DestroyEnemy this frame, and this return stops
				// the code from moving or timing a destroyed object.
				if (destroyf) return;
				// Objects riding a lift, and kinds 11 to 13, are never culled. Any other object is
				// removed once it lies more than 144 units outside the 400 by 240 view. For dead
				// objects it counts as a defeat, which starts the respawn timer.
				if (enlift == null && !(11 <= enn && enn < 14)) {
					if (enx - Game_FieldScrl.scrx < -144 || 544 < enx - Game_FieldScrl.scrx || eny - Game_FieldScrl.scry < -144 || 384 < eny - Game_FieldScrl.scry) {
						DestroyEnemy(endie);
						return;
					}
				}
				if (endam <= 0) {
					// Field units become world units at 0.01 each, with the view centre at
					// 200,120, and the result is rounded to half a unit. For example, enx 300 with
					// scrx 0 gives (100*2) rounded, times 0.005, which is 1.0.
					transform.position = new Vector3(Mathf.Round((enx - Game_FieldScrl.scrx - 200) * 2) * 0.005f, Mathf.Round((eny - Game_FieldScrl.scry - 120) * 2) * 0.005f, 0);
				} else if (endam % 2 == 0) {
					transform.position = new Vector3(Mathf.Round((enx + 1 - Game_FieldScrl.scrx - 200) * 2) * 0.005f, Mathf.Round((eny - Game_FieldScrl.scry - 120) * 2) * 0.005f, 0);
				} else {
					transform.position = new Vector3(Mathf.Round((enx - 1 - Game_FieldScrl.scrx - 200) * 2) * 0.005f, Mathf.Round((eny - Game_FieldScrl.scry - 120) * 2) * 0.005f, 0);
				}
				if (endam <= 0) ent++;
				if (endam > 0) {
					endam--;
				} else if (enmutd > 0) {
					enmutd--;
					// The invincibility blink uses enmutd/2 % 4. A value of 0 gives white, 2 gives
					// dark grey and 1 or 3 give light grey, so each shade lasts two frames.
					if (enmutd / 2 % 4 == 0) {
						enSR.color = new Color(1, 1, 1, 1);
					} else if (enmutd / 2 % 4 == 2) {
						enSR.color = new Color(0.5f, 0.5f, 0.5f, 1);
					} else {
						enSR.color = new Color(0.75f, 0.75f, 0.75f, 1);
					}
				}
				if (enmutg > 0) enmutg--;
			}
		}
	}

	/// <summary>
	/// Ground walker. It starts toward the player at 1.25 and otherwise keeps whatever horizontal
	/// speed the collision step returns.
	/// </summary>
	void Walker() {
		if (ent == 0) {
			enlife = 1;
			encvx = Mathf.Sign(myMC.GetPos().x - enx) * 1.25f;
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			// The tick cycles from 0 to 27, and its quarter index 0,1,2,3 maps to frames 0,1,2,1,
			// which gives a four-step walk cycle.
			switch ((anit[0] = (anit[0] + 1) % 28) / 7) {
				case 0:
					anic = 0;
					break;
				case 2:
					anic = 2;
					break;
				default:
					anic = 1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = encvx < 0;
			enSR.flipY = false;
		}

		if (!endie) {
			// Gravity is 0.1875 per frame, capped at a fall speed of 3.375. The flag passed to
			// OffsetLift is true only on a frame that started with zero vertical speed.
			encvy -= 0.1875f;
			if (encvy < -3.375f) encvy = -3.375f;
			OffsetLift(encvy == -0.1875f);
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadZako();
		}
	}

	/// <summary>
	/// Hopper. It waits 20 grounded frames between jumps, and its jump speed and gravity are both
	/// higher than the walker's.
	/// </summary>
	void Hopper() {
		if (ent == 0) {
			enlife = 1;
			ena[2] = 20;
			encvx = 0;
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			if (encvy == 0) {
				anic = 0;
				enSR.flipX = Mathf.Sign(myMC.GetPos().x - enx) == -1;
			} else {
				anic = 1;
				if (encvx == 0) {
					enSR.flipX = Mathf.Sign(myMC.GetPos().x - enx) == -1;
				} else {
					enSR.flipX = encvx < 0;
				}
			}
			enSR.sprite = Chr[anic];
			enSR.flipY = false;
		}

		if (!endie) {
			if (encvy == 0) {
				ena[2]--;
				if (ena[2] > 0) {
					encvx = 0;
				} else {
					ena[2] = 20;
					// The horizontal jump speed is one fiftieth of the distance to the player,
					// clamped to ±1.25. A player 30 units right gives 0.6, and one 100 units right
					// gives 1.25.
					encvx = Mathf.Min(Mathf.Max(-1.25f, (myMC.GetPos().x - enx) / 50), 1.25f);
					encvy = 6.890625f;
					// The lift is dropped so that OffsetLift does not zero the jump speed on the
					// same frame.
					enlift = null;
				}
			}
			encvy -= 0.28125f;
			if (encvy < -5.0625f) encvy = -5.0625f;
			OffsetLift(encvy == -0.28125f);
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadZako();
		}
	}

	/// <summary>
	/// Stationary shooter. It fires whenever its cooldown has run out and the player is within 48
	/// units vertically, and it shows the firing frame for the first 8 frames after each shot.
	/// </summary>
	void Sniper() {
		if (ent == 0) {
			enlife = 1;
			ena[2] = 0;
			encvx = 0;
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			if (ena[2] > 82) {
				anic = 1;
			} else {
				anic = 0;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = Mathf.Sign(myMC.GetPos().x - enx) == -1;
			enSR.flipY = false;
		}

		if (!endie) {
			ena[2]--;
			if (ena[2] <= 0 && Mathf.Abs(myMC.GetPos().y - eny) < 48) {
				soundM.sePlay(24, 0.375f * Title_ButtonCtrl.sevol);
				// The shot angle uses 48 steps per turn. (-sign+1)*12 gives 0 (rightward) when the
				// player is to the right and 24 (leftward) when the player is to the left. The
				// shot is placed 12 units toward the player.
				enpEB.EnemyBorn(-1, 14, enx + 12 * Mathf.Sign(myMC.GetPos().x - enx), eny - 2, null, new float[] {(-Mathf.Sign(myMC.GetPos().x - enx) + 1) * 12, 3, 2});
				ena[2] = 90;
			}
			encvy -= 0.1875f;
			if (encvy < -3.375f) encvy = -3.375f;
			OffsetLift(encvy == -0.1875f);
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadZako();
		}
	}

	/// <summary>
	/// Wall climber. ena[0] is -1 when the tile to the right of its centre at spawn is solid and 1
	/// otherwise. That value picks which side is checked for wall each frame and mirrors the
	/// sprite.
	/// </summary>
	void Climber() {
		if (ent == 0) {
			enlife = 1;
			// fldhit is a row-major tile grid of 24-unit cells. Row and column are clamped into
			// the field, and a value of 1 counts as wall.
			if (Game_StageInit.fldhit[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((eny + Mathf.Ceil((bghy[4] + bghy[5]) / 2)) / 24)), Game_StageInit.fldh - 1) * Game_StageInit.fldw + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((enx + Mathf.Ceil((bghx[0] + bghx[1]) / 2)) / 24) + 1), Game_StageInit.fldw - 1)] == 1) {
				ena[0] = -1;
			} else {
				ena[0] = 1;
			}
			encvx = 0;
			encvy = Mathf.Sign(myMC.GetPos().y - eny) * 1.25f;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			switch (anic = ((anit[0] = (anit[0] + 1) % 12) / 6)) {
				case 0:
					anic = 0;
					break;
				default:
					anic = 1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = ena[0] == -1;
			enSR.flipY = false;
		}

		if (!endie) {
			// Every 90 frames the climber turns to face the player vertically again.
			if (ent > 0 && ent % 90 == 0) {
				encvy = Mathf.Sign(myMC.GetPos().y - eny) * 1.25f;
			}
			envx += encvx;
			envy += encvy;
			if (ena[0] == -1) {
				// If the wall cell beside the upper probe is missing after this move, the climber
				// turns downward. Otherwise, if the cell beside the lower probe is missing, it
				// turns upward. Either way it stays on the wall face.
				if (Game_StageInit.fldhit[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((eny + bghy[5] + envy) / 24)), Game_StageInit.fldh - 1) * Game_StageInit.fldw + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((enx + bghx[3]) / 24) + 1), Game_StageInit.fldw - 1)] != 1) {
					encvy = -Mathf.Abs(encvy);
					envy = encvy;
				} else if (Game_StageInit.fldhit[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((eny + bghy[4] + envy) / 24)), Game_StageInit.fldh - 1) * Game_StageInit.fldw + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((enx + bghx[3]) / 24) + 1), Game_StageInit.fldw - 1)] != 1) {
					encvy = Mathf.Abs(encvy);
					envy = encvy;
				}
			} else {
				if (Game_StageInit.fldhit[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((eny + bghy[5] + envy) / 24)), Game_StageInit.fldh - 1) * Game_StageInit.fldw + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((enx + bghx[2]) / 24) - 1), Game_StageInit.fldw - 1)] != 1) {
					encvy = -Mathf.Abs(encvy);
					envy = encvy;
				} else if (Game_StageInit.fldhit[Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((eny + bghy[4] + envy) / 24)), Game_StageInit.fldh - 1) * Game_StageInit.fldw + Mathf.Min(Mathf.Max(0, Mathf.FloorToInt((enx + bghx[2]) / 24) - 1), Game_StageInit.fldw - 1)] != 1) {
					encvy = Mathf.Abs(encvy);
					envy = encvy;
				}
			}
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadZako();
		}
	}

	/// <summary>
	/// Straight flyer. It keeps a horizontal course set at spawn and drops a shot every 60 frames.
	/// </summary>
	void Flyer_D() {
		if (ent == 0) {
			enlife = 1;
			encvx = Mathf.Sign(myMC.GetPos().x - enx) * 1.25f;
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			switch (anic = ((anit[0] = (anit[0] + 1) % 12) / 6)) {
				case 0:
					anic = 0;
					break;
				default:
					anic = 1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = encvx < 0;
			enSR.flipY = false;
		}

		if (!endie) {
			if (ent > 0 && ent % 60 == 0) {
				soundM.sePlay(24, 0.375f * Title_ButtonCtrl.sevol);
				// An angle of -12 is -π/2, so the shot falls straight down at speed 3 from 26
				// units below the flyer.
				enpEB.EnemyBorn(-1, 14, enx, eny - 26, null, new float[] {-12, 3, 2});
			}
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadZako();
		}
	}

	/// <summary>
	/// Bobbing flyer. It moves directly without the collision step, and its vertical speed of 0.125
	/// flips every 30 frames, first at frame 15.
	/// </summary>
	void Flyer_H() {
		if (ent == 0) {
			enlife = 1;
			encvx = 0;
			encvy = 0.125f;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			switch (anic = ((anit[0] = (anit[0] + 1) % 12) / 6)) {
				case 0:
					anic = 0;
					break;
				default:
					anic = 1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = Mathf.Sign(myMC.GetPos().x - enx) == -1;
			enSR.flipY = false;
		}

		if (!endie) {
			if (ent % 30 == 15) {
				encvy = -encvy;
			}
			envx += encvx;
			envy += encvy;
			enx += envx;
			eny += envy;
		} else {
			DeadZako();
		}
	}

	/// <summary>
	/// Homing flyer, also used for kind 9. It steers toward the player by adjusting each velocity
	/// component by 1/32 per frame toward a 1.75-speed target.
	/// </summary>
	void Flyer_C() {
		int cal_r = 0;
		if (ent == 0) {
			enlife = 1;
			encvx = 0;
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			switch (anic = ((anit[0] = (anit[0] + 1) % 12) / 6)) {
				case 0:
					anic = 0;
					break;
				default:
					anic = 1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = Mathf.Sign(myMC.GetPos().x - enx) == -1;
			enSR.flipY = false;
		}

		if (!endie) {
			// The direction to the player is rounded to one of 48 steps. Negative results are
			// wrapped into 0 to 47, and step 12 points straight up.
			cal_r = Mathf.RoundToInt(Mathf.Atan2(myMC.GetPos().y - eny, myMC.GetPos().x - enx) / Mathf.PI * 24);
			if (cal_r < 0) cal_r += 48;
			encvx += Mathf.Sign(Mathf.Cos(cal_r / 24f * Mathf.PI) * 1.75f - encvx) * 0.03125f;
			encvy += Mathf.Sign(Mathf.Sin(cal_r / 24f * Mathf.PI) * 1.75f - encvy) * 0.03125f;
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadZako();
		}
	}

	/// <summary>
	/// Horizontal swimmer. It has no gravity and turns toward the player's side every 90 frames.
	/// </summary>
	void Swimmer_H() {
		if (ent == 0) {
			enlife = 1;
			encvx = Mathf.Sign(myMC.GetPos().x - enx) * 1.25f;
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			switch (anic = ((anit[0] = (anit[0] + 1) % 12) / 6)) {
				case 0:
					anic = 0;
					break;
				default:
					anic = 1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = encvx < 0;
			enSR.flipY = false;
		}

		if (!endie) {
			if (ent > 0 && ent % 90 == 0) {
				encvx = Mathf.Sign(myMC.GetPos().x - enx) * 1.25f;
			}
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadZako();
		}
	}

	/// <summary>
	/// Vertical swimmer. It has no gravity and turns toward the player's height every 90 frames.
	/// </summary>
	void Swimmer_V() {
		if (ent == 0) {
			enlife = 1;
			encvx = 0;
			encvy = Mathf.Sign(myMC.GetPos().y - eny) * 1.25f;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			switch (anic = ((anit[0] = (anit[0] + 1) % 12) / 6)) {
				case 0:
					anic = 0;
					break;
				default:
					anic = 1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = Mathf.Sign(myMC.GetPos().x - enx) == -1;
			enSR.flipY = false;
		}

		if (!endie) {
			if (ent > 0 && ent % 90 == 0) {
				encvy = Mathf.Sign(myMC.GetPos().y - eny) * 1.25f;
			}
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadZako();
		}
	}

	/// <summary>
	/// Item pickup. It only animates with two frames of four ticks each, and OnTriggerStay2D
	/// handles collecting it.
	/// </summary>
	void Item() {
		envx = 0;
		envy = 0;

		enSR.sprite = Chr[anic = (anit[0] = (anit[0] + 1) % 8) / 4];
	}

	void SavePoint() {
		envx = 0;
		envy = 0;

		// The animation shows frame 1 from ena[2] values 61 down to 56, and alternates every 5
		// values after that. Once the countdown reaches 0 it rests on frame 0 ((0+4)%10/5 = 0).
		enSR.sprite = Chr[anic = (((int) ena[2] + 4) % 10) / 5];
		if (ena[2] > 0) ena[2]--;
	}

	/// <summary>
	/// First boss type. It walks like the walker with life 4, and its speed rises by 0.25 for each
	/// life lost: 1.25 at 4 life and 1.5 at 3.
	/// </summary>
	void Boss_0() {
		if (ent == 0) {
			// The boss music is started and stored in obgm. DamageEnemy puts the stage track back
			// on defeat.
			soundM.bgmPlay(6, 0.25f * Title_ButtonCtrl.bgmvol);
			Game_StageInit.obgm = 6;
			enlife = 4;
			encvx = Mathf.Sign(myMC.GetPos().x - enx) * (((4 - enlife) * 0.25f) + 1.25f);
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			switch ((anit[0] = (anit[0] + 1) % 28) / 7) {
				case 0:
					anic = 0;
					break;
				case 2:
					anic = 2;
					break;
				default:
					anic = 1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = encvx < 0;
			enSR.flipY = false;
		}

		if (!endie) {
			// Each frame on the ground, the speed is set back to the life-based value while the
			// current direction is kept. This also restores speed after hit stop or turning.
			if (encvy == 0 && Mathf.Abs(encvx) != ((4 - enlife) * 0.25f + 1.25f)) {
				encvx = Mathf.Sign(encvx) * (((4 - enlife) * 0.25f) + 1.25f);
			}
			encvy -= 0.1875f;
			if (encvy < -3.375f) encvy = -3.375f;
			OffsetLift(encvy == -0.1875f);
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadBoss();
		}
	}

	/// <summary>
	/// Second boss type. It has life 6 and the same life-scaled walk, and while grounded it has a
	/// 2% chance per frame to jump at 3.84375.
	/// </summary>
	void Boss_1() {
		if (ent == 0) {
			soundM.bgmPlay(6, 0.25f * Title_ButtonCtrl.bgmvol);
			Game_StageInit.obgm = 6;
			enlife = 6;
			encvx = Mathf.Sign(myMC.GetPos().x - enx) * (((6 - enlife) * 0.25f) + 1.25f);
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			if (encvy == 0) {
				switch (anic = ((anit[0] = (anit[0] + 1) % 28) / 7)) {
					case 0:
						anic = 0;
						break;
					case 2:
						anic = 2;
						break;
					default:
						anic = 1;
						break;
				}
			} else {
				anic = 3;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = encvx < 0;
			enSR.flipY = false;
		}

		if (!endie) {
			if (encvy == 0) {
				if (Mathf.Abs(encvx) != ((6 - enlife) * 0.25f + 1.25f)) {
					encvx = Mathf.Sign(encvx) * (((6 - enlife) * 0.25f) + 1.25f);
				}
				if (Random.value < 0.02f) {
					encvy = 3.84375f;
				}
			}
			encvy -= 0.1875f;
			if (encvy < -3.375f) encvy = -3.375f;
			OffsetLift(encvy == -0.1875f);
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadBoss();
		}
	}

	/// <summary>
	/// Third boss type. It has life 8, and while grounded it has a 4% chance per frame to jump at
	/// one of five heights, from 12.5*0.1875 = 2.34375 to 28.5*0.1875 = 5.34375.
	/// </summary>
	void Boss_2() {
		if (ent == 0) {
			soundM.bgmPlay(6, 0.25f * Title_ButtonCtrl.bgmvol);
			Game_StageInit.obgm = 6;
			enlife = 8;
			encvx = Mathf.Sign(myMC.GetPos().x - enx) * (((8 - enlife) * 0.25f) + 1.25f);
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			if (encvy == 0) {
				switch (anic = ((anit[0] = (anit[0] + 1) % 28) / 7)) {
					case 0:
						anic = 0;
						break;
					case 2:
						anic = 2;
						break;
					default:
						anic = 1;
						break;
				}
			} else {
				anic = 3;
			}
			enSR.sprite = Chr[anic];
			enSR.flipX = encvx < 0;
			enSR.flipY = false;
		}

		if (!endie) {
			if (encvy == 0) {
				if (Mathf.Abs(encvx) != ((8 - enlife) * 0.25f + 1.25f)) {
					encvx = Mathf.Sign(encvx) * (((8 - enlife) * 0.25f) + 1.25f);
				}
				if (Random.value < 0.04f) {
					encvy = (Random.Range(0, 5) * 4 + 12.5f) * 0.1875f;
				}
			}
			encvy -= 0.1875f;
			if (encvy < -3.375f) encvy = -3.375f;
			OffsetLift(encvy == -0.1875f);
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadBoss();
		}
	}

	/// <summary>
	/// Fourth boss type. It has life 10 and two states in ena[1]: 0 walks and jumps, and 1 stops to
	/// fire one aimed shot. ena[2] counts the 47-frame shooting state down.
	/// </summary>
	void Boss_3() {
		if (ent == 0) {
			soundM.bgmPlay(6, 0.25f * Title_ButtonCtrl.bgmvol);
			Game_StageInit.obgm = 6;
			enlife = 10;
			ena[1] = 0;
			ena[2] = 0;
			encvx = Mathf.Sign(myMC.GetPos().x - enx) * (((10 - enlife) * 0.25f) + 1.25f);
			encvy = 0;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			switch ((int) ena[1]) {
				case 0:
					if (encvy == 0) {
						switch (anic = ((anit[0] = (anit[0] + 1) % 28) / 7)) {
							case 0:
								anic = 0;
								break;
							case 2:
								anic = 2;
								break;
							default:
								anic = 1;
								break;
						}
					} else {
						anic = 3;
					}
					enSR.flipX = encvx < 0;
					break;
				case 1:
					if (38 >= ena[2] && ena[2] > 30) {
						anic = 5;
					} else {
						anic = 4;
					}
					enSR.flipX = Mathf.Sign(myMC.GetPos().x - enx) == -1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipY = false;
		}

		if (!endie) {
			switch ((int) ena[1]) {
				case 0:
					if (encvy == 0) {
						if (Mathf.Abs(encvx) != ((10 - enlife) * 0.25f + 1.25f)) {
							encvx = Mathf.Sign(encvx) * (((10 - enlife) * 0.25f) + 1.25f);
						}
						if (Random.value < 0.04f) {
							if (Random.value < 0.5f) {
								// Jump speeds are 3.09375, 3.84375 or 4.59375.
								encvy = (Random.Range(0, 3) * 4 + 16.5f) * 0.1875f;
							} else {
								ena[1] = 1;
								ena[2] = 47;
								// A tiny speed is kept so that Mathf.Sign still holds the facing
								// direction when walking resumes.
								encvx = Mathf.Sign(encvx) * 0.0078125f;
							}
						}
					}
					break;
				case 1:
					ena[2]--;
					// The shot fires 9 frames into the stop. Frames 38 to 31 show the firing pose.
					if (ena[2] == 38) {
						soundM.sePlay(24, 0.375f * Title_ButtonCtrl.sevol);
						enpEB.EnemyBorn(-1, 14, enx + 12 * Mathf.Sign(myMC.GetPos().x - enx), eny - 2, null, new float[] {(-Mathf.Sign(myMC.GetPos().x - enx) + 1) * 12, 3, 3});
					}
					if (ena[2] <= 0) {
						ena[1] = 0;
						encvx = Mathf.Sign(encvx) * (((10 - enlife) * 0.25f) + 1.25f);
					}
					break;
			}
			encvy -= 0.1875f;
			if (encvy < -3.375f) encvy = -3.375f;
			OffsetLift(encvy == -0.1875f);
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadBoss();
		}
	}

	/// <summary>
	/// Final boss. It appears only when all 26 equip flags are set. Otherwise it sets the clear
	/// flag at once and removes itself. It has life 25 and shooting modes 1 to 3 in ena[1].
	/// </summary>
	void Boss_4() {
		int b = 0, g = 0;
		if (ent == 0) {
			if (Game_WarpJudge.equip[0, 0] && Game_WarpJudge.equip[0, 1] && Game_WarpJudge.equip[0, 2] && Game_WarpJudge.equip[0, 3] && Game_WarpJudge.equip[0, 4] && Game_WarpJudge.equip[0, 5] && Game_WarpJudge.equip[0, 6] && Game_WarpJudge.equip[0, 7] && Game_WarpJudge.equip[0, 8] && Game_WarpJudge.equip[0, 9] && Game_WarpJudge.equip[0, 10] && Game_WarpJudge.equip[0, 11] && Game_WarpJudge.equip[0, 12] && Game_WarpJudge.equip[1, 0] && Game_WarpJudge.equip[1, 1] && Game_WarpJudge.equip[1, 2] && Game_WarpJudge.equip[1, 3] && Game_WarpJudge.equip[1, 4] && Game_WarpJudge.equip[1, 5] && Game_WarpJudge.equip[1, 6] && Game_WarpJudge.equip[1, 7] && Game_WarpJudge.equip[1, 8] && Game_WarpJudge.equip[1, 9] && Game_WarpJudge.equip[1, 10] && Game_WarpJudge.equip[1, 11] && Game_WarpJudge.equip[1, 12]) {
				soundM.bgmPlay(6, 0.25f * Title_ButtonCtrl.bgmvol);
				Game_StageInit.obgm = 6;
				enlife = 25;
				ena[1] = 0;
				ena[2] = 0;
				encvx = Mathf.Sign(myMC.GetPos().x - enx) * (((25 - enlife) * 0.125f) + 1.25f);
				encvy = 0;
			} else {
				Game_WarpJudge.clearf = true;
				Game_WarpJudge.clearc = 180;
				DestroyEnemy(false);
				return;
			}
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			switch ((int) ena[1]) {
				case 0:
					if (encvy == 0) {
						switch (anic = ((anit[0] = (anit[0] + 1) % 28) / 7)) {
							case 0:
								anic = 0;
								break;
							case 2:
								anic = 2;
								break;
							default:
								anic = 1;
								break;
						}
					} else {
						anic = 3;
					}
					enSR.flipX = encvx < 0;
					break;
				case 1:
				case 2:
				case 3:
					if (38 >= ena[2] && ena[2] > 30) {
						anic = 5;
					} else {
						anic = 4;
					}
					enSR.flipX = Mathf.Sign(myMC.GetPos().x - enx) == -1;
					break;
			}
			enSR.sprite = Chr[anic];
			enSR.flipY = false;
		}

		if (!endie) {
			// The speed scale uses b. Life 25 gives 1.25 and life 6 gives 3.625. At 5 life or
			// less, b is -5, which gives (30*0.125)+1.25 = 5.0.
			if (enlife <= 5) {
				b = -5;
			} else {
				b = enlife;
			}
			switch ((int) ena[1]) {
				case 0:
					if (encvy == 0) {
						if (Mathf.Abs(encvx) != ((25 - b) * 0.125f + 1.25f)) {
							encvx = Mathf.Sign(encvx) * (((25 - b) * 0.125f) + 1.25f);
						}
						if (Random.value < 0.04f) {
							if (Random.value < 0.5f) {
								encvy = (Random.Range(0, 3) * 4 + 16.5f) * 0.1875f;
							} else {
								// Random.Range with int arguments excludes the upper bound, so
								// this picks mode 1 or 2.
								ena[1] = Random.Range(0, 2) + 1;
								ena[2] = 47;
								encvx = Mathf.Sign(encvx) * 0.0078125f;
							}
						}
					}
					break;
				case 1:
				case 2:
				case 3:
					ena[2]--;
					if (ena[2] == 38) {
						soundM.sePlay(24, 0.375f * Title_ButtonCtrl.sevol);
						switch ((int) ena[1]) {
							case 1:
								// Mode 1 fires one shot with settei[2] 4, which EBorn gives the
								// larger 14 by 14 collider.
								enpEB.EnemyBorn(-1, 14, enx + 12 * Mathf.Sign(myMC.GetPos().x - enx), eny - 2, null, new float[] {(-Mathf.Sign(myMC.GetPos().x - enx) + 1) * 12, 4, 4});
								break;
							case 2:
								for (int i = 0; i < 3; i++) {
									// Mode 2 fires three shots in the same direction at speeds 1,
									// 2 and 3.
									enpEB.EnemyBorn(-1, 14, enx + 12 * Mathf.Sign(myMC.GetPos().x - enx), eny - 2, null, new float[] {(-Mathf.Sign(myMC.GetPos().x - enx) + 1) * 12, i * 1.0f + 1, 0});
								}
								break;
							case 3:
								// Mode 3 aims at the player, quantised to 48 steps like Flyer_C.
								g = Mathf.RoundToInt(Mathf.Atan2(myMC.GetPos().y - eny - 2, myMC.GetPos().x - enx) / Mathf.PI * 24);
								if (g < 0) g += 48;
								enpEB.EnemyBorn(-1, 14, enx, eny - 2, null, new float[] {g, 3, 0});
								break;
						}
					}
					if (ena[2] <= 0) {
						ena[1] = 0;
						encvx = Mathf.Sign(encvx) * (((25 - b) * 0.125f) + 1.25f);
					}
					break;
			}
			encvy -= 0.1875f;
			if (encvy < -3.375f) encvy = -3.375f;
			OffsetLift(encvy == -0.1875f);
			envx += encvx;
			envy += encvy;
			SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
			enx = SHB.ret_x;
			eny = SHB.ret_y;
			encvx = SHB.ret_cvx;
			encvy = SHB.ret_cvy;
			enlift = SHB.ret_lift;
		} else {
			DeadBoss();
		}
	}

	/// <summary>
	/// Stomp box. It follows its parent player each frame and is removed when that parent is gone.
	/// Its collider is live only while the parent's GetDie() is 0, and its life of 1 is the damage
	/// it deals through DamageEnemy.
	/// </summary>
	void My_Stomp() {
		envx = 0;
		envy = 0;

		if (enp == null) {
			DestroyEnemy(false);
		} else {
			Vector2 parentpos = enp.GetComponent<Game_MyCtrl>().GetPos();
			enx = parentpos.x;
			eny = parentpos.y;
			if (enp.GetComponent<Game_MyCtrl>().GetDie() == 0) {
				enlife = 1;
				enBC.enabled = true;
			} else {
				enBC.enabled = false;
			}
		}
	}


	/// <summary>
	/// Shot. Its velocity comes from angle ena[0] (48 steps per turn) and speed ena[1], and ena[2]
	/// picks its sprite set.
	/// </summary>
	void En_Shot() {
		if (ent == 0) {
			enlife = 1;
			encvx = Mathf.Cos(ena[0] / 24f * Mathf.PI) * ena[1];
			encvy = Mathf.Sin(ena[0] / 24f * Mathf.PI) * ena[1];
			enSR.flipX = false;
			enSR.flipY = false;
		}
		envx = 0;
		envy = 0;

		if (!endie) {
			enSR.sprite = Chr[anic = (anit[0] = (anit[0] + 1) % 8) / 4];
		}

		if (!endie) {
			// encvx == 100 marks a finished shot. OnTriggerStay2D sets it on player contact. It is
			// checked again after the collision step has overwritten encvx, and then the shot
			// spawns a burst effect in palette ena[2]%4 and removes itself.
			if (encvx != 100) {
				envx += encvx;
				envy += encvy;
				SHB.SpHitBG(enn, enx, eny, envx, envy, encvx, encvy, enlift, px, py, w, h, bghx, bghy);
				enx = SHB.ret_x;
				eny = SHB.ret_y;
				encvx = SHB.ret_cvx;
				encvy = SHB.ret_cvy;
				enlift = SHB.ret_lift;
			}
			if (encvx == 100) {
				enpEB.EnemyBorn(-1, 15, enx + px, eny + py, null, new float[] {0, 0, 0, (int) ena[2] % 4});
				DestroyEnemy(false);
			}
		} else {
			DestroyEnemy(false);
			return;
		}
	}

	/// <summary>
	/// Burst effect. It drifts along angle ena[0] at speed ena[1]. With ena[2] 0 it plays four
	/// frames of 3 ticks and ends at tick 12, and with any other value it plays four frames of 9
	/// ticks and ends at 36.
	/// </summary>
	void Effect_Dead() {
		if (ent == 0) {
			encvx = Mathf.Cos(ena[0] / 24f * Mathf.PI) * ena[1];
			encvy = Mathf.Sin(ena[0] / 24f * Mathf.PI) * ena[1];
		}
		envx = 0;
		envy = 0;

		if (ena[2] == 0) {
			if (ent == 12) {
				DestroyEnemy(false);
				return;
			}
			enSR.sprite = Chr[ent / 3];
		} else {
			if (ent == 36) {
				DestroyEnemy(false);
				return;
			}
			enSR.sprite = Chr[ent / 9];
		}

		envx += encvx;
		envy += encvy;
		enx += envx;
		eny += envy;
	}

	/// <summary>
	/// Debris piece. ena[0] picks a diagonal quadrant: (ena[0]+0.5)·π/2, so 0 moves up-right at
	/// speed 6. It never removes itself, so only the off-screen cull in Update ends it.
	/// </summary>
	void Effect_Break() {
		if (ent == 0) {
			encvx = Mathf.Cos((ena[0] + 0.5f) / 2f * Mathf.PI) * 6;
			encvy = Mathf.Sin((ena[0] + 0.5f) / 2f * Mathf.PI) * 6;
		}
		envx = 0;
		envy = 0;

		switch (ent / 3 % 4) {
			case 0:
				anic = 0;
				break;
			case 1:
				anic = 1;
				break;
			case 2:
				// anic encodes flips in its hundreds: 300 is frame 0 (300%100) with both flips set
				// (300/100 odd, 300/200 odd), and 301 is frame 1 flipped the same way.
				anic = 300;
				break;
			case 3:
				anic = 301;
				break;
		}
		enSR.sprite = Chr[anic % 100];
		enSR.flipX = anic / 100 % 2 == 1;
		enSR.flipY = anic / 200 % 2 == 1;
		// Odd ena[0] inverts both flips, so mirrored quadrants spin in the other direction.
		enSR.flipX = enSR.flipX ^ ((int) ena[0] % 2 == 1);
		enSR.flipY = enSR.flipY ^ ((int) ena[0] % 2 == 1);

		envx += encvx;
		envy += encvy;
		enx += envx;
		eny += envy;
	}

	/// <summary>
	/// Applies the ridden lift to this frame's move. The walker turns back when a foot probe passes
	/// within one unit of the lift's edge. Any downward carried speed is cancelled, and the lift's
	/// own displacement this frame is added.
	/// </summary>
	void OffsetLift(bool standf) {
		bool edge = false;
		if (enlift != null) {
			if (enn == 0) {
				if (enx + bghx[1] > enlift.GetComponent<Game_EnemyCtrl>().GetPos().x + (enlift.GetComponent<Game_EnemyCtrl>().GetColP(2) / 2) - 1) {
					encvx = -Mathf.Abs(encvx);
					envx = encvx;
				} else if (enx + bghx[0] < enlift.GetComponent<Game_EnemyCtrl>().GetPos().x - (enlift.GetComponent<Game_EnemyCtrl>().GetColP(2) / 2) + 1) {
					encvx = Mathf.Abs(encvx);
					envx = encvx;
				}
			}
			if (!edge && encvy <= 0) {
				encvy = 0;
			}
			envx += enlift.GetComponent<Game_EnemyCtrl>().GetVec().x;
			envy += enlift.GetComponent<Game_EnemyCtrl>().GetVec().y;
			if (edge) {
				enlift = null;
			}
		}
	}

	/// <summary>
	/// Defeated small enemies keep their horizontal speed and fall with gravity, with no collision,
	/// until the off-screen cull in Update removes them as beaten.
	/// </summary>
	void DeadZako() {
		encvy -= 0.1875f;
		envx += encvx;
		envy += encvy;
		enx += envx;
		eny += envy;
	}

	void DeadBoss() {

	}

	void OnTriggerStay2D(Collider2D col) {
		int[] beatidp = new int[2];
		bool shotf = false;
		// Contact is ignored for an object that has not yet run a frame (ent 0). For
		// enemy-on-enemy contact the other object must also have run at least one frame.
		// Lift-rider colliders are exempt from both checks.
		if (col.gameObject == null) return;
		if (col.gameObject.tag == "Enemy") {
			if (col.gameObject.GetComponent<Game_EnemyCtrl>().GetTimer() <= 0 || ent <= 0) return;
		} else if (col.gameObject.tag == "LiftCol_E") {
		} else {
			if (ent <= 0) return;
		}
		if (Game_WarpJudge.gamef == 1) {
			px = enBC.offset.x;
			py = enBC.offset.y;
			w = enBC.size.x;
			h = enBC.size.y;
			if (transform.localScale.x != 0.01f) w *= transform.localScale.x * 100;
			if (transform.localScale.y != 0.01f) h *= transform.localScale.y * 100;
			if (!Game_WarpJudge.pausef) {
				if (enhitt[0] == 1) {
					if (col.gameObject.tag == "1P" || col.gameObject.tag == "2P") {
						Game_MyCtrl cmc = col.gameObject.GetComponent<Game_MyCtrl>();
						if (cmc.GetDie() == 0) {
							if (enn == 10) {
								// An item can be taken only after 10 frames, and destroyf stops a
								// second overlap callback from granting it twice. ena[0] indexes
								// equip by character row and slot: 14 gives equip[1,1]. Slots 6
								// and up also raise that character's maximum life.
								if (ent >= 10 && !destroyf) {
									soundM.sePlay(23, 0.375f * Title_ButtonCtrl.sevol);
									Game_WarpJudge.equip[(int) ena[0] / 13, (int) ena[0] % 13] = true;
									if ((int) ena[0] % 13 >= 6) {
										Game_WarpJudge.mylifem[(int) ena[0] / 13]++;
										bgWJ.DrawGuage();
									}
									destroyf = true;
									Destroy(gameObject);
								}
							} else if (enn == 11) {
								// The save runs only while the player's capsule count is at or
								// below zero. Every contact frame then sets the count to 61, and
								// ena[2] = 61 starts the save point's flashing countdown.
								if (cmc.GetCapsuleCount() <= 0) {
									soundM.sePlay(22, 0.375f * Title_ButtonCtrl.sevol);
									for (int i = 0; i < 2; i++) Game_WarpJudge.mylife[i] = Game_WarpJudge.mylifem[i];
									bgWJ.DrawGuage();
									bgWJ.SaveFile();
									Game_HintCtrl.savecc = 121;
									ena[2] = 61;
								}
								cmc.SetCapsuleCount(61);
							} else {
								if (!endie) {
									if (cmc.GetMuteki() <= 0) {
										// The player takes damage only when not invincible, and
										// only when this object is unstompable or the post-stomp
										// grace period has run out.
										if (enhitt[1] == 0 || cmc.GetMutekiStomp() <= 0) {
											Game_WarpJudge.mylife[Game_WarpJudge.mychara]--;
											bgWJ.DrawGuage();
											if (Game_WarpJudge.mylife[Game_WarpJudge.mychara] > 0) {
												soundM.sePlay(12, 0.375f * Title_ButtonCtrl.sevol);
												cmc.SetDamage(10);
												cmc.SetMuteki(134);
											} else {
												cmc.SetDie(1);
												cmc.SetLift(null);
											}
										}
									}
									// A shot that touches a live player is flagged with 100 so
									// that En_Shot bursts and removes it on its next frame,
									// whether or not damage was dealt.
									if (enn == 14) {
										encvx = 100;
									}
								}
							}
						}
					}
				}
				// Lift mode. A rider lands when it is moving down no faster than the lift, and it
				// is placed at the lift's y minus its foot offset. A walker with foot probes at
				// -22, for example, is placed 22 above the lift.
				if (enhitt[0] == 3) {
					if (col.gameObject.tag == "LiftCol_E") {
						Game_EnemyCtrl cEC = col.gameObject.transform.parent.GetComponent<Game_EnemyCtrl>();
						if (!cEC.GetDie() && cEC.GetHitB()) {
							if (cEC.GetLift() == null) {
								// Landing compares the rider's whole displacement this frame with
								// the lift's, so a rider falling faster than the lift is not
								// caught on this frame.
								if (cEC.GetVec().y <= envy) {
									cEC.SetPos(new Vector2(cEC.GetPos().x, eny - cEC.GetLiftHeight()));
									cEC.SetLift(gameObject);
									// The rider's transform is snapped at once with the same
									// mapping as Update, so it does not lag a frame behind the
									// lift.
									cEC.transform.position = new Vector3(Mathf.Round((cEC.GetPos().x - Game_FieldScrl.scrx - 200) * 2) * 0.005f, Mathf.Round((cEC.GetPos().y - Game_FieldScrl.scry - 120) * 2) * 0.005f, 0);
								}
							} else if (cEC.GetLift() == gameObject) {
								// Re-snaps the rider unless its collision step reported both a
								// landing and a wall while the lift is still.
								if (!(cEC.GetSHB().ret_vhrec[0] && envy <= 0 && cEC.GetSHB().ret_vhrec[1] && envy >= 0)) {
									cEC.SetPos(new Vector2(cEC.GetPos().x, eny - cEC.GetLiftHeight()));
									cEC.transform.position = new Vector3(Mathf.Round((cEC.GetPos().x - Game_FieldScrl.scrx - 200) * 2) * 0.005f, Mathf.Round((cEC.GetPos().y - Game_FieldScrl.scry - 120) * 2) * 0.005f, 0);
								}
							}
						}
					} else if (col.gameObject.tag == "LiftCol_1" || col.gameObject.tag == "LiftCol_2") {
						Game_MyCtrl cMC = col.gameObject.transform.parent.GetComponent<Game_MyCtrl>();
						if (cMC.GetDie() == 0) {
							if (cMC.GetLift() == null) {
								if (cMC.GetVec().y <= envy) {
									// A player rider always sits 22 units above the lift's
									// position.
									cMC.SetPos(new Vector2(cMC.GetPos().x, eny + 22));
									cMC.SetLift(gameObject);
									cMC.transform.position = new Vector3(Mathf.Round((cMC.GetPos().x - Game_FieldScrl.scrx - 200) * 2) * 0.005f, Mathf.Round((cMC.GetPos().y - Game_FieldScrl.scry - 120) * 2) * 0.005f, 0);
								}
							} else if (cMC.GetLift() == gameObject) {
								if (!(cMC.GetSHB().ret_vhrec[0] && envy <= 0 && cMC.GetSHB().ret_vhrec[1] && envy >= 0)) {
									cMC.SetPos(new Vector2(cMC.GetPos().x, eny + 22));
									cMC.transform.position = new Vector3(Mathf.Round((cMC.GetPos().x - Game_FieldScrl.scrx - 200) * 2) * 0.005f, Mathf.Round((cMC.GetPos().y - Game_FieldScrl.scry - 120) * 2) * 0.005f, 0);
								}
							}
						}
					}
				}
				if (enhitt[1] != 0) {
					if (!endie) {
						if (col.gameObject.tag == "Enemy") {
							Game_EnemyCtrl cEC = col.gameObject.GetComponent<Game_EnemyCtrl>();
							// A stomp counts when the stomp box's collider centre is above this
							// object's collider centre and the player is moving down relative to
							// this object.
							if (cEC.GetNum() == 13 && cEC.GetPos().y + cEC.GetColP(1) > eny + py && cEC.GetParent().GetComponent<Game_MyCtrl>().GetVec().y < envy) {
								if (enmutd <= 0 && enmutg <= 0) {
									// During either invincibility countdown, neither the bounce
									// nor the burst happens. The bounce gives the player jump
									// state 1, 10 frames of stomp grace and an upward speed of
									// 3.28125, and releases any lift.
									cEC.GetParent().GetComponent<Game_MyCtrl>().SetJump(1);
									cEC.GetParent().GetComponent<Game_MyCtrl>().SetMutekiStomp(10);
									cEC.GetParent().GetComponent<Game_MyCtrl>().SetUpFloorFlug(true);
									cEC.GetParent().GetComponent<Game_MyCtrl>().SetLift(null);
									cEC.GetParent().GetComponent<Game_MyCtrl>().SetCVec(new Vector2(cEC.GetParent().GetComponent<Game_MyCtrl>().GetCVec().x, 3.28125f));
								}
								beatidp[0] = Game_WarpJudge.mychara;
								beatidp[1] = cEC.GetParent().GetComponent<Game_MyCtrl>().GetHoko();
								shotf = false;
								if (enmutd <= 0 && enmutg <= 0) enpEB.EnemyBorn(-1, 15, (cEC.GetPos().x + cEC.GetColP(0) + enx + px) / 2, (cEC.GetPos().y + cEC.GetColP(1) + eny + py) / 2, null, new float[] {0, 0, 0, beatidp[0]});
								// A stomp of an object with enhitt[1] 2, or with the guard flag
								// set, gives only the hit sound and no damage.
								if (enhitt[1] == 2 || eng) {
									if (enmutd <= 0 && enmutg <= 0) soundM.sePlay(25, 0.375f * Title_ButtonCtrl.sevol);
								} else {
									if (!endie) {
										if (enmutd <= 0 && enmutg <= 0) DamageEnemy(cEC, beatidp[0], beatidp[1], shotf, cEC.GetLife());
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Subtracts minusl from life. A boss that survives gets 30 frames of hit stop and 90 of
	/// invincibility. Any other survivor gets 8 frames of hit stop from a shot and 11 otherwise. A
	/// defeated boss restores the stage music, bursts and grants its reward, and any other defeated
	/// object starts falling as dead.
	/// </summary>
	public void DamageEnemy(Game_EnemyCtrl clEC, int beatpn, int beatph, bool shotf, int minusl) {
		soundM.sePlay(25, 0.375f * Title_ButtonCtrl.sevol);
		enlife -= minusl;
		if (enlife > 0) {
			if (enn == 12) {
				endam = 30;
				enmutd = 90;
			} else {
				if (shotf) {
					endam = 8;
				} else {
					endam = 11;
				}
				enmutd = 0;
			}
		} else {
			if (enn == 12) {
				// A stage bgm of -1 means the stage has no track, so the music is stopped instead.
				if (Game_StageInit.bgm == -1) {
					soundM.bgmStop();
				} else {
					soundM.bgmPlay(Game_StageInit.bgm, 0.25f * Title_ButtonCtrl.bgmvol);
				}
				Game_StageInit.obgm = Game_StageInit.bgm;
				soundM.sePlay(13, 0.375f * Title_ButtonCtrl.sevol);
				if (ena[0] == 8) {
					// 24 burst pieces: 12 directions 30° apart (steps of 4 out of 48) at speed 3,
					// and 12 more offset by 15° at speed 1.5. All use the long 36-tick form
					// because ena[2] is 1.
					for (int i = 0; i < 12; i++) {
						enpEB.EnemyBorn(-1, 15, enx + px, eny + py, null, new float[] {i * 4.0f, 3.0f, 1.0f, 0});
						enpEB.EnemyBorn(-1, 15, enx + px, eny + py, null, new float[] {i * 4.0f + 2.0f, 1.5f, 1.0f, 0});
					}
				} else {
					for (int i = 0; i < 12; i++) {
						enpEB.EnemyBorn(-1, 15, enx + px, eny + py, null, new float[] {i * 4.0f, 3.0f, 1.0f, 3});
						enpEB.EnemyBorn(-1, 15, enx + px, eny + py, null, new float[] {i * 4.0f + 2.0f, 1.5f, 1.0f, 3});
					}
				}
				// Variants 0 to 3 drop the item for equip[0,variant], and variants 4 to 7 drop
				// item 13+(variant-4), which is equip[1,0 to 3]. Either item appears at the
				// field's horizontal centre, at y 36. Variant 8 sets the stage clear with a 180
				// countdown instead.
				if (ena[0] < 4) {
					enpEB.EnemyBorn(-1, 10, Game_StageInit.fldw * 24 / 2, 36, null, new float[] {ena[0]});
				} else if (ena[0] < 8) {
					enpEB.EnemyBorn(-1, 10, Game_StageInit.fldw * 24 / 2, 36, null, new float[] {ena[0] - 4 + 13});
				} else {
					Game_WarpJudge.clearf = true;
					Game_WarpJudge.clearc = 180;
				}
				// Bosses are removed at once with the beaten flag, so their stage slot gets the
				// respawn timer.
				DestroyEnemy(true);
			} else {
				// A non-boss switches to DeadZako on its next frame, and the Update cull later
				// removes it as beaten.
				encvx = 0;
				encvy = -0.1875f;
				endie = true;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject == null) return;
		OnTriggerStay2D(col);
	}

	/// <summary>
	/// When a rider's collider leaves this lift, the rider is released, but only if this object is
	/// the lift it was riding.
	/// </summary>
	void OnTriggerExit2D(Collider2D col) {
		if (col.gameObject == null) return;
		if (Game_WarpJudge.gamef == 1) {
			px = enBC.offset.x;
			py = enBC.offset.y;
			w = enBC.size.x;
			h = enBC.size.y;
			if (transform.localScale.x != 0.01f) w *= transform.localScale.x * 100;
			if (transform.localScale.y != 0.01f) h *= transform.localScale.y * 100;
			if (!Game_WarpJudge.pausef) {
				if (enhitt[0] == 3) {
					if (col.gameObject.tag == "LiftCol_E") {
						Game_EnemyCtrl cEC = col.gameObject.transform.parent.GetComponent<Game_EnemyCtrl>();
						if (!cEC.GetDie() && cEC.GetHitB() && cEC.GetLift() == gameObject) {
							cEC.SetLift(null);
						}
					} else if (col.gameObject.tag == "LiftCol_1" || col.gameObject.tag == "LiftCol_2") {
						Game_MyCtrl cMC = col.gameObject.transform.parent.GetComponent<Game_MyCtrl>();
						if (cMC.GetDie() == 0 && cMC.GetLift() == gameObject) {
							cMC.SetLift(null);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Must be called once after instantiation and before the first Update runs during play. It
	/// caches scene objects by name, sets the probe offsets and collider for kind num from the
	/// settei parameters, and resets every runtime field.
	/// </summary>
	public void EBorn(int id, int num, float x, float y, GameObject parent, float[] settei) {
		SHB = new Game_SpHitBG();
		myMC = GameObject.Find("My(Clone)").GetComponent<Game_MyCtrl>();
		enSR = gameObject.GetComponent<SpriteRenderer>();
		enBC = gameObject.GetComponent<BoxCollider2D>();
		enBC.enabled = true;
		enpEB = GameObject.Find("EnemyParent").GetComponent<Game_EnemyBorn>();
		mainBGP = GameObject.Find("BGParent_Main").GetComponent<BGParent>();
		bgWJ = GameObject.Find("BGParent_Main").GetComponent<Game_WarpJudge>();
		soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		switch (num) {
			case 0:
			case 1:
			case 2:
				// For a walker the insets give foot x values -6 and 5, side x values -2 and 1, and
				// probe y values -16 and 3.
				bghx = new float[] {-8, 7, -8, 7, -8, -8, 7, 7, 0};
				bghy = new float[] {-22, -22, 9, 9, -22, 9, -22, 9, 0};
				bghx[0] += 2;
				bghx[1] -= 2;
				bghx[2] += 6;
				bghx[3] -= 6;
				bghy[4] += 6;
				bghy[5] -= 6;
				bghy[6] += 6;
				bghy[7] -= 6;
				px = 0;
				py = -6;
				w = 16;
				h = 32;
				enBC.offset = new Vector2(px, py);
				enBC.size = new Vector2(w, h);
				x += 0;
				// Kinds 0 to 2 and bosses are raised 10 units from the given spawn point.
				y += 10;
				enhitb = true;
				enhitt = new int[] {1, 1};
				ena = new float[5];
				anit = new int[] {-1};
				Chr = enpEB.ChrPreset(num, 0);
				break;
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
				bghx = new float[] {-8, 7, -8, 7, -8, -8, 7, 7, 0};
				bghy = new float[] {-12, -12, 11, 11, -12, 11, -12, 11, 0};
				bghx[0] += 2;
				bghx[1] -= 2;
				bghx[2] += 6;
				bghx[3] -= 6;
				bghy[4] += 6;
				bghy[5] -= 6;
				bghy[6] += 6;
				bghy[7] -= 6;
				px = 0;
				py = -6;
				w = 16;
				h = 32;
				enBC.offset = new Vector2(px, py);
				enBC.size = new Vector2(w, h);
				x += 0;
				y += 0;
				enhitb = false;
				enhitt = new int[] {1, 1};
				ena = new float[5];
				anit = new int[] {-1};
				Chr = enpEB.ChrPreset(num, 0);
				break;
			case 10:
				bghx = new float[] {-1, 0, -1, 0, -1, -1, 0, 0, 0};
				bghy = new float[] {-1, -1, 0, 0, -1, 0, -1, 0, 0};
				px = 0;
				py = 0;
				w = 22;
				h = 22;
				enBC.offset = new Vector2(px, py);
				enBC.size = new Vector2(w, h);
				x += 0;
				y += 0;
				enhitb = false;
				enhitt = new int[] {1, 0};
				// settei[0] is the item index, which selects the sprite set and the equip slot.
				ena = new float[] {settei[0], 0, 0, 0, 0};
				anit = new int[] {-1};
				Chr = enpEB.ChrPreset(num, (int) settei[0]);
				break;
			case 11:
				bghx = new float[] {-1, 0, -1, 0, -1, -1, 0, 0, 0};
				bghy = new float[] {-1, -1, 0, 0, -1, 0, -1, 0, 0};
				px = 0;
				py = 0;
				w = 2;
				h = 2;
				enBC.offset = new Vector2(px, py);
				enBC.size = new Vector2(w, h);
				x += 0;
				y += 0;
				enhitb = false;
				enhitt = new int[] {1, 0};
				ena = new float[5];
				anit = new int[] {-1};
				enSR.sortingOrder = 206;
				Chr = enpEB.ChrPreset(num, 0);
				break;
			case 12:
				bghx = new float[] {-8, 7, -8, 7, -8, -8, 7, 7, 0};
				bghy = new float[] {-22, -22, 9, 9, -22, 9, -22, 9, 0};
				bghx[0] += 2;
				bghx[1] -= 2;
				bghx[2] += 6;
				bghx[3] -= 6;
				bghy[4] += 6;
				bghy[5] -= 6;
				bghy[6] += 6;
				bghy[7] -= 6;
				px = 0;
				py = -6;
				w = 16;
				h = 32;
				enBC.offset = new Vector2(px, py);
				enBC.size = new Vector2(w, h);
				x += 0;
				y += 10;
				enhitb = true;
				enhitt = new int[] {1, 1};
				ena = new float[] {settei[0], 0, 0, 0, 0};
				anit = new int[] {-1};
				Chr = enpEB.ChrPreset(num, (int) settei[0]);
				break;
			case 13:
				bghx = new float[] {-1, 0, -1, 0, -1, -1, 0, 0, 0};
				bghy = new float[] {-1, -1, 0, 0, -1, 0, -1, 0, 0};
				px = 0;
				py = -20;
				w = 24;
				h = 12;
				enBC.offset = new Vector2(px, py);
				enBC.size = new Vector2(w, h);
				x += 0;
				y += 0;
				enhitb = false;
				enhitt = new int[] {2, 0};
				ena = new float[5];
				anit = new int[] {-1};
				Chr = enpEB.ChrPreset(num, 0);
				break;
			case 14:
				px = 0;
				py = 0;
				// settei[2] 4 selects the large shot. Every other value selects the 6 by 6 shot.
				if ((int) settei[2] == 4) {
					bghx = new float[] {-8, 7, -8, 7, -8, -8, 7, 7, 0};
					bghy = new float[] {-8, -8, 7, 7, -8, 7, -8, 7, 0};
					w = 14;
					h = 14;
				} else {
					bghx = new float[] {-4, 3, -4, 3, -4, -4, 3, 3, 0};
					bghy = new float[] {-4, -4, 3, 3, -4, 3, -4, 3, 0};
					w = 6;
					h = 6;
				}
				bghx[0] += 2;
				bghx[1] -= 2;
				bghx[2] += 2;
				bghx[3] -= 2;
				bghy[4] += 2;
				bghy[5] -= 2;
				bghy[6] += 2;
				bghy[7] -= 2;
				enBC.offset = new Vector2(px, py);
				enBC.size = new Vector2(w, h);
				x += 0;
				y += 0;
				enhitb = false;
				enhitt = new int[] {1, 0};
				ena = new float[] {settei[0], settei[1], settei[2], 0, 0};
				anit = new int[] {-1};
				Chr = enpEB.ChrPreset(num, (int) settei[2]);
				break;
			case 15:
				bghx = new float[] {-1, 0, -1, 0, -1, -1, 0, 0, 0};
				bghy = new float[] {-1, -1, 0, 0, -1, 0, -1, 0, 0};
				px = 0;
				py = 0;
				w = 2;
				h = 2;
				enBC.offset = new Vector2(px, py);
				enBC.size = new Vector2(w, h);
				// Burst and debris effects switch their collider off, so they never take part in
				// trigger checks.
				enBC.enabled = false;
				x += 0;
				y += 0;
				enhitb = false;
				enhitt = new int[2];
				ena = new float[] {settei[0], settei[1], settei[2], 0, 0};
				anit = new int[] {-1};
				enSR.sortingOrder = 205;
				Chr = enpEB.ChrPreset(num, (int) settei[3]);
				break;
			case 16:
				bghx = new float[] {-1, 0, -1, 0, -1, -1, 0, 0, 0};
				bghy = new float[] {-1, -1, 0, 0, -1, 0, -1, 0, 0};
				px = 0;
				py = 0;
				w = 2;
				h = 2;
				enBC.offset = new Vector2(px, py);
				enBC.size = new Vector2(w, h);
				enBC.enabled = false;
				x += 0;
				y += 0;
				enhitb = false;
				enhitt = new int[2];
				ena = new float[] {settei[0], 0, 0, 0, 0};
				anit = new int[] {-1};
				enSR.sortingOrder = 205;
				// Debris takes its sprite set from the stage's bpal rather than from settei.
				Chr = enpEB.ChrPreset(num, Game_StageInit.bpal);
				break;
		}
		if (enhitb) {
			// The rider sensor sits under the foot probes, one unit below, and spans them. For a
			// walker with feet at -6 and 5 it is 12 units wide, centred at x 0 and y -23.
			transform.Find("LiftCol").localPosition = new Vector3((bghx[0] + bghx[1] + 1) / 2, (bghy[0] + bghy[1]) / 2 - 1, 0);
			transform.Find("LiftCol").GetComponent<BoxCollider2D>().size = new Vector2(Mathf.Abs(-bghx[0] + bghx[1]) + 1, 1);
		}
		// First placement uses the same 200,120 centring that Update applies.
		transform.position = new Vector3(Mathf.Round((x - Game_FieldScrl.scrx - 200) * 2) * 0.005f, Mathf.Round((y - Game_FieldScrl.scry - 120) * 2) * 0.005f, 0);
		// These resets run after the kind setup. enlife is always set to 1 here, and each routine
		// sets its real life on its ent == 0 frame.
		enid = id;
		enn = num;
		enx = x;
		eny = y;
		envx = 0;
		envy = 0;
		encvx = 0;
		encvy = 0;
		endie = false;
		ent = 0;
		eng = false;
		enlife = 1;
		endam = 0;
		enmutd = 0;
		enmutg = 0;
		enlift = null;
		enp = parent;
		destroyf = false;
	}

	public void SetID(int val) { enid = val; }
	public void SetNum(int val) { enn = val; }
	public void SetHitType(int pt, int val) { enhitt[pt] = val; }
	public void SetHitB(bool val) { enhitb = val; }
	public void SetPos(Vector2 val) { enx = val.x; eny = val.y; }
	public void SetVec(Vector2 val) { envx = val.x; envy = val.y; }
	public void SetCVec(Vector2 val) { encvx = val.x; encvy = val.y; }
	public void SetDie(bool val) { endie = val; }
	public void SetTimer(int val) { ent = val; }
	public void SetAct(int pt, float val) { ena[pt] = val; }
	public void SetGuard(bool val) { eng = val; }
	public void SetLife(int val) { enlife = val; }
	public void SetDamage(int val) { endam = val; }
	public void SetMuteki(int val) { enmutd = val; }
	public void SetMutekiG(int val) { enmutg = val; }
	public void SetLift(GameObject val) { enlift = val; }
	public void SetParent(GameObject val) { enp = val; }

	public int GetID() { return enid; }
	public int GetNum() { return enn; }
	public int GetHitType(int pt) { return enhitt[pt]; }
	public bool GetHitB() { return enhitb; }
	public Vector2 GetPos() { return new Vector2(enx, eny); }
	public Vector2 GetVec() { return new Vector2(envx, envy); }
	public Vector2 GetCVec() { return new Vector2(encvx, encvy); }
	public bool GetDie() { return endie; }
	public int GetTimer() { return ent; }
	public float GetAct(int pt) { return ena[pt]; }
	public bool GetGuard() { return eng; }
	public int GetLife() { return enlife; }
	public int GetDamage() { return endam; }
	public int GetMuteki() { return enmutd; }
	public int GetMutekiG() { return enmutg; }
	public GameObject GetLift() { return enlift; }
	public GameObject GetParent() { return enp; }
	/// <summary>
	/// Returns the collider offset x (0), offset y (1), width (2) or height (3). Any other index
	/// returns 0.
	/// </summary>
	public float GetColP(int pt) {
		switch (pt) {
			case 0:
				return px;
			case 1:
				return py;
			case 2:
				return w;
			case 3:
				return h;
			default:
				return 0;
		}
	}
	public Game_SpHitBG GetSHB() { return SHB; }
	/// <summary>
	/// The average y of the two foot probes. Lifts subtract it from their own y to place an enemy
	/// rider.
	/// </summary>
	public float GetLiftHeight() { return (bghy[0] + bghy[1]) / 2; }

	/// <summary>
	/// For a stage-placed object (enid not -1), its slot is marked as no longer present. A beaten
	/// one also gets a 600-frame respawn timer. destroyf lets Update and the trigger code skip an
	/// object whose destruction is pending.
	/// </summary>
	public void DestroyEnemy(bool beatf) {
		if (enid != -1) {
			Game_StageInit.fldenf[enid] = false;
			if (beatf) Game_StageInit.fldenrc[enid] = 600;
		}
		destroyf = true;
		Destroy(gameObject);
	}
}
