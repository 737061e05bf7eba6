/*
 * Builds a static sprite table once and keeps it for all instances. It spawns enemy prefabs as
 * children of this object, removes them as a group, and picks each enemy's sprites from the table.
 * Each frame, unless paused, it also counts down timers kept in Game_StageInit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class Game_EnemyBorn : MonoBehaviour
{
    /// <summary>
    /// Seventeen entries, indexed by num in ChrPreset. Entries 0–9 hold en_ sprites, 10 holds
    /// it_0–27, 11 holds ca_, 12 holds bo_ then fb_, 13 holds a single null, 14 and 15 hold ef00_
    /// and 16 holds ef01_0–25.
    /// </summary>
    public static List<Sprite[]> b_Chr = new List<Sprite[]>(17);
    
    SoundManager soundM;
    
    void Awake()
    {
        // The static list is filled only once, so later instances and reloaded scenes reuse the
        // sprites already found.
        if(b_Chr.Count == 0)
        {
            var loadSprite = Resources.LoadAll<Sprite>("Images/gchara/en/");
            Sprite[] arraySprite = new Sprite[3];
            // Array.Find runs right away inside the loop, so each lambda sees the current i. A
            // sprite whose name is not found is left null.
            for(int i = 0; i < 3; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("en_" + i.ToString()));
            b_Chr.Add(arraySprite);
            arraySprite = new Sprite[2];
            for(int i = 0; i < 2; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("en_" + (i * 2 + 1).ToString()));
            b_Chr.Add(arraySprite);
            arraySprite = new Sprite[2];
            for(int i = 0; i < 2; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("en_" + (i + 4).ToString()));
            b_Chr.Add(arraySprite);
            arraySprite = new Sprite[2];
            for(int i = 0; i < 2; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("en_" + (i + 6).ToString()));
            b_Chr.Add(arraySprite);
            arraySprite = new Sprite[2];
            for(int i = 0; i < 2; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("en_" + (i + 8).ToString()));
            b_Chr.Add(arraySprite);
            // Entries 4–6 share one array, as do entries 7–9, so changing an element of one
            // changes all three.
            b_Chr.Add(arraySprite);
            b_Chr.Add(arraySprite);//……ぷらくとす8～10
            arraySprite = new Sprite[2];
            for(int i = 0; i < 2; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("en_" + (i + 10).ToString()));
            b_Chr.Add(arraySprite);
            b_Chr.Add(arraySprite);
            b_Chr.Add(arraySprite);//……れいらひる11～13
            
            loadSprite = Resources.LoadAll<Sprite>("Images/gchara/it/");
            arraySprite = new Sprite[28];
            for(int i = 0; i < 28; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("it_" + i.ToString()));
            b_Chr.Add(arraySprite);//アイテム
            
            loadSprite = Resources.LoadAll<Sprite>("Images/gchara/ca/");
            arraySprite = new Sprite[2];
            for(int i = 0; i < 2; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ca_" + i.ToString()));
            b_Chr.Add(arraySprite);
            loadSprite = Resources.LoadAll<Sprite>("Images/gchara/bo/");
            arraySprite = new Sprite[14];
            for(int i = 0; i < 7; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("bo_" + i.ToString()));
            loadSprite = Resources.LoadAll<Sprite>("Images/gchara/fb/");
            for(int i = 0; i < 7; i++) arraySprite[i + 7] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("fb_" + i.ToString()));
            b_Chr.Add(arraySprite);//ダウンしたシラカネ
            b_Chr.Add(new Sprite[1]);//表示移行用ダミー
            
            loadSprite = Resources.LoadAll<Sprite>("Images/gchara/ef00/");
            arraySprite = new Sprite[10];
            // Index pairs: slots 0–7 take ef00_2/4, 7/9, 12/14 and 17/19, and slots 8 and 9 take
            // ef00_0 and ef00_20. ChrPreset case 14 reads them two at a time, so cl 0 to 4 are
            // valid.
            for(int i = 0; i < 4; i++)
            {
                arraySprite[i * 2] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ef00_" + (i * 5 + 2).ToString()));
                arraySprite[i * 2 + 1] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ef00_" + (i * 5 + 4).ToString()));
            }
            arraySprite[8] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ef00_0"));
            arraySprite[9] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ef00_20"));
            b_Chr.Add(arraySprite);//ルナティック
            arraySprite = new Sprite[16];
            // Four frames per group: ef00_0–3, 5–8, 10–13 and 15–18, read by ChrPreset case 15
            // with cl 0 to 3.
            for(int i = 0; i < 4; i++)
            {
                arraySprite[i * 4] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ef00_" + (i * 5).ToString()));
                arraySprite[i * 4 + 1] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ef00_" + (i * 5 + 1).ToString()));
                arraySprite[i * 4 + 2] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ef00_" + (i * 5 + 2).ToString()));
                arraySprite[i * 4 + 3] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ef00_" + (i * 5 + 3).ToString()));
            }
            b_Chr.Add(arraySprite);//DeathStar
            
            loadSprite = Resources.LoadAll<Sprite>("Images/gchara/ef01/");
            arraySprite = new Sprite[26];
            for(int i = 0; i < 26; i++) arraySprite[i] = Array.Find(loadSprite, (Sprite sprite) => sprite.name.Equals("ef01_" + i.ToString()));
            b_Chr.Add(arraySprite);//アルカデュ
        }
    }
    
    void Start()
    {
        soundM = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }
    
    void Update()
    {
        if(!Game_WarpJudge.pausef)
        {
            for(int i = 0; i < Game_StageInit.fldenc; i++)
            {
                // Counts down only entries whose fldenf flag is false, stops at zero, and freezes
                // while paused.
                if(!(Game_StageInit.fldenf[i]) && Game_StageInit.fldenrc[i] > 0) Game_StageInit.fldenrc[i]--;
            }
        }
    }
    
    public GameObject EnemyBorn(int id, int num, float x, float y, GameObject parent, float[] settei)
    {
        GameObject enemy = Instantiate(Resources.Load("Prefabs/Enemy") as GameObject);
        // Parenting under this object lets DestroyEnemys find the enemy; the parent argument goes
        // only to EBorn.
        enemy.transform.parent = transform;
        enemy.GetComponent<Game_EnemyCtrl>().EBorn(id, num, x, y, parent, settei);
        return enemy;
    }
    
    public void DestroyEnemys()
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink inside the
        // loop and every child is visited.
        for(int i = 0; i < this.transform.childCount; i++) Destroy(this.transform.GetChild(i).gameObject);
    }
    
    /// <summary>
    /// Returns the sprites for table entry num, with cl choosing a slice for the entries that hold
    /// several variants.
    /// </summary>
    public Sprite[] ChrPreset(int num, int cl)
    {
        switch(num)
        {
        case 10:
            if(cl < 6)
            {
                // Items: cl under 6 gives the pair at cl*2, cl 6 to 12 all give it_12 and it_13,
                // and cl 19 and above give it_26 and it_27.
                return new Sprite[] {b_Chr[num][cl * 2], b_Chr[num][cl * 2 + 1]};
            }
            else if(cl < 13)
            {
                return new Sprite[] {b_Chr[num][12], b_Chr[num][13]};
            }
            else if(cl < 19)
            {
                // For example, cl 15 gives (15 - 6) × 2 = 18, so the result is it_18 and it_19.
                return new Sprite[] {b_Chr[num][(cl - 6) * 2], b_Chr[num][(cl - 6) * 2 + 1]};
            }
            else
            {
                return new Sprite[] {b_Chr[num][26], b_Chr[num][27]};
            }
        case 12:
            if(cl == 8)
            {
                // cl 8 selects the seven fb_ frames and any other cl selects the seven bo_ frames.
                return new Sprite[] {b_Chr[num][7], b_Chr[num][8], b_Chr[num][9], b_Chr[num][10], b_Chr[num][11], b_Chr[num][12], b_Chr[num][13]};
            }
            else
            {
                return new Sprite[] {b_Chr[num][0], b_Chr[num][1], b_Chr[num][2], b_Chr[num][3], b_Chr[num][4], b_Chr[num][5], b_Chr[num][6]};
            }
        case 14:
            return new Sprite[] {b_Chr[num][cl * 2], b_Chr[num][cl * 2 + 1]};
        case 15:
            return new Sprite[] {b_Chr[num][cl * 4], b_Chr[num][cl * 4 + 1], b_Chr[num][cl * 4 + 2], b_Chr[num][cl * 4 + 3]};
        case 16:
            // Pairs from ef01, so cl runs 0 to 12.
            return new Sprite[] {b_Chr[num][cl * 2], b_Chr[num][cl * 2 + 1]};
        default:
            // Returns the stored array itself, so a caller writing into it changes the shared
            // table.
            return b_Chr[num];
        }
    }
}
