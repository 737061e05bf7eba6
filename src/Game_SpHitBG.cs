/*
 * Resolves one moving object's step against the stage grid of 24-unit cells, then applies the move
 * and leaves the outcome in the public ret_ fields for the caller to read back. SpHitBG tests four
 * three-point probe groups (lower, upper, left and right edges) plus one single point against
 * Game_StageInit.fld or fldhit. It then snaps the position to cell edges and changes velocity by
 * object kind. For the player (negative num) it also applies tile effects and field-exit warps,
 * working through the Game_MyCtrl on "My(Clone)" and the statics in Game_WarpJudge. SmashBlock
 * separately breaks every fld value 5 cell under a rectangle, spawning objects and queueing the
 * tile change in Game_StageInit.l_fldch.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_SpHitBG : MonoBehaviour {

	/// <summary>
	/// Outputs of SpHitBG: the position and velocity after the step. Each call overwrites them, so
	/// the caller must read them before the next call.
	/// </summary>
	public float ret_x;
	public float ret_y;
	public float ret_cvx;
	public float ret_cvy;
	/// <summary>
	/// The lift after the step; SpHitBG nulls it on landing, on death and on a kiga snap, otherwise
	/// it returns the lift it was given.
	/// </summary>
	public GameObject ret_lift;
	public bool[] ret_vhrec = new bool[2];  // 0:縦ヒット判定 1:横ヒット判定
	public bool ret_smashf;                 // 0:ブロック破壊判定
	public bool ret_rcf;                    // 0:リフトとの接触判定

	/// <summary>
	/// These lookups run when the component is created, so the named objects must already exist
	/// then; a missing one leaves Find returning null, and GetComponent on it throws.
	/// </summary>
	private Game_EnemyBorn enpEB = GameObject.Find("EnemyParent").GetComponent<Game_EnemyBorn>();
	private Game_StageInit bgSI = GameObject.Find("BGParent_Main").GetComponent<Game_StageInit>();
	private Game_WarpJudge bgWJ = GameObject.Find("BGParent_Main").GetComponent<Game_WarpJudge>();
	private SoundManager soundM = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();

	/// <summary>
	/// Outputs come only through the ret_ fields, since every parameter is a value copy changed
	/// locally. bghx_i and bghy_i need at least nine entries: four pairs of edge offsets and one
	/// single point.
	/// </summary>
	public void SpHitBG ( int num, float x, float y, float vx, float vy, float cvx, float cvy, GameObject lift, float px, float py, float w, float h, float[] bghx_i, float[] bghy_i ) {

		// Looked up on every call, even for non-player objects, so the player clone must exist
		// whenever this runs.
		Game_MyCtrl myCtrl = GameObject.Find ("My(Clone)").GetComponent<Game_MyCtrl> ();

		int i;
		// 0:vy=0 1:x+vx 2:x 3:vy=0 4:x+vx 5:x 6:pvy=0 7:pvx+vx 8:py 9:pvy=0 10:pvx+vx 11:py 12:vx+pvx>0,vy<0
		float[] bghx = new float[ 13 ] { Mathf.Ceil ( ( bghx_i[ 0 ] + bghx_i[ 1 ] ) / 2f ), bghx_i[ 0 ], bghx_i[ 1 ], Mathf.Ceil ( ( bghx_i[ 2 ] + bghx_i[ 3 ] ) / 2f ), bghx_i[ 2 ], bghx_i[ 3 ], Mathf.Ceil ( ( bghx_i[ 4 ] + bghx_i[ 5 ] ) / 2f ), bghx_i[ 4 ], bghx_i[ 5 ], Mathf.Ceil ( ( bghx_i[ 6 ] + bghx_i[ 7 ] ) / 2f ), bghx_i[ 6 ], bghx_i[ 7 ], bghx_i[ 8 ] };
		float[] bghy = new float[ 13 ] { Mathf.Ceil ( ( bghy_i[ 0 ] + bghy_i[ 1 ] ) / 2f ), bghy_i[ 0 ], bghy_i[ 1 ], Mathf.Ceil ( ( bghy_i[ 2 ] + bghy_i[ 3 ] ) / 2f ), bghy_i[ 2 ], bghy_i[ 3 ], Mathf.Ceil ( ( bghy_i[ 4 ] + bghy_i[ 5 ] ) / 2f ), bghy_i[ 4 ], bghy_i[ 5 ], Mathf.Ceil ( ( bghy_i[ 6 ] + bghy_i[ 7 ] ) / 2f ), bghy_i[ 6 ], bghy_i[ 7 ], bghy_i[ 8 ] };
		int[] bghpx = new int[ 13 ];
		int[] bghpy = new int[ 13 ];
		int[] bghpxa = new int[ 13 ];
		int[] bghpya = new int[ 13 ];
		// bghpx/bghpy are cells at the current position and bghpxa/bghpya after adding velocity.
		// Both are clamped to the field, so probes past an edge read the edge cell: x=-5 gives
		// floor(-0.2)=-1, clamped to 0. The lower and upper groups use the moved row with the
		// current column; the side groups use the moved column with the current row.
		for ( i = 0; i < 13; i ++ ) { //13... 0 1 2 3 4 5 6 7 8 9 10 11 12
			bghpx[ i ] = Mathf.FloorToInt ( Mathf.Min ( Mathf.Max ( 0, Mathf.Floor ( ( x + bghx[ i ] ) / 24f ) ), Game_StageInit.fldw - 1 ) );
			bghpy[ i ] = Mathf.FloorToInt ( Mathf.Min ( Mathf.Max ( 0, Mathf.Floor ( ( y + bghy[ i ] ) / 24f ) ), Game_StageInit.fldh - 1 ) );
			bghpxa[ i ] = Mathf.FloorToInt ( Mathf.Min ( Mathf.Max ( 0, Mathf.Floor ( ( x + vx + bghx[ i ] ) / 24f ) ), Game_StageInit.fldw - 1 ) );
			bghpya[ i ] = Mathf.FloorToInt ( Mathf.Min ( Mathf.Max ( 0, Mathf.Floor ( ( y + vy + bghy[ i ] ) / 24f ) ), Game_StageInit.fldh - 1 ) );
		}
		bool[] hitbg = new bool[ 4 ];
		bool[] hitupbg0 = new bool[ 3 ];
		bool[] hitbarbg0 = new bool[ 2 ];
		// && binds before ||, so this reads (player with GetShira0) or num 7, 8 or 9.
		if ( num < 0 && myCtrl.GetShira0 () || 7 <= num && num < 10 ) {
			// With integer division, (v+1)/2 is 1 only for v = 1 or 2. Every other fld value, 0
			// included, counts as solid in this mode: v=0 gives 0 and v=3 gives 2.
			if ( ( Game_StageInit.fld[ bghpya[ 0 ] * Game_StageInit.fldw + bghpx[ 0 ] ] + 1 ) / 2 != 1 || ( Game_StageInit.fld[ bghpya[ 1 ] * Game_StageInit.fldw + bghpx[ 1 ] ] + 1 ) / 2 != 1 || ( Game_StageInit.fld[ bghpya[ 2 ] * Game_StageInit.fldw + bghpx[ 2 ] ] + 1 ) / 2 != 1 ) { //(x方向+vx)範囲奥の判定
				hitbg[ 0 ] = true;
			}
			if ( ( Game_StageInit.fld[ bghpya[ 3 ] * Game_StageInit.fldw + bghpx[ 3 ] ] + 1 ) / 2 != 1 || ( Game_StageInit.fld[ bghpya[ 4 ] * Game_StageInit.fldw + bghpx[ 4 ] ] + 1 ) / 2 != 1 || ( Game_StageInit.fld[ bghpya[ 5 ] * Game_StageInit.fldw + bghpx[ 5 ] ] + 1 ) / 2 != 1 ) {
				hitbg[ 1 ] = true;
			}
			if ( ( Game_StageInit.fld[ bghpy[ 6 ] * Game_StageInit.fldw + bghpxa[ 6 ] ] + 1 ) / 2 != 1 || ( Game_StageInit.fld[ bghpy[ 7 ] * Game_StageInit.fldw + bghpxa[ 7 ] ] + 1 ) / 2 != 1 || ( Game_StageInit.fld[ bghpy[ 8 ] * Game_StageInit.fldw + bghpxa[ 8 ] ] + 1 ) / 2 != 1 ) {
				hitbg[ 2 ] = true;
			}
			if ( ( Game_StageInit.fld[ bghpy[ 9 ] * Game_StageInit.fldw + bghpxa[ 9 ] ] + 1 ) / 2 != 1 || ( Game_StageInit.fld[ bghpy[ 10 ] * Game_StageInit.fldw + bghpxa[ 10 ] ] + 1 ) / 2 != 1 || ( Game_StageInit.fld[ bghpy[ 11 ] * Game_StageInit.fldw + bghpxa[ 11 ] ] + 1 ) / 2 != 1 ) {
				hitbg[ 3 ] = true;
			}
		} else {
			// Here only fldhit value 1 is solid; value 2 is handled below as a floor that is solid
			// from above only.
			if ( Game_StageInit.fldhit[ bghpya[ 0 ] * Game_StageInit.fldw + bghpx[ 0 ] ] == 1 || Game_StageInit.fldhit[ bghpya[ 1 ] * Game_StageInit.fldw + bghpx[ 1 ] ] == 1 || Game_StageInit.fldhit[ bghpya[ 2 ] * Game_StageInit.fldw + bghpx[ 2 ] ] == 1 ) { //(x方向+vx)範囲奥の判定
				hitbg[ 0 ] = true;
			}
			if ( Game_StageInit.fldhit[ bghpya[ 3 ] * Game_StageInit.fldw + bghpx[ 3 ] ] == 1 || Game_StageInit.fldhit[ bghpya[ 4 ] * Game_StageInit.fldw + bghpx[ 4 ] ] == 1 || Game_StageInit.fldhit[ bghpya[ 5 ] * Game_StageInit.fldw + bghpx[ 5 ] ] == 1 ) {
				hitbg[ 1 ] = true;
			}
			if ( Game_StageInit.fldhit[ bghpy[ 6 ] * Game_StageInit.fldw + bghpxa[ 6 ] ] == 1 || Game_StageInit.fldhit[ bghpy[ 7 ] * Game_StageInit.fldw + bghpxa[ 7 ] ] == 1 || Game_StageInit.fldhit[ bghpy[ 8 ] * Game_StageInit.fldw + bghpxa[ 8 ] ] == 1 ) {
				hitbg[ 2 ] = true;
			}
			if ( Game_StageInit.fldhit[ bghpy[ 9 ] * Game_StageInit.fldw + bghpxa[ 9 ] ] == 1 || Game_StageInit.fldhit[ bghpy[ 10 ] * Game_StageInit.fldw + bghpxa[ 10 ] ] == 1 || Game_StageInit.fldhit[ bghpy[ 11 ] * Game_StageInit.fldw + bghpxa[ 11 ] ] == 1 ) {
				hitbg[ 3 ] = true;
			}
			// Uses the unclamped row so a probe outside the field doesn't pick up a one-way floor
			// from the clamped edge row.
			if ( 0 <= Mathf.Floor( ( y + vy + bghy[ 0 ] ) / 24f ) && Mathf.Floor ( ( y + vy + bghy[ 0 ] ) / 24f ) < Game_StageInit.fldh ) {
				if ( Game_StageInit.fldhit[ bghpya[ 0 ] * Game_StageInit.fldw + bghpx[ 0 ] ] == 2 || Game_StageInit.fldhit[ bghpya[ 1 ] * Game_StageInit.fldw + bghpx[ 1 ] ] == 2 || Game_StageInit.fldhit[ bghpya[ 2 ] * Game_StageInit.fldw + bghpx[ 2 ] ] == 2 ) {
					hitupbg0[ 0 ] = true;
				}
			}
			// Takes the row from the left group's moved probe but the columns of the lower group,
			// and tests fld value 1 there.
			if ( Game_StageInit.fld[ bghpya[ 6 ] * Game_StageInit.fldw + bghpx[ 0 ] ] == 1 || Game_StageInit.fld[ bghpya[ 6 ] * Game_StageInit.fldw + bghpx[ 1 ] ] == 1 || Game_StageInit.fld[ bghpya[ 6 ] * Game_StageInit.fldw + bghpx[ 2 ] ] == 1 ) {
				hitbarbg0[ 0 ] = true;
			}
		}
		// Leaving the field starts a warp, with y checked before x so a corner exit counts as
		// vertical. fldwp rows run in this order: upper-edge screens (fldw/17 of them), right-edge
		// screens (fldh/10), lower-edge screens, left-edge screens. A screen is 408 units (17
		// cells) wide and 240 (10 cells) tall.
		if ( num < 0 && !Game_WarpJudge.missf && !Game_WarpJudge.clearf ) {
			if ( y <= 0f ) {
				// With fldw=34 and fldh=20, x=500 exits downward through row 500/408 + 2 + 2 = 5.
				// The second entry becomes fldwp[5,1]*408 + 500%408 = fldwp[5,1]*408 + 92.
				Game_WarpJudge.warpp = new int[ 3 ] { Game_StageInit.fldwp[ Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( x ) ), Game_StageInit.fldw * 24 ) / 408 + Game_StageInit.fldw / 17 + Game_StageInit.fldh / 10, 0 ], Game_StageInit.fldwp[ Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( x ) ), Game_StageInit.fldw * 24 ) / 408 + Game_StageInit.fldw / 17 + Game_StageInit.fldh / 10, 1 ] * 408 + Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( x ) ), Game_StageInit.fldw * 24 ) % 408, -1 };
				Game_WarpJudge.gamef = 2;
				FadeChange.isFadeOut = true;
			} else if ( Game_StageInit.fldh * 24 <= y ) {
				Game_WarpJudge.warpp = new int[ 3 ] { Game_StageInit.fldwp[ Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( x ) ), Game_StageInit.fldw * 24 ) / 408, 0 ], Game_StageInit.fldwp[ Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( x ) ), Game_StageInit.fldw * 24 ) / 408, 1 ] * 408 + Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( x ) ), Game_StageInit.fldw * 24 ) % 408, 1 };
				Game_WarpJudge.gamef = 2;
				FadeChange.isFadeOut = true;
			} else if ( x <= 0 ) {
				// Side rows count screens from the top: fldh/10 - 1 - y/240. With fldh=20, y=300
				// gives 2-1-1 = 0.
				Game_WarpJudge.warpp = new int[ 3 ] { Game_StageInit.fldwp[ Game_StageInit.fldh / 10 - 1 - Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( y ) ), Game_StageInit.fldh * 24 ) / 240 + Game_StageInit.fldw * 2 / 17 + Game_StageInit.fldh / 10, 0 ], -1, Game_StageInit.fldwp[ Game_StageInit.fldh / 10 - 1 - Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( y ) ), Game_StageInit.fldh * 24 ) / 240 + Game_StageInit.fldw * 2 / 17 + Game_StageInit.fldh / 10, 1 ] * 240 + Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( y ) ), Game_StageInit.fldh * 24 ) % 240 };
				Game_WarpJudge.gamef = 2;
				FadeChange.isFadeOut = true;
			} else if ( Game_StageInit.fldw * 24 <= x ) {
				Game_WarpJudge.warpp = new int[ 3 ] { Game_StageInit.fldwp[ Game_StageInit.fldh / 10 - 1 - Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( y ) ), Game_StageInit.fldh * 24 ) / 240 + Game_StageInit.fldw / 17, 0 ], 1, Game_StageInit.fldwp[ Game_StageInit.fldh / 10 - 1 - Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( y ) ), Game_StageInit.fldh * 24 ) / 240 + Game_StageInit.fldw / 17, 1 ] * 240 + Mathf.Min ( Mathf.Max ( 0, Mathf.FloorToInt ( y ) ), Game_StageInit.fldh * 24 ) % 240 };
				Game_WarpJudge.gamef = 2;
				FadeChange.isFadeOut = true;
			}
		}
		// For num 12, the outermost columns act as walls even where the grid is open.
		if ( num == 12 ) {
			if ( x + bghx[ 6 ] <= 24 ) {
				hitbg[ 2 ] = true;
			}
			if ( ( Game_StageInit.fldw - 1 ) * 24 <= x + bghx[ 9 ] ) {
				hitbg[ 3 ] = true;
			}
		}
		// Snapping happens only when one side of a pair hits; if both the lower and upper groups
		// hit, y is left as it is.
		if ( hitbg[ 0 ] && !hitbg[ 1 ] ) {
			if ( num < 0 ) {
				if ( Game_StageInit.fld[ bghpya[ 0 ] * Game_StageInit.fldw + bghpx[ 0 ] ] == 4 || Game_StageInit.fld[ bghpya[ 1 ] * Game_StageInit.fldw + bghpx[ 1 ] ] == 4 || Game_StageInit.fld[ bghpya[ 2 ] * Game_StageInit.fldw + bghpx[ 2 ] ] == 4 ) {
					// Tiles with fld 4 hurt only when the player isn't invincible (GetMuteki ≤ 0)
					// and isn't already dying. On the last life the player dies instead and drops
					// the lift.
					if ( myCtrl.GetMuteki () <= 0 && myCtrl.GetDie () == 0 ) {
						Game_WarpJudge.mylife[ Game_WarpJudge.mychara ] -= 1;
						bgWJ.DrawGuage ();
						if ( Game_WarpJudge.mylife[ Game_WarpJudge.mychara ] > 0 ) {
							soundM.sePlay (12, 0.375f * Title_ButtonCtrl.sevol); //12 enemy dmg
							myCtrl.SetDamage (10);
							myCtrl.SetMuteki (134);
						} else {
							myCtrl.SetDie (1);
							lift = null;
						}
					}
				}
                // Character 1 with equip slot 2 starts a 21-count vertical timer on touching fld
                // 5, but only when neither timer is running and GetShira0 is off.
                if ( Game_WarpJudge.mychara == 1 && Game_WarpJudge.equip[ Game_WarpJudge.mychara, 2 ] && !myCtrl.GetShira0 () && myCtrl.GetShira2H () <= 0 && myCtrl.GetShira2V () <= 0 ) {
					if ( Game_StageInit.fld[ bghpya[ 0 ] * Game_StageInit.fldw + bghpx[ 0 ] ] == 5 || Game_StageInit.fld[ bghpya[ 1 ] * Game_StageInit.fldw + bghpx[ 1 ] ] == 5 || Game_StageInit.fld[ bghpya[ 2 ] * Game_StageInit.fldw + bghpx[ 2 ] ] == 5) { //1舞姫滑空
						soundM.sePlay (16, 0.375f * Title_ButtonCtrl.sevol);
						myCtrl.SetShira2V (21);
					}
				}
                // Re-evaluated on every call with a lower-edge hit, so standing on fld 6 keeps the
                // flag set and any other floor clears it.
                if ( Game_StageInit.fld[ bghpya[ 0 ] * Game_StageInit.fldw + bghpx[ 0 ] ] == 6 || Game_StageInit.fld[ bghpya[ 1 ] * Game_StageInit.fldw + bghpx[ 1 ] ] == 6 || Game_StageInit.fld[ bghpya[ 2 ] * Game_StageInit.fldw + bghpx[ 2 ] ] == 6 ) {
                    myCtrl.SetBarJumpStand ( true );
                } else {
                    myCtrl.SetBarJumpStand ( false );
                }
			}
			// num 0 turns back at ledges. If the probe at bghx_i[1] has no collision cell under
			// it, cvx becomes negative; otherwise, if the probe at bghx_i[0] has none, cvx becomes
			// positive.
			if ( num == 0 ) { //z⇔
				if ( Game_StageInit.fldhit[ bghpya[ 2 ] * Game_StageInit.fldw + bghpx[ 2 ] ] == 0 ) {
					cvx = -Mathf.Abs ( cvx );
					vx = cvx;
				} else if ( Game_StageInit.fldhit[ bghpya[ 1 ] * Game_StageInit.fldw + bghpx[ 1 ] ] == 0 ) {
					cvx = Mathf.Abs ( cvx );
					vx = cvx;
				}
			}
			// Puts the lower edge on the top of the cell row it reached. With y=50, vy=-5 and
			// bghy[0]=-12, 33/24 rounds up to 2, giving 48, so y=60. Later code zeroes vy for a
			// landing, so the final y stays 60.
			float by = Mathf.Ceil ( ( y + vy + bghy[ 0 ] ) / 24f ) * 24f - bghy[ 0 ]; 
			if ( vy <= 0 ) {
				y = by;
			}
		}
		if ( hitbg[ 1 ] && !hitbg[ 0 ] ) {
			if ( num < 0 ) {
				if ( Game_StageInit.fld[ bghpya[ 3 ] * Game_StageInit.fldw + bghpx[ 3 ] ] == 4 || Game_StageInit.fld[ bghpya[ 4 ] * Game_StageInit.fldw + bghpx[ 4 ] ] == 4 || Game_StageInit.fld[ bghpya[ 5 ] * Game_StageInit.fldw + bghpx[ 5 ] ] == 4 ) {
					if ( myCtrl.GetMuteki () <= 0 && myCtrl.GetDie () == 0 ) {
						Game_WarpJudge.mylife[ Game_WarpJudge.mychara ] -= 1;
						bgWJ.DrawGuage ();
						if ( Game_WarpJudge.mylife[ Game_WarpJudge.mychara ] > 0 ) {
							soundM.sePlay (12, 0.375f * Title_ButtonCtrl.sevol); //12 enemy dmg
							myCtrl.SetDamage (10);
							myCtrl.SetMuteki (134);
						} else {
							myCtrl.SetDie (1);
							lift = null;
						}
					}
				}
                if ( Game_WarpJudge.mychara == 1 && Game_WarpJudge.equip[ Game_WarpJudge.mychara, 2 ] && !myCtrl.GetShira0 () && myCtrl.GetShira2H () <= 0 && myCtrl.GetShira2V () <= 0 ) {
					if ( Game_StageInit.fld[ bghpya[ 3 ] * Game_StageInit.fldw + bghpx[ 3 ] ] == 5 || Game_StageInit.fld[ bghpya[ 4 ] * Game_StageInit.fldw + bghpx[ 4 ] ] == 5 || Game_StageInit.fld[ bghpya[ 5 ] * Game_StageInit.fldw + bghpx[ 5 ] ] == 5) { //1舞姫滑空
						soundM.sePlay (16, 0.375f * Title_ButtonCtrl.sevol);
						myCtrl.SetShira2V (21);
					}
				}
			}
			// Puts the upper edge on the bottom line of the reached cell (rounded down). Applied
			// only while not moving away downward.
			float by = Mathf.Floor ( ( y + vy + bghy[ 3 ] ) / 24f ) * 24f - bghy[ 3 ];
			if ( vy >= 0 ) {
				y = by;
			}
		}
		if ( hitbg[ 2 ] && !hitbg[ 3 ] ) {
			if ( num < 0 ) {
				if ( Game_StageInit.fld[ bghpy[ 6 ] * Game_StageInit.fldw + bghpxa[ 6 ] ] == 4 || Game_StageInit.fld[ bghpy[ 7 ] * Game_StageInit.fldw + bghpxa[ 7 ] ] == 4 || Game_StageInit.fld[ bghpy[ 8 ] * Game_StageInit.fldw + bghpxa[ 8 ] ] == 4 ) {
					if ( myCtrl.GetMuteki () <= 0 && myCtrl.GetDie () == 0 ) {
						Game_WarpJudge.mylife[ Game_WarpJudge.mychara ] -= 1;
						bgWJ.DrawGuage ();
						if ( Game_WarpJudge.mylife[ Game_WarpJudge.mychara ] > 0 ) {
							soundM.sePlay (12, 0.375f * Title_ButtonCtrl.sevol); //12 enemy dmg
							myCtrl.SetDamage (10);
							myCtrl.SetMuteki (134);
						} else {
							myCtrl.SetDie (1);
							lift = null;
						}
					}
				}
                if ( Game_WarpJudge.mychara == 1 && Game_WarpJudge.equip[ Game_WarpJudge.mychara, 2 ] && !myCtrl.GetShira0 () && myCtrl.GetShira2H () <= 0 && myCtrl.GetShira2V () <= 0 ) {
					if (Game_StageInit.fld[ bghpy[ 6 ] * Game_StageInit.fldw + bghpxa[ 6 ] ] == 5 || Game_StageInit.fld[ bghpy[ 7 ] * Game_StageInit.fldw + bghpxa[ 7 ] ] == 5 || Game_StageInit.fld[ bghpy[ 8 ] * Game_StageInit.fldw + bghpxa[ 8 ] ] == 5) { //1舞姫滑空
						soundM.sePlay (16, 0.375f * Title_ButtonCtrl.sevol);
						myCtrl.SetShira2H (21);
					}
				}
				// A left-wall contact while moving left lowers the wall-kick counter by one per
				// call; the right wall raises it, so its sign tells the last side touched.
				if ( vx <= 0 ) {
					myCtrl.SetWallKickWall ( myCtrl.GetWallKickWall () - 1 );
				}
			}
			// Same rounding-up snap as the lower edge, moving the left edge to the line just right
			// of the blocking cell.
			float bx = Mathf.Ceil ( ( x + vx + bghx[ 6 ] ) / 24f ) * 24f - bghx[ 6 ];
			if ( vx <= 0 ) {
				x = bx;
			}
		}
		if ( hitbg[ 3 ] && !hitbg[ 2 ] ) {
			if ( num < 0 ) {
				if ( Game_StageInit.fld[ bghpy[ 9 ] * Game_StageInit.fldw + bghpxa[ 9 ] ] == 4 || Game_StageInit.fld[ bghpy[ 10 ] * Game_StageInit.fldw + bghpxa[ 10 ] ] == 4 || Game_StageInit.fld[ bghpy[ 11 ] * Game_StageInit.fldw + bghpxa[ 11 ] ] == 4 ) {
					if ( myCtrl.GetMuteki () <= 0 && myCtrl.GetDie () == 0 ) {
						Game_WarpJudge.mylife[ Game_WarpJudge.mychara ] -= 1;
						bgWJ.DrawGuage ();
						if ( Game_WarpJudge.mylife[ Game_WarpJudge.mychara ] > 0 ) {
							soundM.sePlay (12, 0.375f * Title_ButtonCtrl.sevol); //12 enemy dmg
							myCtrl.SetDamage (10);
							myCtrl.SetMuteki (134);
						} else {
							myCtrl.SetDie (1);
							lift = null;
						}
					}
				}
                if ( Game_WarpJudge.mychara == 1 && Game_WarpJudge.equip[ Game_WarpJudge.mychara, 2 ] && !myCtrl.GetShira0 () && myCtrl.GetShira2H () <= 0 && myCtrl.GetShira2V () <= 0 ) {
					if ( Game_StageInit.fld[ bghpy[ 9 ] * Game_StageInit.fldw + bghpxa[ 9 ] ] == 5 || Game_StageInit.fld[ bghpy[ 10 ] * Game_StageInit.fldw + bghpxa[ 10 ] ] == 5 || Game_StageInit.fld[ bghpy[ 11 ] * Game_StageInit.fldw + bghpxa[ 11 ] ] == 5) { //1舞姫滑空
						soundM.sePlay (16, 0.375f * Title_ButtonCtrl.sevol);
						myCtrl.SetShira2H (21);
					}
				}
				if ( vx >= 0 ) {
					myCtrl.SetWallKickWall ( myCtrl.GetWallKickWall ( ) + 1 );
				}
			}
			float bx = Mathf.Floor ( ( x + vx + bghx[ 9 ] ) / 24f ) * 24f - bghx[ 9 ];
			if ( vx >= 0 ) {
				x = bx;
			}
		}
		// fldhit 2 floors count for num below 3, which includes the player. They catch a probe
		// only when the step crossed down into a new row, or when the probe sits in the top 6
		// units of a cell. For example, 43/6 floors to 7, and 7 % 4 = 3, so 43 lies in the band
		// 42–47 just under 48.
		if ( hitupbg0[ 0 ] && num < 3 ) {
			if ( Mathf.Floor ( ( y + vy + bghy[ 0 ] ) / 24f ) * 24f < Mathf.Floor ( ( y + bghy[ 0 ] ) / 24f ) * 24f || Mathf.FloorToInt ( ( y + vy + bghy[ 0 ] ) / 6f ) % 4 == 3 ) {
				if ( num == 0 ) { //z⇔
					if ( Game_StageInit.fldhit[ bghpya[ 2 ] * Game_StageInit.fldw + bghpx[ 2 ] ] == 0 ) {
						cvx = -Mathf.Abs ( cvx );
						vx = cvx;
					} else if ( Game_StageInit.fldhit[ bghpya[ 1 ] * Game_StageInit.fldw + bghpx[ 1 ] ] == 0 ) {
						cvx = Mathf.Abs ( cvx );
						vx = cvx;
					}
				}
				float by = Mathf.Ceil ( ( y + vy + bghy[ 0 ] ) / 24f ) * 24f - bghy[ 0 ];
				if ( vy <= 0 ) {
					y = by;
				}
				// hitupbg0[1] marks a landing that actually took, as opposed to [0], which only
				// saw the tile.
				hitupbg0[ 1 ] = true;
			}
		}
		if ( hitbarbg0[ 0 ] && num < 0 ) {
			// Unlike the floor snap, this stops one unit below the cell line, so the player hangs
			// just under the bar row.
			float by = Mathf.Ceil ( ( y + vy + bghy[ 6 ] ) / 24f ) * 24f - bghy[ 6 ] - 1f;
			if ( vy <= 0 ) {
				y = by;
			}
			hitbarbg0[ 1 ] = true;
		}
		//kiga
		if ( num < 0 ) {
            // Character 0 with equip slot 0 latches onto fld 3 cells when no kiga state is active.
            // It is tried first at probe 12 while falling, then at the moved upper-centre probe.
            if( Game_WarpJudge.mychara == 0 && Game_WarpJudge.equip [ Game_WarpJudge.mychara, 0 ] && !myCtrl.GetKiga0 () && myCtrl.GetKiga1 () <= 0 && !myCtrl.GetKiga3 ()) {
                if ( Game_StageInit.fld[ bghpya[ 12 ] * Game_StageInit.fldw + bghpxa[ 12 ] ] == 3 && vy < 0 ) {
                    soundM.sePlay (14, 0.375f * Title_ButtonCtrl.sevol);
                    // Centres on the cell: 100/24 floors to 4, giving 96 + 12 = 108. All velocity
                    // and the lift are cleared so the player stays there.
                    x = Mathf.Floor ( ( x + vx + bghx[ 12 ] ) / 24f ) * 24f + 12f;
                    y = Mathf.Floor ( ( y + vy + bghy[ 12 ] ) / 24f ) * 24f + 12f;
                    myCtrl.SetKiga0 (true);
                    lift = null;
                    cvx = 0;
                    vx = 0;
                    cvy = 0;
                    vy = 0;
                } else if ( Game_StageInit.fld[ bghpya[ 3 ] * Game_StageInit.fldw + bghpxa[ 3 ] ] == 3 ) {
                    soundM.sePlay (14, 0.375f * Title_ButtonCtrl.sevol);
                    x = Mathf.Floor ( ( x + vx + bghx[ 3 ] ) / 24f ) * 24f + 12f;
                    y = Mathf.Floor ( ( y + vy + bghy[ 3 ] ) / 24f ) * 24f + 12f;
                    myCtrl.SetKiga0 (true);
                    lift = null;
                    cvx = 0;
                    vx = 0;
                    cvy = 0;
                    vy = 0;
                }
			}
		}
		//jump
		if ( num < 0 ) {
			// Becomes airborne only when nothing under it supports it: no floor, one-way floor,
			// bar or lift.
			if ( myCtrl.GetJump () == 0 && !hitbg[ 0 ] && !hitupbg0[ 1 ] && !hitbarbg0[ 1 ] && lift == null ) {
				myCtrl.SetJump (1);
			}
			// On the landing call Jump is still 1 here, so a BarJumpStand set above is cleared and
			// only holds from the next landing call.
			if ( myCtrl.GetJump () == 1 ) {
				myCtrl.SetBarJumpStand (false);
			}
			// Landing: the landing sound plays only when coming down from jump state 1. It resets
			// the jump and kiga states and the lift, and zeroes vertical velocity so the snapped y
			// stays put.
			if ( hitbg[ 0 ] || hitupbg0[ 1 ] ) {
				if ( !hitbg[ 1 ] && vy < 0 ) {
					if ( myCtrl.GetJump () == 1 ) {
						soundM.sePlay (9, 0.375f * Title_ButtonCtrl.sevol);
					}
					myCtrl.SetJump (0);
					if ( myCtrl.GetKiga1 () == 1 ) {
						myCtrl.SetKiga1 (0);
					}
					myCtrl.SetKiga3 (false);
					myCtrl.SetUpFloorFlug (false);
					lift = null;
					cvy = 0;
					vy = 0;
				}
			}
			// Only vy is cleared on a head hit; cvy is returned unchanged.
			if ( hitbg[ 1 ] && !hitbg[ 0 ] && vy > 0 ) {
				vy = 0;
			}
			if ( hitbg[ 2 ] && !hitbg[ 3 ] && vx < 0 ) {
				cvx = 0;
				vx = 0;
			}
			if ( hitbg[ 3 ] && !hitbg[ 2 ] && vx > 0 ) {
				cvx = 0;
				vx = 0;
			}
			// Hanging on a bar is jump state 2, with its own sound when coming from a jump.
			if ( hitbarbg0[ 1 ] && vy < 0 ) {
				if ( myCtrl.GetJump () == 1 ) {
					soundM.sePlay (11, 0.375f * Title_ButtonCtrl.sevol);
				}
				myCtrl.SetJump (2);
				if ( myCtrl.GetKiga1 () == 1 ) {
					myCtrl.SetKiga1 (0);
				}
				myCtrl.SetKiga3 (false);
				myCtrl.SetUpFloorFlug (false);
				lift = null;
				cvy = 0;
				vy = 0;
			}
		} else {
			if ( num == 6 || num == 9 ) { //plant, caterpillar
				// num 6 and 9 stop on each axis that runs into a wall.
				if ( ( hitbg[ 0 ] && !hitbg[ 1 ] && vy < 0 ) || ( hitbg[ 1 ] && !hitbg[ 0 ] && vy > 0 ) ) {
					cvy = 0;
					vy = 0;
				}
				if ( ( hitbg[ 2 ] && !hitbg[ 3 ] && vx < 0 ) || ( hitbg[ 3 ] && !hitbg[ 2 ] && vx > 0 ) ) {
					cvx = 0;
					vx = 0;
				}
			} else if ( num == 3 || num == 7 || num == 8 ) { //red, shell, dash
				// num 3, 7 and 8 reverse both the stored and applied velocity on any blocking
				// contact, including one-way floors.
				if ( ( ( ( hitbg[ 0 ] || hitupbg0[ 1 ] ) && !hitbg[ 1 ] && vy < 0 ) || ( hitbg[ 1 ] && !hitbg[ 0 ] && vy > 0 ) ) ) {
					cvy = -cvy;
					vy = cvy;
				}
				if ( ( ( hitbg[ 2 ] && !hitbg[ 3 ] && vx < 0 ) || ( hitbg[ 3 ] && !hitbg[ 2 ] && vx > 0 ) ) ) {
					cvx = -cvx;
					vx = cvx;
				}
			} else if ( num == 14 ) { //wind
				// Any contact gives num 14 a fixed cvx of 100 and stops its applied vx.
				if ( hitbg[ 0 ] || hitbg[ 1 ] || hitbg[ 2 ] || hitbg[ 3 ] ) {
					cvx = 100f;
					vx = 0;
				}
			} else {
				// All other kinds stop on floors and ceilings and turn around at walls.
				if ( hitbg[ 0 ] || hitupbg0[ 1 ] ) {
					if ( !hitbg[ 1 ] && vy < 0 ) {
						lift = null;
						cvy = 0;
						vy = 0;
					}
				}
				if ( hitbg[ 1 ] && !hitbg[ 0 ] && vy > 0 ) {
					vy = 0;
				}
				if ( hitbg[ 2 ] && !hitbg[ 3 ] && vx < 0 ) {
					cvx = -cvx;
					vx = cvx;
				}
				if ( hitbg[ 3 ] && !hitbg[ 2 ] && vx > 0 ) {
					cvx = -cvx;
					vx = cvx;
				}
			}
		}
		// The move is applied after snapping and after the velocity changes, so a landing adds
		// nothing to the snapped y.
		x += vx;
		y += vy;
		ret_x = x;
		ret_y = y;
		ret_cvx = cvx;
		ret_cvy = cvy;
		ret_lift = lift;
        // The first flag counts a one-way floor as ground, so callers see one landing flag for
        // both kinds; the second is a wall on either side.
        ret_vhrec = new bool[]{ hitbg [ 0 ] || hitupbg0 [ 1 ], hitbg [ 2 ] || hitbg [ 3 ] };
	}

	/// <summary>
	/// Scans every cell touched by the w × h rectangle centred on x, y; cells outside the field are
	/// skipped rather than clamped. For x=60 and w=20 it checks columns 50/24 → 2 through 70/24 →
	/// 2, so only column 2.
	/// </summary>
	public void SmashBlock ( float x, float y, float w, float h ) {

		int i, j, k;
		bool smashf = false;
		bool smashn = false;

		for ( i = Mathf.FloorToInt ( ( y - h / 2 ) / 24f ); i <= Mathf.FloorToInt ( ( y + h / 2 ) / 24f ); i ++ ) {
			for ( j = Mathf.FloorToInt ( ( x - w / 2 ) / 24f ); j <= Mathf.FloorToInt ( ( x + w / 2 ) / 24f ); j ++ ) {
				// Only fld value 5 breaks. This method doesn't write fld itself: it spawns a type
				// 15 object carrying the character index plus four type 16 objects numbered 0–3 at
				// the cell centre, and queues the change {column, row, 0, 1} in l_fldch.
				if ( 0 <= i && i < Game_StageInit.fldh && 0 <= j && j < Game_StageInit.fldw && Game_StageInit.fld[ i * Game_StageInit.fldw + j ] == 5 ) {
					smashf = true;
                    enpEB.EnemyBorn (-1, 15, j * 24f + 12f, i * 24f + 12f, null, new float[]{0, 0, 0, Game_WarpJudge.mychara});
					smashn = true;
					Game_StageInit.l_fldch.Add ( new int[ 4 ] { j, i, 0, 1 } );
					for ( k = 0; k < 4; k ++ ) {
                        enpEB.EnemyBorn (-1, 16, j * 24f + 12f, i * 24f + 12f, null, new float[]{k});
					}
				}
			}
		}
		// The sound plays once per call, however many cells broke.
		if ( smashn ) {
			soundM.sePlay (21, 0.28125f * Title_ButtonCtrl.sevol);
		}
		ret_smashf = smashf;
	}

}
