/*
 * Builds a grid of tile objects under this transform and manages it. ChangeScr loads the 40
 * sprites of a pattern number and instantiates one BGChip prefab per cell. SetChip and FillChip
 * then assign a sprite and tint to cells. OfsBG moves the grid and keeps only the tiles inside a
 * fixed view window active, and PrioBG sets the drawing order. Cells are addressed through the
 * width from the last ChangeScr, so ChangeScr must run before SetChip, FillChip or PrioBG.
 */
using System;
using UnityEngine;

public class BGParent : MonoBehaviour
{
    private int bgp = -1;
    /// <summary>
    /// Cells are stored row by row: cell (x, y) is at y*bgw+x, so with bgw 200 the cell x=3, y=2
    /// sits at 403. The array holds 16383 cells.
    /// </summary>
    private GameObject[] chipGO = new GameObject[128*128-1];
    /// <summary>
    /// Caches each cell's active state, so OfsBG calls SetActive only when a tile crosses the view
    /// edge.
    /// </summary>
    bool[] chipGO_en = new bool[128*128-1];
    private Sprite[] Chr = new Sprite[40];
    private int bgw, bgh;

    // BG初期化
    public void ChangeScr(int w, int h, int p) {
        int i, j;
        GameObject tmpChipGO = null;

        // 背景パターン切り替え
        if (bgp != p) {
            Sprite[] BackChr;
            // Sprites reload only when the pattern number changes. For p=9 this looks in backg_09
            // and sets Chr[i] to the sprite named backg_09_i, or to null if no sprite has that
            // name.
            BackChr = Resources.LoadAll<Sprite>("Images/gbackg/backg_" + p.ToString("D2") + "/");
			for (i=0;i<40;i++) {
			    Chr[i] = Array.Find<Sprite>(BackChr, sprite => sprite.name == "backg_" + p.ToString("D2") + "_" + i.ToString());
			}
        }

        // BGクリア
        ClrBG();

		for (i=0;i<h;i++) {
            for (j=0;j<w;j++) {

			    GameObject resource = Resources.Load("Prefabs/BGChip") as GameObject;
			    // Tiles sit 0.24 units apart (24 at scale 0.01), and row 0 is at the bottom.
			    Vector3 pos = new Vector3(j * 0.01f * 24, i * 0.01f * 24, 0);
			    tmpChipGO = Instantiate(resource);
                tmpChipGO.name = "BGChip_" + i.ToString() + "_" + j.ToString();
			    tmpChipGO.transform.parent = this.transform;
			    tmpChipGO.transform.localPosition = pos;
			    tmpChipGO.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			    chipGO[i*w+j] = tmpChipGO;
                chipGO_en[i*w+j] = chipGO[i*w+j].activeSelf;
            }
		}

        bgw = w;
        bgh = h;
        bgp = p;
    }

    // チップ変更
    public void SetChip(int x, int y, int num, float tr, float tg, float tb) {
        chipGO[y*bgw+x].GetComponent<BGChip>().SetChip(Chr[num], new Color(tr, tg, tb, 1));
    }

    // チップ矩形変更
    public void FillChip(int sx, int sy, int ex, int ey, int num, float tr, float tg, float tb) {
        int i, j;
        for (i = sy; i <= ey; i++) {
            for (j = sx; j <= ex; j++) {
                SetChip(j, i, num, tr, tg, tb);
            }
        }
    }

    // BGクリア
    public void ClrBG() {
        int i, j;
        for (i = 0; i < bgh; i++) {
            for (j = 0; j < bgw; j++) {
                chipGO[i*bgw+j].SetActive(false);
                Destroy(chipGO[i*bgw+j]);
            }
		}
    }

    // BGオフセット
    public void OfsBG(Vector3 pos) {
        int i, j;
        transform.position = pos;
        for (i = 0; i < bgh; i++) {
            for (j = 0; j < bgw; j++) {
                float chipx = pos.x + j*(0.01f*24);
                float chipy = pos.y + i*(0.01f*24);
                if (chipGO_en[i*bgw+j]) {
                    // The view window runs from x -2.24 to just below 2.0 and from y -1.44 to just
                    // below 1.2, tested at each tile's position.
                    if (chipx < -2.24f || 2.0f <= chipx || chipy < -0.01f*24*6 || 0.01f*24*5 <= chipy) {
                        chipGO[i*bgw+j].SetActive(false);
                        chipGO_en[i*bgw+j] = false;
                    }
                } else {
                    if (-2.24f <= chipx && chipx < 2.0f && -0.01f*24*6 <= chipy && chipy < 0.01f*24*5) {
                        chipGO[i*bgw+j].SetActive(true);
                        chipGO_en[i*bgw+j] = true;
                    }
                }
            }
        }
    }

    // BG優先度
    public void PrioBG(int prio) {
        int i, j;
        for (i = 0; i < bgh; i++) {
            for (j = 0; j < bgw; j++) {
                chipGO[i*bgw+j].GetComponent<SpriteRenderer>().sortingOrder = prio;
            }
        }
    }
    public void PrioBG_S43(int prio) {
        int i, j;
        for (i = 0; i < bgh; i++) {
            // Only columns 186 to 188 of each row change, so the grid must be wider than 188
            // cells.
            for (j = 186; j <= 188; j++) {
                chipGO[i*bgw+j].GetComponent<SpriteRenderer>().sortingOrder = prio;
            }
        }
    }
}
