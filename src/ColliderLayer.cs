/*
 * Builds and animates one ring layer made of iGround_MaxLen child segments named groundCir0
 * onward, each typed by its tag and material as normal, untouchable, hole, hit, super or slow.
 * CreatOneLayerGround_All generates a pattern in a fixed order: all normal, then runs of holes,
 * then untouchable segments picked from the solid ones, then at most one super or slow segment,
 * then a coin over a hole in mode 2. Each step narrows the index lists that the next step reads.
 * Difficulty comes from comparing layerOffset + layerIndex with ColliderGroup's LEVEL_layerNum
 * thresholds. copyAllData clones another layer's pattern by reading its tags, and FallAround and
 * RemoveSelf drive the falling copies that ColliderGroup creates.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Object = UnityEngine.Object;

public class ColliderLayer : MonoBehaviour {
	public int MinUntouchAreaNum;
	/// <summary>
	/// Random.Range on ints excludes its upper bound, so each Max is one past the largest value
	/// drawn; with the defaults 1 and 3, a layer gets one or two hole runs.
	/// </summary>
	public int MaxVoidAreakNum = 3;
	public int MinVoidAreakNum = 1;
	public int MaxVoidBlockNum = 3;
	public int MinVoidBlockNum = 1;
	public int MaxVoidDistanceNum = 3;
	public int MinVoidDistanceNum = 2;		
	public int MaxUntouchAreaNum = 4;
	
	public Material normalMesh;
	public Material untouchMesh;
	public Material hitMesh;
	public Material supperMesh;
	public Material slowMesh;

	//用于表明碰撞组的状态
	public enum GroundCollState
	{
		STATAE_INIT = 0,//初始状态 
		STATE_USE = 1,//正常使用
		STATE_WAIT = 2,//等待操作状态
		STATE_OPER = 3,//操作状态
		STATE_HIT = 4,//被碰到状态
		STATE_SUPPER = 5, //超级状态
		STATE_SLOW = 6, //慢速状态
	};

	//碰撞层的种类
	public enum GroundCollType
	{
		normail = 0,//未使用碰撞层
		untouch, //不可访问碰撞层
		avoid,//可规避碰撞层
		hit,//已被碰撞过的碰撞层
		supper, //超级碰撞层
		slow,    //Slow碰撞层
	}


	/// <summary>
	/// Listed in the same order as GroundCollType, so tag index and enum value match; copyAllData
	/// relies on this to read a segment's type back from its tag.
	/// </summary>
	private static string[] gstr_GroundCollTag = {"ground_collNormal","ground_collUntouch","ground_collAvoid","ground_collHit","ground_collSupper","ground_collSlow"};
	
	internal GroundCollState groundCollState = GroundCollState.STATAE_INIT;
	
	private int randVoidBlockNum = 0;
	private int randBlockLen = 0;
	internal int layerOffset = 0;
	internal int layerIndex = 0;
	internal float randAngle = 0;
	private int totalVoidBlockNum = 0;

	/// <summary>
	/// Must hold this layer's segments in groundCir order; it is filled only when InitAllData or
	/// copyAllData is called with its create flag set.
	/// </summary>
	internal List<GameObject> lstGround = new List<GameObject>();

	/// <summary>
	/// CreateRandGround_Void refills both hole and solid lists on every generation, and the
	/// untouchable step then removes its picks from the solid list.
	/// </summary>
	private List<int> VoidQuenes = new List<int>();
	private List<int> NormailQuenes = new List<int>();
	private List<int> UntouchQuenes = new List<int>();

	private int iGround_MaxLen = 12;
	private float initScale = 100;

	private Tweener tUp;
	private Tweener tDown;
	
	private Tweener tLeft;
	private Tweener tRight;
	
	/// <summary>
	/// Pauses only the most recent tween stored for each direction; InitAllData calls this before
	/// regenerating.
	/// </summary>
	public void resetAttrib(){
		if(tUp != null){
			tUp.Pause();
		}
		if(tDown != null){
			tDown.Pause();
		}
		if(tLeft != null){
			tLeft.Pause();
		}
		if(tRight != null){
			tRight.Pause();
		}
	}
	/// <summary>
	/// groundCollState stays STATAE_INIT during the copy and becomes STATE_USE after it. Each
	/// source segment's tag is mapped back to a type, with any unrecognized tag treated as a hole,
	/// and applied to this layer's segment of the same index. Coins are always hidden. Position,
	/// rotation, parent and active state are then copied from cl.
	/// </summary>
	public void copyAllData(ColliderLayer cl,bool isCreatNewList){
		groundCollState = GroundCollState.STATAE_INIT;
		for(int i = 0;i < iGround_MaxLen;i ++){
			Transform tranTemp = base.gameObject.transform.Find("groundCir" + i);

			GameObject gol = cl.gameObject.transform.Find("groundCir" + i).gameObject;
			
			if(isCreatNewList){
				lstGround.Add(tranTemp.gameObject);
			}
			
			GroundCollType gct = GroundCollType.avoid;
			if(gol.tag == gstr_GroundCollTag[0]){
				gct = GroundCollType.normail;
			}else if(gol.tag == gstr_GroundCollTag[1]){
				gct = GroundCollType.untouch;
			}else if(gol.tag == gstr_GroundCollTag[2]){
				gct = GroundCollType.avoid;
			}else if(gol.tag == gstr_GroundCollTag[3]){
				gct = GroundCollType.hit;
			}else if(gol.tag == gstr_GroundCollTag[4]){
				gct = GroundCollType.supper;
			}else if(gol.tag == gstr_GroundCollTag[5]){
				gct = GroundCollType.slow;
			}
			
			lstGround[i].transform.Find("GameObject").gameObject.SetActive(false);
			SetGroundType(lstGround[i],gct);
		}
		
		base.gameObject.transform.position = cl.gameObject.transform.position;
		base.gameObject.transform.rotation = cl.transform.rotation;
		base.transform.parent = cl.transform.parent;
		base.gameObject.SetActive(cl.gameObject.activeSelf);

		groundCollState = GroundCollState.STATE_USE;
		
	}

	/// <summary>
	/// With isRandData, generation reads ColliderGroup.GetInstance(), so Start must have run on the
	/// group and lstGround must already be filled.
	/// </summary>
	public void InitAllData(bool isCreate,bool isRandData){
		groundCollState = GroundCollState.STATAE_INIT;
		for(int i = 0;i < iGround_MaxLen;i ++){
			Transform tranTemp = base.gameObject.transform.Find("groundCir" + i);
			if(isCreate){
				lstGround.Add(tranTemp.gameObject);
			}
			
			// Tweens every segment back to local y 0 over 0.1 s, undoing any offset left by MoveUp
			// or MoveDown.
			tranTemp.gameObject.transform.DOLocalMoveY(0,.1f);
		}

		resetAttrib();
		if(isRandData){
			CreatOneLayerGround_All();
		}
		
		
		groundCollState = GroundCollState.STATE_USE;
	}
	
	void Start () {
		Transform tranTemp = base.gameObject.transform.Find("groundCir0");

		// Reads the first segment's x scale once.
		initScale = tranTemp.localScale.x;
	}

	private void InitOneLayerGround(GroundCollType gct){
		for(int i = 0;i < iGround_MaxLen;i ++){
			GameObject gol = lstGround[i];
			SetGroundType(gol,gct);
		}
	}
	
	/// <summary>
	/// Order matters: void generation fills NormailQuenes and VoidQuenes, the untouchable step
	/// removes its picks from NormailQuenes, the attribute step picks from what remains, and the
	/// coin step reads VoidQuenes.
	/// </summary>
	public void CreatOneLayerGround_All(){
		clearAllLayerCoin();

		InitOneLayerGround(ColliderLayer.GroundCollType.normail);
		CreateRandGround_Void();
		CreatorRandGround_Untouch();
		CreatorRandGround_Attrib();
		if (Game.mode == 2) {
			CreateLayerCoin_mode1();
		}
	}
	public void clearAllLayerCoin(){
		for(int i = 0;i < iGround_MaxLen;i ++){
			GameObject coin = lstGround[i].transform.Find("GameObject").gameObject;
			coin.SetActive(false);
		}
	}

	/// <summary>
	/// Picks one of the holes in VoidQuenes, so the coin sits over a gap; the coin appears with a 45
	/// in 100 chance.
	/// </summary>
	public void CreateLayerCoin_mode1(){
		// VoidQuenes always has at least one entry here, because hole generation always starts
		// with segment 0.
		int index = UnityEngine.Random.Range(0,VoidQuenes.Count);
		GameObject coin = lstGround[VoidQuenes[index]].transform.Find("GameObject").gameObject;
		coin.SetActive(false);

		float percent = UnityEngine.Random.Range(0,100);
		if(percent < 45){
			coin.SetActive(true);
		}

	}

	
	/// <summary>
	/// Below LEVEL_layerNum[3], no special segment is made. Above it, roll is 0..999 and values
	/// under 500 return, so about half the layers get one. The two caps then decide the type.
	/// Random.Range(0,0) returns 0, so with a supper cap of 30 and a slow cap of 0, supperRoll
	/// 1..29 beats slowRoll 0 and a super segment appears 29 times in 30. With the caps swapped,
	/// supperRoll is 0 and slow always wins.
	/// </summary>
	private void CreatorRandGround_Attrib(){
		float num = 1000;
		int supperPercentNum = 0;
		int slowPercentNum = 0;

		int curLayerNum = layerOffset + layerIndex;
		List<int> LEVEL_layerNum = ColliderGroup.GetInstance().LEVEL_layerNum;
		if(curLayerNum < LEVEL_layerNum[3]){
			num = 1000;
			return;
		}
		else if(curLayerNum < LEVEL_layerNum[4]){
			num = 500;
			supperPercentNum = 30;
			slowPercentNum = 0;
		}else if(curLayerNum < LEVEL_layerNum[5]){
			num = 500; 
			supperPercentNum = 0;
		    slowPercentNum = 30;
		}else{
			num = 500;
			supperPercentNum = 0;
		    slowPercentNum = 30;
		}
		
		float roll = UnityEngine.Random.Range(0,1000);
		if(roll < num){
			return;
		}
	
		int normalNumIndex = UnityEngine.Random.Range(0,NormailQuenes.Count);
		int groundIndex = NormailQuenes[normalNumIndex];
		int supperRoll = UnityEngine.Random.Range(0,supperPercentNum);
		int slowRoll = UnityEngine.Random.Range(0,slowPercentNum);
		if(supperRoll > slowRoll){
			SetGroundType(lstGround[groundIndex],GroundCollType.supper);
		}else{
			SetGroundType(lstGround[groundIndex],GroundCollType.slow);
		}
	}
	
	/// <summary>
	/// Walks the ring once: runs of holes, each MinVoidBlockNum..MaxVoidBlockNum-1 long, separated
	/// by MinVoidDistanceNum..MaxVoidDistanceNum-1 solid segments, with voidAreaNum hole runs in
	/// all. After the last run the remaining segments stay solid. Solid indices go to NormailQuenes.
	/// </summary>
	private void CreateRandGround_Void(){
		// Uses three states: a hole run, a solid gap, and solid for the rest of the ring.
		int voidBlock_STATE = 0;
		int voidDistance_STATE = 1;
		int normalRest_STATE = 2;
		
		int curState = voidBlock_STATE;
		int curCountIndex = 0;
		
		// With voidAreaNum 2, a first run of length 2 and a gap of 3, segments 0-1 become holes,
		// 2-4 solid, and the next run starts at 5. A run or gap that would pass the last segment
		// is cut off by the loop end.
		int voidAreaNum = UnityEngine.Random.Range(this.MinVoidAreakNum,this.MaxVoidAreakNum) ;
		
		int curBlockCount = 0;
		int randInterval = 0;
		
		int totalCount = 0;
		int randDistance = 0;
		
		GameObject gm = null;
		
		NormailQuenes.Clear();
		VoidQuenes.Clear();
		
		for(int i = 0;i < iGround_MaxLen;i ++){
			gm = lstGround[i];
			if(curState == voidBlock_STATE){
				if(curBlockCount == 0){
					randInterval = UnityEngine.Random.Range(this.MinVoidBlockNum,this.MaxVoidBlockNum) ;
				}
				SetGroundType(gm,GroundCollType.avoid);
				curBlockCount ++;
				totalVoidBlockNum ++;
				VoidQuenes.Add(i);
				if(curBlockCount == randInterval){
						curCountIndex ++;
						if(curCountIndex == voidAreaNum){
								curState = normalRest_STATE  ;
						}else{
							curState = voidDistance_STATE  ;
							curBlockCount = 0;
							totalCount = 0;
						}
				}
			}else if(curState == voidDistance_STATE){
				if(totalCount == 0){
					randDistance =  UnityEngine.Random.Range(this.MinVoidDistanceNum,this.MaxVoidDistanceNum);
				}
				totalCount ++;
				NormailQuenes.Add(i);
				if(totalCount == randDistance){
					curState = voidBlock_STATE  ;
					curBlockCount = 0;
				}
			}else if(curState == normalRest_STATE){
				NormailQuenes.Add(i);
			}
		}
		
		// randNum is 1..9, so the layer turns by -30 to -270 degrees in steps of 30, moving where
		// the hole run that starts at segment 0 sits. Rotate adds to the current rotation, so
		// turns accumulate each time a recycled layer is regenerated.
		int randNum = UnityEngine.Random.Range(1,10);
		randAngle = -30 * randNum;
		base.gameObject.transform.Rotate(0,randAngle,0);
	}
	
	/// <summary>
	/// How many solid segments become untouchable depends on the depth band and a 0..100 roll. For
	/// example, between LEVEL_layerNum[4] and [5], a roll under 30 gives one, 30 to 70 gives two,
	/// and anything higher gives none. Below LEVEL_layerNum[1], none are made.
	/// </summary>
	private void CreatorRandGround_Untouch(){
		int curLayerNum = layerOffset + layerIndex;

		List<int> LEVEL_layerNum = ColliderGroup.GetInstance().LEVEL_layerNum;
		if(curLayerNum < LEVEL_layerNum[1]){
			return;
		}
		
		int num = 0;
		float randNum = UnityEngine.Random.Range(0.0f,100f);
		
		if(curLayerNum < LEVEL_layerNum[2]){
			if(randNum < 50){
				num = 1;
			}else{
				num = 0;
				return;
			}
		}else if(curLayerNum < LEVEL_layerNum[3]){
			if(randNum < 80){
				num = 1;
			}else{
				num = 0;
				return;
			}
		}else if(curLayerNum < LEVEL_layerNum[4]){
			if(randNum < 40){
				num = 1;
			}else if(randNum < 50){
				num = 2;
			}else{
				num = 0;
				return;
			}
		}else if(curLayerNum < LEVEL_layerNum[5]){
			if(randNum < 30){
				num = 1;
			}else if(randNum < 70){
				num = 2;
			}else{
				num = 0;
				return;
			}
		}else if(curLayerNum < LEVEL_layerNum[6]){
			if(randNum < 40){
				num = 1;
			}else if(randNum < 70){
				num = 2;
			}else if(randNum < 80){
				num = 3;
			}else{
				num = 0;
				return;
			}
		}else if(curLayerNum < LEVEL_layerNum[7]){
			if(randNum < 30){
				num = 1;
			}else if(randNum < 50){
				num = 2;
			}else if(randNum < 90){
				num = 3;
			}else{
				num = 0;
				return;
			}
		}else if(curLayerNum < LEVEL_layerNum[8]){
			if(randNum < 20){
				num = 1;
			}else if(randNum < 45){
				num = 2;
			}else if(randNum < 70){
				num = 3;
			}else if(randNum < 90){
				num = 4;
			}else{
				num = 0;
				return;
			}
		}else{
			if(randNum < 10){
				num = 1;
			}else if(randNum < 30){
				num = 2;
			}else if(randNum < 50){
				num = 3;
			}else if(randNum < 90){
				num = 4;
			}else{
				num = 0;
				return;
			}
		}
		
		UntouchQuenes.Clear();
		if(num <= 0){
			return;
		}
			
		List<int> tempArr = new List<int>();
			
		bool isDone = false;
		int pickedNum = 0;
		// Picks distinct random solid indices and removes each from NormailQuenes, so the
		// attribute step can't land on an untouchable segment. The loop ends only once num
		// segments are picked, so NormailQuenes must hold at least num entries.
		while(!isDone){
			int normalNumIndex = UnityEngine.Random.Range(0,NormailQuenes.Count);
			int groundIndex = NormailQuenes[normalNumIndex];
			
			bool isNew = false;
			if(tempArr.Count <= 0){
				isNew = true;
			}else{
				bool isFound = false;
				for(int i = 0;i < tempArr.Count;i ++){
						if(tempArr[i] == groundIndex){
								isFound = true;
								break;
						}
				}
				isNew = !isFound;
			}
				
			if(isNew == true){
				tempArr.Add(groundIndex);
				NormailQuenes.Remove(groundIndex);
					pickedNum ++;
					if(pickedNum == num){
							isDone = true;
					}
			}
				
		}
			
		GameObject gm = null;
		for(int i = 0;i < num;i ++){
			int groundIndex = tempArr[i];
			gm = lstGround[groundIndex];
				
			SetGroundType(gm,GroundCollType.untouch);
			UntouchQuenes.Add(groundIndex);
		}
		
	}

	
	/// <summary>
	/// DOLocalMoveY targets an absolute y, and each completion starts the opposite move with len
	/// negated, so with len 0.5 the segment swings between 0.5 and -0.5 indefinitely. tUp and tDown
	/// keep only the latest tween, for resetAttrib to pause.
	/// </summary>
	private void MoveUp(GameObject gm,float len,float time){
		tUp = gm.transform.DOLocalMoveY(len,time);
		tUp.onComplete = () => {
			MoveDown(gm,-len,time);
		}; 
	}
	
	private void MoveDown(GameObject gm,float len,float time){
		tDown = gm.transform.DOLocalMoveY(len,time);
		tDown.onComplete = () => {
			MoveUp(gm,-len,time);
		}; 
	}
	
	/// <summary>
	/// LocalAxisAdd makes each step add len degrees about z and the next one subtract it, rocking
	/// the segment back and forth.
	/// </summary>
	private void MoveLeft(GameObject gm,float len,float time){
		tLeft = gm.transform.DOLocalRotate(new Vector3(0,0,len),time,RotateMode.LocalAxisAdd);
		tLeft.onComplete = () => {
			MoveRight(gm,-len,time);
		}; 
	}
	
	private void MoveRight(GameObject gm,float len,float time){
		tRight = gm.transform.DOLocalRotate(new Vector3(0,0,len),time,RotateMode.LocalAxisAdd);
		tRight.onComplete = () => {
			MoveLeft(gm,-len,time);
		}; 
	}
	
	/// <summary>
	/// The tag is the stored type that copyAllData reads back. The renderer is enabled first; a
	/// hole then only swaps its tag and hides the renderer, without setting a material or changing
	/// the active state.
	/// </summary>
	private void SetGroundType(GameObject gm,GroundCollType gct){
		
		gm.transform.GetComponent<MeshRenderer>().enabled = true;
		switch(gct){
			case GroundCollType.normail:
				gm.tag = gstr_GroundCollTag[0];
				gm.GetComponent<MeshRenderer>().material = normalMesh;
				gm.SetActive(true);
				break;
			case GroundCollType.untouch:
				gm.tag = gstr_GroundCollTag[1];
				gm.GetComponent<MeshRenderer>().material = untouchMesh;
				gm.SetActive(true);
				break;
			case GroundCollType.avoid:
				gm.tag = gstr_GroundCollTag[2];
				gm.transform.GetComponent<MeshRenderer>().enabled = false;
				break;
			case GroundCollType.hit:
				gm.tag = gstr_GroundCollTag[3];
				gm.GetComponent<MeshRenderer>().material = hitMesh;
				gm.SetActive(true);
				break;
			case GroundCollType.supper:
				gm.tag = gstr_GroundCollTag[4];
				gm.GetComponent<MeshRenderer>().material = supperMesh;
				gm.SetActive(true);
				break; 
			case GroundCollType.slow:
				gm.tag = gstr_GroundCollTag[5];
				gm.GetComponent<MeshRenderer>().material = slowMesh;
				gm.SetActive(true);
				break;
		}
	}

	public void showAll(bool isShow){
		for(int i = 0;i < iGround_MaxLen;i ++){
			GameObject gm = lstGround[i];
			gm.SetActive(isShow);
		}
	}

	public void FallAround(float time,int type){
		for(int i = 0;i < iGround_MaxLen;i ++){
            GameObject gm = lstGround[i];
			FallOne(gm,i,time,type);
		}
			
	}

	/// <summary>
	/// Destroys only the segments; ColliderGroup destroys the layer object itself right after.
	/// </summary>
	public void RemoveSelf(){
		for(int i = 0;i < iGround_MaxLen;i ++){
            GameObject gm = lstGround[i];
			Destroy(gm);
		}
	}

	//0 正常状态落地， 1 碰撞状态落地
	private void FallOne(GameObject gm,int index,float time,int type){
		switch (type) {
		case 0:
			gm.AddComponent<Rigidbody>();
			gm.GetComponent<MeshCollider>().isTrigger = false;
			gm.transform.DOScale(1,time/4);
			break;
		case 1:
			SetGroundType(gm,GroundCollType.hit);
			gm.AddComponent<Rigidbody>();
			gm.GetComponent<MeshCollider>().isTrigger = false;
			gm.GetComponent<Renderer>().material.DOFade(0,1.5f);
			break;
		default:
			break;
		}
	}

	private void FallOne_Effect(){
		
	}

	// Update is called once per frame
	void Update () {
		
	}
}
