/*
 * Drifts a debris sprite 0.015 units per frame toward angle (clh*2+1)*22.5°, switching its sprite
 * every 3 frames, and destroys it after 12 frames.
 */
using UnityEngine;

public class TitleSel_ClashCtrl : MonoBehaviour {
	//クラッシュスクリプト
	//■変数宣言
	public int clh;	//タイプナンバー
	private int anit;	//動画ナンバー
	public Sprite[] Chr;	//画像
	
	//■初期設定
	void Start () {
		anit = -1;
	}
	
	//■更新
	void Update () {
		anit++;
		if (anit >= 6 * 2) {
			Destroy(this.gameObject);
		} else {
			// clh 0 gives 22.5°, and clh 1 gives 67.5°.
			transform.position = new Vector3(transform.position.x + Mathf.Cos((clh * 2 + 1) * 22.5f * (Mathf.PI / 180)) * 0.015f,
											transform.position.y + Mathf.Sin((clh * 2 + 1) * 22.5f * (Mathf.PI / 180)) * 0.015f, 0);
			GetComponent<SpriteRenderer>().sprite = Chr[anit / 3];
		}
	}
}
