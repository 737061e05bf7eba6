/*
 * Reads six buttons for one player each frame and turns them into static held, just-pressed and
 * just-released flags in btn. On iOS and Android the buttons come from touches; elsewhere they
 * come from configured keys and pad axes. itsbtno keeps the previous frame's state so the press
 * and release edges can be found.
 */
using UnityEngine;

public class Game_GetButton : MonoBehaviour {
	private bool itsf;
	private bool[,] itsbtnf=new bool[1,6];
	private bool[,] itsbtno=new bool[1,6];
	private int itc;
	private float itx;
	private float ity;
	public  LayerMask[] ckLM;
	private Vector2 tp;
	private Collider2D col;
	private KeyCodeSetter configKCS=new KeyCodeSetter();
	private SoundManager soundM;
	public static bool[,,] btn=new bool[1,3,6];
	// Use this for initialization
	void Start () {
		itsf=Application.platform==RuntimePlatform.IPhonePlayer || Application.platform==RuntimePlatform.Android;
		soundM=GameObject.Find("SoundManager").GetComponent<SoundManager>();
	}
	
	// Update is called once per frame
	void Update () {
		int i,j;
		if(itsf){
			for(i=0;i<1;i++){
				for(j=0;j<6;j++){
					itsbtnf[i,j]=false;
				}
			}
			itc=Input.touchCount;
			for(i=0;i<itc;i++){
				itx=Input.touches[i].position.x;
				ity=Input.touches[i].position.y;
				// Each touch is mapped to world space and tested against all six layer masks. One
				// touch can set several buttons, and several touches on one button still set it
				// only once.
				tp=Camera.main.ScreenToWorldPoint(new Vector3(itx,ity,0));
				col=Physics2D.OverlapPoint(tp,ckLM[0]);
				if(col!=null){
					itsbtnf[0,0]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[1]);
				if(col!=null){
					itsbtnf[0,1]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[2]);
				if(col!=null){
					itsbtnf[0,2]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[3]);
				if(col!=null){
					itsbtnf[0,3]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[4]);
				if(col!=null){
					itsbtnf[0,4]=true;
				}
				col=Physics2D.OverlapPoint(tp,ckLM[5]);
				if(col!=null){
					itsbtnf[0,5]=true;
				}
			}
		}
		else{
			for(i=0;i<1;i++){
				// The pad number is padconf[i,0]/20 plus one, so a value of 25 reads axes "Y_2P"
				// and "X_2P". Indices 0 and 1 take the positive and negative vertical axis, and 2
				// and 3 the negative and positive horizontal axis.
				itsbtnf[i,0]=Input.GetKey(configKCS.KNumToKey(Title_ButtonCtrl.keyconf[i,0])) || Input.GetAxisRaw("Y_"+((Title_ButtonCtrl.padconf[i,0]/20)+1).ToString()+"P")>0;
				itsbtnf[i,1]=Input.GetKey(configKCS.KNumToKey(Title_ButtonCtrl.keyconf[i,1])) || Input.GetAxisRaw("Y_"+((Title_ButtonCtrl.padconf[i,0]/20)+1).ToString()+"P")<0;
				itsbtnf[i,2]=Input.GetKey(configKCS.KNumToKey(Title_ButtonCtrl.keyconf[i,2])) || Input.GetAxisRaw("X_"+((Title_ButtonCtrl.padconf[i,0]/20)+1).ToString()+"P")<0;
				itsbtnf[i,3]=Input.GetKey(configKCS.KNumToKey(Title_ButtonCtrl.keyconf[i,3])) || Input.GetAxisRaw("X_"+((Title_ButtonCtrl.padconf[i,0]/20)+1).ToString()+"P")>0;
				for(j=0;j<2;j++){
					itsbtnf[i,j+4]=Input.GetKey(configKCS.KNumToKey(Title_ButtonCtrl.keyconf[i,j+4])) || Input.GetKey(configKCS.PNumToKey(Title_ButtonCtrl.padconf[i,j]));
				}
			}
		}
		for(i=0;i<1;i++){
			for(j=0;j<6;j++){
				// A button held for three frames and then released is pressed only on the first
				// frame, held on all three, and released only on the following frame.
				if(itsbtnf[i,j]){
					btn[i,0,j]=true;
					btn[i,1,j]=!itsbtno[i,j];
					btn[i,2,j]=false;
					itsbtno[i,j]=true;
				}
				else{
					btn[i,0,j]=false;
					btn[i,1,j]=false;
					btn[i,2,j]=itsbtno[i,j];
					itsbtno[i,j]=false;
				}
			}
		}
	}
}
