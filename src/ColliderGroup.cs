/*
 * Runs a vertical stack of groupNum ring layers cloned from preColliderLayer. Each frame, Update
 * moves the layers up while the ball sits at its lowest point or super time is active, and it
 * speeds them up toward maxSpeed. A layer that is hit, or that passes y 0 while still in use, is
 * scored. A falling copy replaces it on screen and is destroyed after activeTime. A layer that
 * reaches m_upPos is recycled with a larger layerOffset, regenerated and placed groupHigh below
 * the one before it. InitData must fill the list before Reset or Update use it, and Start
 * publishes the static instance that ColliderLayer reads LEVEL_layerNum through.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine.UI;

public class ColliderGroup : MonoBehaviour {
	public GameObject m_ball;
	public GameObject preColliderLayer;
	public float groupHigh;
	public int groupNum;

	public float moveSpeed;
	public float addSpeed_init;
	public float maxSpeed_init;
	private float curSpeed;
	public float addSpeed;
	public float maxSpeed;

	public bool isCanRotate;
	public GameObject m_upPos;
	public int effGroupNum; 
	public float activeTime;
	
	internal float curRotation;
	/// <summary>
	/// Static, so every ColliderGroup shares it; upCurGameLevel updates it and InitAttrib sets it
	/// back to 0.
	/// </summary>
	public static int curGameLevel;
	private bool idMoveLayer;
	
	/// <summary>
	/// Number of layers scored in a row before countGameScore switches on the ball's yellow effect.
	/// </summary>
	public static int toEffSeriesNum = 3;
	public static int supperSeriesNum = 3;
	public static int slowSeriesNum = 5;

	public ProcessBar processBar;

	internal int coinTotal = 0;
	internal int layerTotal = 0;
	public int layerScore = 0;
	/// <summary>
	/// InitAttrib never clears this, so unlike layerSeries it carries across restarts; it is sent
	/// as the last argument of every score event.
	/// </summary>
	public static int layerSeries2Count = 0;
	/// <summary>
	/// Counts consecutive scored layers; Update sets it back to 0 right after a STATE_HIT layer is
	/// scored.
	/// </summary>
	public static int layerSeries = 0;

	public GameObject effBkGround;
	internal int supperSeries = 0;
	internal int slowSeries = 0;
	public AudioClip acWin; 
	public AudioClip acLose;
	public AudioClip acCoin;
	private AudioSource m_AudioSource;
	
	public GameObject bgImage;
	
	public delegate void UpdateGameScore(int total, int num, bool isPlayAudio,int addscore);

	// 声明一个事件
	public static event UpdateGameScore updateGameScore;

	//游戏场景的状态  0正常，1超级状态，2过度
	static ColliderGroup instance;
	public bool isPreSuperTime = false;
	public enum SceneState
	{
		Normail = 0,
		SuperTime = 1,
		Switch = 2,
		tmpSupperTime = 3,
	}
	public SceneState sceneState = SceneState.Normail;

	public List<int> LEVEL_layerNum = new List<int>();
	public bool isCoinMode = true;
	public bool isCanSeriesHit = false; //是否能连续打击层

	//===========使用的列表数据===================
	private List<GameObject> collLayerList = new List<GameObject>();
	private List<GameObject> effectLayerList = new List<GameObject>();

	private int lastQuenesIndex = -1;
	
	public  static ColliderGroup GetInstance(){
		return instance;
	}
	
	/// <summary>
	/// Clones a new layer from the prefab and copies cl's segment types, position and parent into
	/// it. It returns null when cl is null or when effGroupNum copies already exist, and in that
	/// case operColliderLayer shows no falling copy.
	/// </summary>
	public ColliderLayer addShowEffectLayer(ColliderLayer cl){
		ColliderLayer effLink = null;
		if(cl == null){
			return effLink;
		}

		if(effectLayerList.Count < effGroupNum){
			GameObject gol = Instantiate(preColliderLayer, new Vector3(0,0,0), preColliderLayer.transform.rotation);
			effLink = gol.GetComponent<ColliderLayer>();
			effectLayerList.Add(gol);
			effLink.copyAllData(cl,true);
		}

		return effLink;
	}

	public void copyLayerData(ColliderLayer src,ColliderLayer tar){
	}

	public void clearData(){
		// Walks backward so RemoveAt doesn't shift entries that haven't been visited yet.
		for(int i = collLayerList.Count - 1;i >= 0;i --){
			GameObject g = collLayerList[i];
			Destroy(g);
			collLayerList.RemoveAt(i);
		}
	}

	//初始化属性值，重启关卡的时候使用
	public void InitAttrib(){
		Ball.energyNum = 0;
		coinTotal = 0;
		curSpeed = moveSpeed;
		curGameLevel = 0;
		layerTotal = 0;
		layerScore = 0;
		layerSeries = 0;

		UnityEngine.Debug.Log ("Ball.energyNum======" + Ball.energyNum);
		// Mode 1 sends -1 instead of the energy count and leaves processBar untouched.
		if (Game.mode == 1) {
			selfUpdateGameScore(layerScore, -1, false,layerSeries2Count);
		} else {
			selfUpdateGameScore(layerScore, Ball.energyNum, false,layerSeries2Count);
			processBar.clear();
		}

		if (Data.GetInstance().isMobile) {
			addSpeed = addSpeed_init;
			maxSpeed = maxSpeed_init;
		} else {
			addSpeed = addSpeed_init;
			maxSpeed = maxSpeed_init;
		}
	}

	/// <summary>
	/// Reuses the layers built by InitData(true), so collLayerList must already hold groupNum
	/// entries. Layer 0 takes the prefab's segment pattern, and every other layer gets a new random
	/// pattern with layerOffset 0 and is stacked under its predecessor.
	/// </summary>
	public void Reset(){
		InitAttrib();
		for(int i = 0;i < groupNum;i ++){
			if(i == 0){
				collLayerList[i].GetComponent<ColliderLayer>().copyAllData(preColliderLayer.GetComponent<ColliderLayer>(),false);
				collLayerList[i].GetComponent<ColliderLayer>().layerIndex = i;
			}else{
				collLayerList[i].GetComponent<ColliderLayer>().layerOffset = 0;
				collLayerList[i].GetComponent<ColliderLayer>().InitAllData(false,true);
				// layerIndex must be set before AdjustPos, which reads it to find the layer above.
				collLayerList[i].GetComponent<ColliderLayer>().layerIndex = i;
				AdjustPos(collLayerList[i],false);
			}
			collLayerList[i].GetComponent<ColliderLayer>().layerOffset = 0;
			collLayerList[i].SetActive(true);
			collLayerList[i].transform.parent = this.transform;
		}
	}

	public void InitData(bool isCreate){
		InitAttrib();
		if(preColliderLayer != null){
			// The prefab is hidden, so its clones start inactive until the loop below activates
			// them.
			preColliderLayer.gameObject.SetActive(false);
			Vector3 v = preColliderLayer.transform.position;
			if(isCreate){
				clearData();
			}
			
			for(int i = 0;i < groupNum;i ++){
				GameObject gol = null;
				if(isCreate){
					gol = Instantiate(preColliderLayer, v, preColliderLayer.transform.rotation);
					collLayerList.Add(gol);

					// Fills the new layer's segment list without randomizing, so layer 0 keeps the
					// prefab's pattern.
					collLayerList[i].GetComponent<ColliderLayer>().InitAllData(isCreate,false);
				}
				if(i != 0){
					collLayerList[i].GetComponent<ColliderLayer>().layerOffset = 0;
					collLayerList[i].GetComponent<ColliderLayer>().InitAllData(isCreate,true);
					collLayerList[i].GetComponent<ColliderLayer>().layerIndex = i;
					AdjustPos(collLayerList[i],false);
				}
				collLayerList[i].SetActive(true);
				collLayerList[i].transform.parent = this.transform;
			}
		}else{
			Debug.Log("prefabs is null");
		}
	}

	private void AdjustPos(GameObject gm,bool isUpOffset){
		int curIndex = gm.GetComponent<ColliderLayer>().layerIndex;
		AdjustPos(curIndex,isUpOffset);
	}

	/// <summary>
	/// Clamps index into 0..groupNum-1 and moves that layer to groupHigh below its predecessor,
	/// keeping x and z; index 0 wraps to the last layer. With groupNum 5 and groupHigh 2, a
	/// recycled layer 0 goes to layer 4's y minus 2, so recycling in index order keeps the stack
	/// continuous.
	/// </summary>
	private void AdjustPos(int index,bool isUpOffset){
		index = (index < 0) ? 0 : index;
		index = (index < groupNum) ? index : groupNum - 1;
		int prevIndex = (index > 0) ? (index - 1) : groupNum - 1;
		Vector3 v1 = collLayerList[prevIndex].transform.position;

		Vector3 v2 = collLayerList[index].transform.position;
		collLayerList[index].transform.position = new Vector3(v2.x,v1.y - groupHigh,v2.z);
	}

	void Start(){
		// ColliderLayer's pattern code reads LEVEL_layerNum through GetInstance, which returns
		// null until this line runs.
		instance = this;
		m_AudioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Sets the level to one less than the first boundary after index 0 that layerTotal hasn't
	/// reached. With LEVEL_layerNum {0,10,20,30} and layerTotal 15, the loop stops at i=2 and sets
	/// level 1. Past the last boundary the level is left unchanged.
	/// </summary>
	private void upCurGameLevel()
	{
		//最后一个关卡不参与计算循环计算
		for(int i = 1;i < LEVEL_layerNum.Count;i ++){
			if(layerTotal < LEVEL_layerNum[i]){
				curGameLevel = i - 1;
				break;
			}
		}
	}

	void Update () {
		if(Game.isStop){
			return;
		}
		if (m_ball != null) {
			
			Ball b = m_ball.GetComponent<Ball>();
			bool isCanMove = false;
			// Layers move only while the ball is at its lowest point, or in super time once the
			// pre-super phase is over; otherwise the speed drops back to moveSpeed.
			if( (b.moveState == Ball.MoveState.DownLowest || (sceneState == SceneState.SuperTime && !isPreSuperTime))){
				isCanMove = true;
			}
			else{
				curSpeed = moveSpeed;
			}
			for(int i = 0;i < collLayerList.Count;i ++){
				GameObject layer = collLayerList[i];
				ColliderLayer cl = collLayerList[i].GetComponent<ColliderLayer>();
				ColliderLayer.GroundCollState state = cl.groundCollState;
				// A layer is scored either when hit or when it rises past y 0 still in use; only
				// the hit case resets layerSeries.
				if(state == ColliderLayer.GroundCollState.STATE_HIT){
					operColliderLayer(cl);
					layerSeries = 0;
				}
				else if(layer.transform.position.y > 0 && state == ColliderLayer.GroundCollState.STATE_USE){
					operColliderLayer(cl);
				}
				else if(collLayerList[i].transform.position.y >= m_upPos.transform.position.y){
					collLayerList[i].GetComponent<ColliderLayer>().layerOffset += groupNum;
					collLayerList[i].GetComponent<ColliderLayer>().InitAllData(false,true);
					AdjustPos(collLayerList[i],true);
				}

				if(isCanMove) {
					// Movement is a fixed step per frame, not scaled by frame time, and
					// bgImageMove runs once for every layer moved.
					layer.transform.position = new Vector3(layer.transform.position.x,
                                                                                                               layer.transform.position.y + curSpeed, layer.transform.position.z);
					bgImageMove(0.05f);

				}
			}
			
			// Speed grows by addSpeed on each moving frame, but only while the sum stays within
			// maxSpeed. With moveSpeed 0.1, addSpeed 0.02 and maxSpeed 0.15, it goes 0.1, 0.12,
			// 0.14 and stays there.
			if((isCanMove)  && (curSpeed + addSpeed <= maxSpeed)){
				curSpeed += addSpeed;
			}
			
			// Catches the case where moveSpeed itself is above maxSpeed.
			if(curSpeed > maxSpeed){
				curSpeed = maxSpeed;
			}
		}
	}

	//处理碰撞到的碰撞块
	private void operColliderLayer(ColliderLayer cl){
		ColliderLayer.GroundCollState oldState = cl.groundCollState;
		// Marked as waiting before anything else, so later frames skip this layer until it is
		// regenerated.
		cl.groundCollState = ColliderLayer.GroundCollState.STATE_WAIT;

		countGameScore();
		ColliderLayer eff = addShowEffectLayer(cl);
		if(eff){
			eff.copyAllData(cl,true);
			eff.showAll(true);

			// A layer that passed unhit falls with type 0, and a hit layer falls with type 1.
			int fallType = (oldState == ColliderLayer.GroundCollState.STATE_USE) ? 0 : 1;

			eff.FallAround(activeTime,fallType);
			

			float tmpScaleX = eff.transform.localScale.x;

			// Scaling x to its current value changes nothing visible. The tween serves as an
			// activeTime timer whose completion removes the segments, frees the slot in
			// effectLayerList and destroys the copy.
			Tweener timer = eff.transform.DOScaleX(tmpScaleX, activeTime);
			timer.onComplete = () => {
				//动画运行完成所做区域
				eff.RemoveSelf();
				effectLayerList.Remove(eff.gameObject);
				Destroy(eff.gameObject);
			}; 
		}
		// The original layer stays in the list hidden and keeps moving until it reaches m_upPos
		// and is recycled.
		cl.showAll(false);
	}
	
	public void countGameScore(){
		//特殊场景消除
		if(ColliderGroup.GetInstance().supperSeries <= 0){
			layerSeries++;
			if(layerSeries >= toEffSeriesNum){
				m_ball.GetComponent<Ball>().effSupperYellow.SetActive(true);
			}
		}
		layerTotal ++;
		upCurGameLevel();
		layerSeries2Count ++;
		// The score is simply the number of layers cleared.
		layerScore = layerTotal;
		
		selfUpdateGameScore(layerScore, Ball.energyNum, true,layerSeries2Count);
	}
	
	public void selfUpdateGameScore(int total,int num,bool istrue,int addscore){
		updateGameScore(total,num, istrue,addscore);
	}

	public void RotateSelf(Vector3 rotation){
		for(int i = 0;i < groupNum;i ++){
			collLayerList[i].transform.Rotate(rotation);
		}
	}
	
	public void PlayerCoin(){
		if (Game.isSoundOpen) {
			m_AudioSource.clip =  acCoin;
			m_AudioSource.Play();
		}
	}
	
	public void PlayerWin(){
		if (Game.isSoundOpen) {

			m_AudioSource.clip =  acWin;
			m_AudioSource.Play();
		}
	}
	
	public void PlayerLose(){
		if (Game.isSoundOpen) {
			m_AudioSource.clip =  acLose;
			m_AudioSource.Play();
		}
	}
	
	public void On_Stop() {
		m_ball.GetComponent<Ball>().On_Stop();
	}
	
	public void On_Resume() {
		m_ball.GetComponent<Ball>().On_Resume();
	}

	public void On_Ball_Revive() {
		Game.isStop = false;
		m_ball.GetComponent<Ball>().tmp_switchEffect(0f,1.5f,false);
	}

	/// <summary>
	/// Scrolls the three children Image1..Image3 upward by speed * 0.01 per call, so with speed
	/// 0.05 each call moves 0.0005. An image that reaches local y 2 is placed 2 below the image
	/// before it, with Image3 counting as the one before Image1, so the three cycle.
	/// </summary>
	public void bgImageMove(float speed) {
		for(int i = 1;i <= 3;i ++){
			GameObject temp =   bgImage.transform.Find("Image" + i).gameObject;
			GameObject target =  null;
			if(i == 1){
				target =  bgImage.transform.Find("Image3").gameObject;	
			}else{
				target =   bgImage.transform.Find("Image" + (i - 1)).gameObject;
			}

			Vector3 v1 = temp.transform.localPosition;
			Vector3 v2 = target.transform.localPosition;
			temp.transform.localPosition = new Vector3(v1.x, v1.y + speed * .01f, v1.z);
			if(temp.transform.localPosition.y >= 2){
				temp.transform.localPosition = new Vector3(v1.x,  v2.y - 2, v1.z); 
			}
		}
	}
}
