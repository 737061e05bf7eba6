/*
 * Puts one background tile on screen by giving this object's SpriteRenderer the chosen sprite and
 * tint.
 */
using UnityEngine;

public class BGChip : MonoBehaviour
{
    // チップ設置
    public void SetChip(Sprite chr, Color clr) {
        GetComponent<SpriteRenderer>().sprite = chr;
        GetComponent<SpriteRenderer>().color = clr;
    }
}
