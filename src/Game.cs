/*
 * Runs the game's top-level flow. It moves between the main menu, play, pause, loss, skin, help,
 * settings, revive and exit panels: setAllUI(false) hides every panel, then each transition turns
 * on only the panels it needs. While enabled, it listens for Ball.gameOver and
 * ColliderGroup.updateGameScore. A game over compares the current layerScore with the best score
 * for the active mode, kept as a string in PlayerPrefs, then shows the loss panel, saves any new
 * record and plays the record-block tweens. Score events refresh the play labels, play a layer
 * sound and launch floating "+N" labels. Revive and exit choices go through EventInterface, and a
 * successful revive is also posted as form data by WWW coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;
using System;

public class Game : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs keys for best scores. Only mode1Score_flag and mode2Score_flag are read or
	/// written in this class.
	/// </summary>
	public static string mode1Score_flag = "mode1Score";
	public static string mode2Score_flag = "mode2Score";
	public static string mode1Score_flag2 = "mode1Score2";
	public static string mode2Score_flag2 = "mode2Score2";

	/// <summary>
	/// isSoundOpen gates the layer sounds in UpdateGameScore. isBGSoundOpen gates playBackground,
	/// resumeBackground and playBackgroundSuper. Being static, both keep their values across scene
	/// loads.
	/// </summary>
	public static bool isSoundOpen = true;
	public static bool isBGSoundOpen = true;

	/// <summary>
	/// Game mode. Every branch tests mode == 1, so any other value runs the mode-2 path.
	/// </summary>
	public static int mode = 1;


	public enum GameState  {
		GAME_LOGO,
		GAME_MAINMENU,
		GAME_PLAY,
		GAME_STOP
	}
	/// <summary>
	/// Written on transitions: GAME_PLAY when play starts or resumes, GAME_STOP on pause or loss.
	/// </summary>
	public GameState gameState;
	public ColliderGroup m_colliderGrp;
	public Ball m_ball;
	public handMoveTest m_playControl;

	/// <summary>
	/// Copied into m_colliderGrp.isCanRotate by initGameHome, so whether the menu scene rotates is
	/// set in the inspector.
	/// </summary>
	public bool isBeginCanRotateScene = false;

	public Canvas uiCanvas;
	public GameObject MainUI;//主界面UI
	public GameObject PlayUI;//游戏中UI
	public GameObject StopUI;//暂停UI
	public GameObject LoseUI;//失败UI
	public GameObject SkinUI;//皮肤UI
	public GameObject HelpUI;//帮助UI
	public GameObject ReViveUI;//复活UI
	public GameObject SettingUI ;//设置UI
	public GameObject exitUI;

	public Light m_light;

	public AudioClip acCoin;
	public AudioClip acSuper;
	/// <summary>
	/// Index in soundScenesList of the last track started by playBackground. resumeBackground
	/// restarts that track after the super clip.
	/// </summary>
	private int curSoundScenesIndex = 0;

	/// <summary>
	/// soundLayerList is indexed from ColliderGroup.layerSeries in UpdateGameScore. lightList holds
	/// the Euler rotations that setLightIndex uses.
	/// </summary>
	public List<AudioClip>  soundLayerList = new List<AudioClip>();
	public List<AudioClip>  soundScenesList = new List<AudioClip>();
	public List<Vector3>  lightList = new List<Vector3>();

	public List<Color> colorList = new List<Color> ();
	/// <summary>
	/// Best scores loaded in Start. The loss screen reads PlayerPrefs again through GetModeScore
	/// instead.
	/// </summary>
	public static string mode1Score="0";  
	public static string mode2Score="0";
	/// <summary>
	/// Set by into_StopUI and cleared by returnPlay_StopUI, restartToPlayUI and gotoHome_StopUI.
	/// </summary>
	public static bool isStop = false;

	/// <summary>
	/// Assigned back to Time.timeScale in initGameHome, so the home screen always runs at this
	/// scale.
	/// </summary>
	private float oldTimeScale = 1.0f;

	public static bool isEffect1Open = false;
	/// <summary>
	/// Set in beforLoseEffetOper before any tween starts. DoGameOver uses it to pick the pop-in
	/// duration, and GameOverEffect uses it to decide whether to save.
	/// </summary>
	private bool isBreakRecord = false;

	/// <summary>
	/// Pool of floating score labels. Element 0 only supplies the starting height; AppendScore
	/// cycles through elements 1 to Count-1.
	/// </summary>
	public List<Text> txtGetScore = new List<Text>();
	private int curAudioIndex = 0;
	private AudioSource m_AudioSource;
	private AudioSource m_AudioBackground;

	/// <summary>
	/// Tween handles for the two record blocks. Only gmOverT14 and gmOverT24 are assigned and later
	/// paused.
	/// </summary>
	Tweener gmOverT11;
	Tweener gmOverT12;
	Tweener gmOverT13;
	Tweener gmOverT14;

	Tweener gmOverT21;
	Tweener gmOverT22;
	Tweener gmOverT23;
	Tweener gmOverT24;
	Tweener gmOverRevive;

	/// <summary>
	/// Rest positions of the two record blocks, captured in Start before any tween moves them.
	/// initGxEffect and GxEffect animate relative to these.
	/// </summary>
	Vector3 gmOverPos1;
	Vector3 gmOverPos2;
	EventInterface m_eventInterface;

	/// <summary>
	/// When false, Update ignores Escape. Toggled through setExitHitAble.
	/// </summary>
	private bool isShowQuitAble = true;
	public int curGetScoreIndex = 0;

	/// <summary>
	/// True while the exit dialog is open, so the next Escape confirms instead of reopening it.
	/// </summary>
	private bool isQuit = false;
	private static Game instance;

	void onLoad()
	{
	}

	/// <summary>
	/// instance is assigned in Start, so this returns null until Start has run.
	/// </summary>
	public static Game GetInstance()
	{
		return instance;
	}
	
	// Update is called once per frame
	private float nextFire = 0.0f;
	public  float fireRate = 0.5f;

	void Update () {

		if (Input.GetKey (KeyCode.Escape) && Time.time > nextFire) {
			nextFire = Time.time + fireRate;

			// The first press opens the dialog and sets isQuit. A later press while the dialog is
			// still open quits.
			if (isShowQuitAble) {
				if (isQuit) {
					btn_Yes_exitUI ();
				} else {
					Show_exitUI ();
				}
			}
		}
	}
	public void MobileInit()
	{
	}
	/// <summary>
	/// Resets the board, the ball and the floating labels, restores the time scale, shows only the
	/// main menu and starts an endless 1.1 yoyo pulse on its title.
	/// </summary>
	public void initGameHome()
	{
		initAppendScore ();
		isEffect1Open = false;
		m_colliderGrp.isCanRotate = isBeginCanRotateScene;
		m_colliderGrp.InitData (true);
		m_colliderGrp.Reset ();
		m_ball.initData ();
		// The existing AudioSource plays layer sounds. A second source is added only when missing,
		// so repeated calls keep one background source.
		m_AudioSource = GetComponent<AudioSource>();
		if (!m_AudioBackground) {
			m_AudioBackground = gameObject.AddComponent<AudioSource> ();
		}
		Time.timeScale = oldTimeScale;
		setAllUI (false);
		MainUI.gameObject.SetActive (true);
		GameObject title = MainUI.transform.Find("title").gameObject;
		title.transform.DOScale(new Vector3(1.1f,1.1f,1.1f), 1f).SetLoops(-1,LoopType.Yoyo);
	}

	/// <summary>
	/// PlayerPrefs.GetString returns "" for a missing key. Such keys are written as "0", so
	/// beforLoseEffetOper's int.Parse always gets a number on first run.
	/// </summary>
	public static string GetModeScore(string key) {
		string val = PlayerPrefs.GetString (key);
		if (val == string.Empty) {
			val = "0";
			PlayerPrefs.SetString (key, val);
		}
		return val;
	}
	public static void SetModeScore(string key, string num){
		PlayerPrefs.SetString (key, num);
	}
	/// <summary>
	/// Order matters: scores are loaded, then instance and EventInterface are set before
	/// initGameHome. The block positions are read last; Transform.Find also finds inactive
	/// children, so this works while LoseUI is hidden.
	/// </summary>
	void Start () {
		
		mode1Score = GetModeScore (mode1Score_flag);
		mode2Score = GetModeScore (mode2Score_flag);
		instance = this;
		m_eventInterface = gameObject.GetComponent<EventInterface>();
		initGameHome();
		gmOverPos1 = LoseUI.transform.Find("Image/gx1").gameObject.transform.position;
		gmOverPos2 = LoseUI.transform.Find("Image/gx2").gameObject.transform.position;
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means a disabled or destroyed Game receives
	/// no game-over or score callbacks.
	/// </summary>
	void OnEnable()
	{
		Ball.gameOver += DoGameOver ;//游戏结束监听
		ColliderGroup.updateGameScore += UpdateGameScore;//更新游戏数据监听
	}
	void OnDisable()
	{
		Ball.gameOver -= DoGameOver ;//游戏结束监听
		ColliderGroup.updateGameScore -= UpdateGameScore;//更新游戏数据监听
	}

	/// <summary>
	/// The mode is set first because restartToPlayUI picks the play panel from it.
	/// </summary>
	public void btnPlayMode1()
	{
		mode = 1;
		restartToPlayUI ();
	}

	public void btnPlayMode2()
	{
		mode = 2;
		restartToPlayUI ();
	}

	/// <summary>
	/// With the default -1 it picks a random track; Random.Range with int arguments excludes the
	/// maximum, so the index is 0 to Count-1. The index is stored only when the track actually
	/// plays.
	/// </summary>
	private void playBackground(int i = -1)
	{
		int index = (i != -1) ? i : Random.Range (0, soundScenesList.Count);
		if (m_AudioBackground && isBGSoundOpen) {
			m_AudioBackground.volume = 0.5f;
			m_AudioBackground.clip = soundScenesList [index];
			m_AudioBackground.Play ();
			m_AudioBackground.loop = true;
			curSoundScenesIndex = index;
		}
	}

	/// <summary>
	/// Restarts the stored scene track at volume 0.5. The loop flag set earlier by playBackground
	/// is left as is.
	/// </summary>
	public void resumeBackground()
	{
		if (!isBGSoundOpen)
			return;
		m_AudioBackground.clip = soundScenesList [curSoundScenesIndex];
		m_AudioBackground.volume = 0.5f;
		m_AudioBackground.Play ();
	}

	public void playBackgroundSuper()
	{
		// Swaps the scene track for the super clip while background music is on, as playBackground
		// does. resumeBackground brings the stored scene track back.
		if (!isBGSoundOpen)
			return;
		m_AudioBackground.clip = acSuper;
		m_AudioBackground.volume = 2f;
		m_AudioBackground.Play ();
	}

	private void stopBackground()
	{
		if (m_AudioBackground) {
			m_AudioBackground.Stop ();
		}
	}

	/// <summary>
	/// Enables rotation, shows PlayUI with only its mode1 panel and starts a random scene track.
	/// </summary>
	public void into_PlayUI_mode1()
	{
		isEffect1Open = true;
		mode = 1;
		setAllUI (false);
		m_colliderGrp.isCanRotate = true;
		gameState = GameState.GAME_PLAY;
		PlayUI.gameObject.SetActive (true);
		PlayUI.transform.Find ("mode1").gameObject.SetActive (true);
		PlayUI.transform.Find ("mode2").gameObject.SetActive (false);

		playBackground ();
	}

	/// <summary>
	/// Same as mode 1 except that the mode2 panel is shown. UpdateGameScore then also drives the
	/// energy bar.
	/// </summary>
	public void into_PlayUI_mode2()
	{
		isEffect1Open = true;
		mode = 2;
		setAllUI (false);
		m_colliderGrp.isCanRotate = true;
		gameState = GameState.GAME_PLAY;
		PlayUI.gameObject.SetActive (true);
		PlayUI.transform.Find ("mode1").gameObject.SetActive (false);
		PlayUI.transform.Find ("mode2").gameObject.SetActive (true);
		playBackground ();
	}

	/// <summary>
	/// Pauses through ColliderGroup.On_Stop and keeps PlayUI visible under StopUI. Music keeps
	/// playing.
	/// </summary>
	public void into_StopUI()
	{
		isStop = true;
		ColliderGroup.GetInstance ().On_Stop ();
		setAllUI (false);
		m_colliderGrp.isCanRotate = false;
		gameState = GameState.GAME_STOP;
		PlayUI.gameObject.SetActive (true);
		StopUI.gameObject.SetActive (true);
		m_eventInterface.callAndroid_doStop_Oper (100);
	}
	/// <summary>
	/// Reverses into_StopUI. Music is not touched because pausing did not stop it.
	/// </summary>
	public void returnPlay_StopUI()
	{
		isEffect1Open = true;
		isStop = false;
		ColliderGroup.GetInstance().On_Resume();
		setAllUI (false);
		m_colliderGrp.isCanRotate = true;
		gameState = GameState.GAME_PLAY;
		PlayUI.gameObject.SetActive (true);
	}
	/// <summary>
	/// Unlike returnPlay_StopUI, it neither clears isStop nor calls On_Resume, so it only restores
	/// the play panel.
	/// </summary>
	public void resumeToPlayerUI()
	{
		isEffect1Open = true;
		setAllUI (false);
		m_colliderGrp.isCanRotate = true;
		gameState = GameState.GAME_PLAY;
		PlayUI.gameObject.SetActive (true);
	}
	/// <summary>
	/// Stops the music and hides the record blocks. It then calls beforLoseEffetOper, which sets
	/// isBreakRecord before DoGameOver reads it to time the pop-in.
	/// </summary>
	public void into_LoseUI()
	{
		stopBackground ();
		setAllUI (false);
		m_colliderGrp.isCanRotate = false;
		gameState = GameState.GAME_STOP;
		LoseUI.gameObject.SetActive (true);


		GameObject gx1 = LoseUI.transform.Find ("Image/gx1").gameObject;
		GameObject gx2 = LoseUI.transform.Find ("Image/gx2").gameObject;
		gx1.SetActive (false);
		gx2.SetActive (false);

		beforLoseEffetOper ();
	}
	/// <summary>
	/// Fills the loss panel and decides whether this run is a record, without saving. For example,
	/// a score of 42 against a stored "30" sets isBreakRecord and calls PlayerWin; 30 against "30"
	/// is not a record and calls PlayerLose.
	/// </summary>
	public void beforLoseEffetOper()
	{
		GameObject txtScore = LoseUI.transform.Find ("Image/score1").gameObject;
		GameObject txtMax = LoseUI.transform.Find ("Image/score2").gameObject;
		GameObject info1 = LoseUI.transform.Find ("Image/info1").gameObject;
		GameObject info2 = LoseUI.transform.Find ("Image/info2").gameObject;
		info1.SetActive (false);
		info2.SetActive (false);

		if (mode == 1) {
			LoseUI.transform.Find ("Image/title1").gameObject.SetActive (true);
			LoseUI.transform.Find ("Image/title2").gameObject.SetActive (false);

			string curScore = ColliderGroup.GetInstance ().layerScore.ToString ();
			string best = GetModeScore (mode1Score_flag);

			txtScore.GetComponent<Text> ().text = "" + curScore;
			txtMax.GetComponent<Text> ().text = "" + best;

			// A stored best that is not an integer string makes int.Parse throw a FormatException.
			if (int.Parse (curScore) > int.Parse (best)) {
				isBreakRecord = true;
				ColliderGroup.GetInstance().PlayerWin();
			}
			else{
				isBreakRecord = false;
				ColliderGroup.GetInstance().PlayerLose();
			}
		} else {
			LoseUI.transform.Find ("Image/title1").gameObject.SetActive (false);
			LoseUI.transform.Find ("Image/title2").gameObject.SetActive (true);

			string curScore = ColliderGroup.GetInstance ().layerScore.ToString ();
			string best = GetModeScore (mode2Score_flag);

			txtScore.GetComponent<Text> ().text = "" + curScore;
			txtMax.GetComponent<Text> ().text = "" + best;

			if (int.Parse (curScore) > int.Parse (best)) {
				isBreakRecord = true;
				ColliderGroup.GetInstance().PlayerWin();
			}
			else{
				isBreakRecord = false;
				ColliderGroup.GetInstance().PlayerLose();
			}
		}
	}

	public void reStarPlay_StopUI()
	{
		restartToPlayUI();
	}
	/// <summary>
	/// Clears the process bar, resets the board and ball, and returns to the main menu with mode 1.
	/// It does not call initGameHome, so the title pulse is not restarted.
	/// </summary>
	public void gotoHome_StopUI()
	{
		stopBackground ();
		isEffect1Open = false;
		mode = 1;
		isStop = false;
		m_colliderGrp.processBar.clear();
		m_colliderGrp.Reset();
		m_ball.initData();
		setAllUI (false);
		MainUI.gameObject.SetActive (true);
		m_eventInterface.callAndroid_doHome_Oper (100);
	}
	/// <summary>
	/// Refreshes Data and resets the skin canvas buttons before showing the skin panel.
	/// </summary>
	public void into_SkinUI()
	{
		Data.updateLocalDataOper ();
		isEffect1Open = false;
		setAllUI (false);
		SkinUI.SetActive (true);
		uiCanvas.GetComponent<UICanvas> ().reset_btn ();

	}
	/// <summary>
	/// Clears the floating labels and resets the board and ball before entering play, so every
	/// restart starts from a fresh state.
	/// </summary>
	public void restartToPlayUI()
	{
		initAppendScore ();
		isEffect1Open = true;
		isStop = false;
		m_colliderGrp.Reset();
		m_ball.initData();
		if (mode == 1) {
			into_PlayUI_mode1 ();
		} else {
			into_PlayUI_mode2 ();
		}
	}
	public void exit_SkinUI()
	{
		setAllUI (false);
		MainUI.gameObject.SetActive (true);
	}

	public void into_HelpUI()
	{
		isEffect1Open = false;
		setAllUI (false);
		HelpUI.SetActive (true);
	}

	public void exit_HelpUI()
	{
		isEffect1Open = false;
		setAllUI (false);
		MainUI.gameObject.SetActive (true);

	}
	public void setting_audio()
	{
		
	}

	/// <summary>
	/// Every transition first calls this with false and then enables what it needs. Passing true
	/// shows every panel.
	/// </summary>
	public void setAllUI(bool isShow)
	{
		exitUI.gameObject.SetActive (isShow);
		SettingUI.gameObject.SetActive (isShow);
		ReViveUI.gameObject.SetActive (isShow);
		HelpUI.gameObject.SetActive (isShow);
		SkinUI.gameObject.SetActive (isShow);
		StopUI.gameObject.SetActive (isShow);
		PlayUI.gameObject.SetActive (isShow);
		MainUI.gameObject.SetActive (isShow);
		LoseUI.gameObject.SetActive (isShow);
		PlayUI.gameObject.SetActive (isShow);
	}
	/// <summary>
	/// Reapplies the current flags so the toggle buttons match them when the panel opens.
	/// </summary>
	public void into_SettingUI()
	{
		SetSoundOpen (isSoundOpen);
		SetBGSoundOpen (isBGSoundOpen);
		setAllUI (false);
		SettingUI.SetActive (true);
	}

	public void SetSound_SettingUI()
	{
		SetSoundOpen (!isSoundOpen);
	}
	public void SetBGSound_SettingUI()
	{
		SetBGSoundOpen (!isBGSoundOpen);
	}
	public void exit_SettingUI()
	{
		setAllUI (false);
		MainUI.gameObject.SetActive (true);
	}
		
	/// <summary>
	/// btnOpen is shown while sound is off and btnClose while it is on. Only the flag and the
	/// buttons change; audio already playing is untouched.
	/// </summary>
	public void SetSoundOpen(bool isOpen) {

		isSoundOpen = isOpen;
		GameObject open = SettingUI.transform.Find ("Image/btnOpen").gameObject;
		GameObject close = SettingUI.transform.Find ("Image/btnClose").gameObject;
		open.SetActive (!isSoundOpen);
		close.SetActive (isSoundOpen);
	}
	public void SetBGSoundOpen(bool isOpen) {

		isBGSoundOpen = isOpen;
		GameObject open = SettingUI.transform.Find ("Image/btnOpen2").gameObject;
		GameObject close = SettingUI.transform.Find ("Image/btnClose2").gameObject;
		open.SetActive (!isBGSoundOpen);
		close.SetActive (isBGSoundOpen);
	}
	public void OpenSound()
	{
		SetSoundOpen (true);
	}
	public void CloseSound()
	{
		SetSoundOpen (false);
	}
	public void OpenBGSound()
	{
		SetBGSoundOpen (true);
	}
	public void CloseBGSound()
	{
		SetBGSoundOpen (false);
	}

	/// <summary>
	/// DOScale(0).From() grows the panel from zero to its current scale, over 0.5 s after a record
	/// and 1.5 s otherwise. When it finishes, the blocks are hidden again and GameOverEffect runs.
	/// </summary>
	public void DoGameOver(string str)
	{
		into_LoseUI ();

		float value = isBreakRecord ? 0.5f : 1.5f;
		LoseUI.transform.Find ("Image").DOScale (0f, value).From().onComplete = delegate() {

			GameObject gx1 = LoseUI.transform.Find ("Image/gx1").gameObject;
			GameObject gx2 = LoseUI.transform.Find ("Image/gx2").gameObject;
			gx1.SetActive (false);
			gx2.SetActive (false);
			GameOverEffect (str);
		};
	}

	/// <summary>
	/// Writes the score to the top Text and refills the panel. On a record it saves curScore under
	/// the mode's key, shows info1, pulses the best label 1→2→1 over 1 s and drops both blocks;
	/// otherwise it shows info2.
	/// </summary>
	public void GameOverEffect(string str)
	{
		GameObject txt = LoseUI.transform.Find ("Text").gameObject;
		txt.GetComponent<Text>().text = "" + m_colliderGrp.layerScore;

		GameObject txtScore = LoseUI.transform.Find ("Image/score1").gameObject;
		GameObject txtMax = LoseUI.transform.Find ("Image/score2").gameObject;
		GameObject gx1 = LoseUI.transform.Find ("Image/gx1").gameObject;
		GameObject gx2 = LoseUI.transform.Find ("Image/gx2").gameObject;
		GameObject info1 = LoseUI.transform.Find ("Image/info1").gameObject;
		GameObject info2 = LoseUI.transform.Find ("Image/info2").gameObject;
		gx1.SetActive (false);
		gx2.SetActive (false);
		if (mode == 1) {
			initGxEffect ();
			txtMax.transform.DOScale (new Vector3 (1, 1, 1), 0.1f);

			string curScore = ColliderGroup.GetInstance ().layerScore.ToString ();
			string strScore = GetModeScore (mode1Score_flag);
			LoseUI.transform.Find ("Image/title1").gameObject.SetActive (true);
			LoseUI.transform.Find ("Image/title2").gameObject.SetActive (false);
			txtScore.GetComponent<Text> ().text = "" + curScore;
			txtMax.GetComponent<Text> ().text = "" + strScore;
			if (isBreakRecord) {	

				PlayerPrefs.SetString (mode1Score_flag, curScore);
				txtMax.GetComponent<Text> ().text = "" + curScore;

				info1.SetActive (true);

				txtMax.transform.DOScale (new Vector3 (2, 2, 2), 0.5f).onComplete = delegate() {
					txtMax.transform.DOScale (new Vector3 (1, 1, 1), 0.5f);
				};

				GxEffect (1, gx1, gmOverPos1, 0f);
				GxEffect (2, gx2, gmOverPos2, 0.3f);

			} else {
				info2.SetActive (true);
			}
		} else {
			initGxEffect ();

			string curScore = ColliderGroup.GetInstance ().layerScore.ToString ();
			string strScore = GetModeScore (mode2Score_flag);
			LoseUI.transform.Find ("Image/title1").gameObject.SetActive (false);
			LoseUI.transform.Find ("Image/title2").gameObject.SetActive (true);
			txtScore.GetComponent<Text> ().text = "" + curScore;
			txtMax.GetComponent<Text> ().text = "" + strScore;
			if (isBreakRecord) {	

				PlayerPrefs.SetString (mode2Score_flag, curScore);
				txtMax.GetComponent<Text> ().text = "" + curScore;

				info1.SetActive (true);


				txtMax.transform.DOScale (new Vector3 (2, 2, 2), 0.5f).onComplete = delegate() {
					txtMax.transform.DOScale (new Vector3 (1, 1, 1), 0.5f);
				};

				GxEffect (1, gx1, gmOverPos1, 0f);
				GxEffect (2, gx2, gmOverPos2, 0.3f);

			} else {
				info2.SetActive (true);
			}
		}
		// Snaps the revive button to 0.7, then pulses it forever between that size and 1.1. The pulse
		// of an earlier game over is paused first, so only one runs.
		GameObject btnRevive = LoseUI.transform.Find("btnRevive").gameObject;
		DOTween.Pause (gmOverRevive);
		btnRevive.transform.DOScale(new Vector3(0.7f,0.7f,0.7f), 0.01f);
		gmOverRevive = btnRevive.transform.DOScale(new Vector3(1.1f,1.1f,1.1f), 0.5f).SetLoops(-1,LoopType.Yoyo);
	}

	/// <summary>
	/// The 0.01 s tweens act as near-instant jumps. Each block is activated only after its jump
	/// finishes, so it never shows at its rest position first.
	/// </summary>
	private void initGxEffect () {

		GameObject gx1 = LoseUI.transform.Find ("Image/gx1").gameObject;
		GameObject gx2 = LoseUI.transform.Find ("Image/gx2").gameObject;
		// Moves each block 100 units above its captured position and shows it only once there.
		// GxEffect then moves it back down to that position, which creates the drop-in.
		gx1.transform.DOMove(new Vector3(gmOverPos1.x,gmOverPos1.y+100,gmOverPos1.z), 0.01f).onComplete = delegate() {
			gx1.SetActive(true);
		};
		gx2.transform.DOMove(new Vector3(gmOverPos2.x,gmOverPos2.y+100,gmOverPos2.z), 0.01f).onComplete = delegate() {
			gx2.SetActive(true);
		};

		// Clears any scale left by an earlier pulse, which can be up to 1.1.
		gx1.transform.DOScale(new Vector3(1,1,1), 0.01f);
		gx2.transform.DOScale(new Vector3(1,1,1), 0.01f);
	}

	/// <summary>
	/// 胜利 or 成功 出来的方块，弹跳效果
	/// </summary>
	private void GxEffect(int index, GameObject gm, Vector3 restPos, float delay)
	{
		// The chain stores the new tweens in this local array. Only the endless pulse is written
		// back (gmOverT14, gmOverT24), so that the next drop-in pauses the earlier one first.
		Tweener[] tweens = new Tweener[4];
		if (index == 1) {
			tweens [0] = gmOverT11;
			tweens [1] = gmOverT12;
			tweens [2] = gmOverT13;
			tweens [3] = gmOverT14;
		} else {
			tweens [0] = gmOverT21;
			tweens [1] = gmOverT22;
			tweens [2] = gmOverT23;
			tweens [3] = gmOverT24;
		}
		DOTween.Pause (tweens [3]);
		// Block 1 lands at 0.5 s and block 2 at 0.8 s. Each then grows to 1.5 over 0.3 s, shrinks
		// back to 1 over 0.3 s and starts an endless 1 to 1.1 pulse, at 1.1 s and 1.4 s.
		tweens [0] = gm.transform.DOMove (restPos, 0.5f + delay);
		tweens [0].onComplete = delegate() {

			tweens [1] = gm.transform.DOScale (new Vector3 (1.5f, 1.5f, 1.5f), 0.3f);
			tweens [1].onComplete = delegate() {
				tweens [2] = gm.transform.DOScale (new Vector3 (1, 1, 1), 0.3f);
				tweens [2].onComplete = delegate() {
					tweens [3] = gm.transform.DOScale (new Vector3 (1.1f, 1.1f, 1.1f), 0.5f).SetLoops (-1, LoopType.Yoyo);
					if (index == 1) {
						gmOverT14 = tweens [3];
					} else {
						gmOverT24 = tweens [3];
					}
				};
			};
		};
	}

	/// <summary>
	/// total is shown on the active mode's label. isplay (with isSoundOpen) decides whether a layer
	/// sound plays, and a positive addscore launches a floating label. In mode 2 the energy bar is
	/// also updated from Ball.energyNum and m_ball.energyMax.
	/// </summary>
	private void UpdateGameScore(int total, int num2, bool isplay, int addscore) {
		GameObject ui = null;
		GameObject uiText = null;
        
		if (mode == 1) {
			ui = PlayUI.transform.Find ("mode1/Text").gameObject;
			uiText = PlayUI.transform.Find ("mode1/LevelText").gameObject;
		} else {
			ui = PlayUI.transform.Find ("mode2/Text").gameObject;
			uiText = PlayUI.transform.Find ("mode2/LevelText").gameObject;

			ProcessBar.SetTargetProcess (Ball.energyNum, m_ball.energyMax);
		}
		ui.GetComponent<Text>().text = "" + total;
		if (isplay && isSoundOpen) {

			// Example with 5 clips: layerSeries 3 gives 3%6-1 = 2, the third clip; 5 gives 4; 6
			// gives -1, which is clamped to 0.
			curAudioIndex = ColliderGroup.layerSeries % (soundLayerList.Count + 1) - 1;
			if (curAudioIndex < 0)
				curAudioIndex = 0;
			m_AudioSource.clip = soundLayerList [curAudioIndex];
			m_AudioSource.Play ();
		}
		uiText.GetComponent<Text>().text = "" + ColliderGroup.curGameLevel;

		if (addscore > 0)
			AppendScore (addscore);
	}

	/// <summary>
	/// Hides every label and resets the index, so the next AppendScore uses element 1.
	/// </summary>
	public void initAppendScore()
	{
		curGetScoreIndex = 0;
		for (int i = 0; i < txtGetScore.Count; i++) {
			txtGetScore [i].gameObject.SetActive (false);
		}
	}
	public void AppendScore(int num)
	{
		// With Count 4, the index goes 0→1→2→3→1→2…, so element 0 is never animated.
		curGetScoreIndex = (curGetScoreIndex + 1 < txtGetScore.Count) ? curGetScoreIndex + 1 : 1;
		GameObject gm = txtGetScore [curGetScoreIndex].gameObject;

		// The label starts at element 0's height and keeps its own x and z.
		Vector3 oldPos = txtGetScore [0].transform.position;

		Vector3 newPos = gm.transform.position;
		gm.transform.position = new Vector3(newPos.x,oldPos.y,newPos.z);

		Text txt = gm.GetComponent<Text>();
		txt.text = "+ " + num;

		Text txt1 = gm.transform.Find ("txt").GetComponent<Text> ();
		// Restores full alpha, because the last use left the label faded to 0.1.
		txt.DOFade (1f, 0.01f);
		// Rises to world y 60 over 0.8 s with OutCubic easing, fades to 0.1 over 0.2 s and is then
		// deactivated for reuse.
		gm.transform.DOMoveY (60f, 0.8f).SetEase (Ease.OutCubic).onComplete = delegate() {
			txt.DOFade (0.1f, 0.2f).onComplete = delegate() {
				gm.gameObject.SetActive (false);
			};
		};
		gm.SetActive (true);
	}

	public void btn_ReView()
	{
		ReViveUI.SetActive (true);
	}

	/// <summary>
	/// Shows LoseUI's mask while EventInterface runs the revive. btn_Yes_ReView_Ok and
	/// btn_No_ReView hide it again.
	/// </summary>
	public void btn_Yes_ReView()
	{
		LoseUI.transform.Find ("mask").gameObject.SetActive (true);
		ReViveUI.SetActive (false);
		m_eventInterface.operRevive();
	}
	/// <summary>
	/// Returns to the play panel and lets ColliderGroup revive the ball. Background music, stopped
	/// in into_LoseUI, is not restarted here.
	/// </summary>
	public void btn_Yes_ReView_Ok()
	{

		LoseUI.transform.Find ("mask").gameObject.SetActive (false);

		m_colliderGrp.isCanRotate = true;
		gameState = GameState.GAME_PLAY;
		setAllUI (false);
		PlayUI.gameObject.SetActive (true);

		m_colliderGrp.On_Ball_Revive();

	}
	/// <summary>
	/// Btns the success revive adv. 复活成功 -广告模式
	/// </summary>
	public void btn_success_ReVive_Adv()
	{
		// Both reports run as coroutines alongside the return to play, and their responses are
		// only logged.
		StartCoroutine (SendCountRevive (false));
		StartCoroutine (SendCountReviveInfo (false));
		btn_Yes_ReView_Ok ();
	}
	/// <summary>
	/// Btns the success revive fee. 复活成功 -付费模式
	/// </summary>
	public void btn_success_ReVive_Fee()
	{
		Debug.Log ("btn_success_ReVive_Fee");

		StartCoroutine (SendCountRevive (true));
		StartCoroutine (SendCountReviveInfo (true));
		btn_Yes_ReView_Ok ();
	}

	public void btn_No_ReView()
	{
		LoseUI.transform.Find ("mask").gameObject.SetActive (false);
		ReViveUI.SetActive (false);
	}
		
	/// <summary>
	/// Sends the count revive info.  发送 用户信息
	/// </summary>
	/// <returns>The count revive info.</returns>
	/// <param name="isFee">If set to <c>true</c> is fee.为true则为付费</param>
	private IEnumerator SendCountReviveInfo(bool isFee){
		Debug.Log ("SendCountReviveInfo begin");
		string content = string.Empty;
		// Sends device fields from Data plus a dev_fee/dev_adv pair that is always 1/0 or 0/1.
		WWWForm form = new WWWForm();
		form.AddField("dev_idf",Data.GetInstance().dev_idf);
		form.AddField("dev_mod",Data.GetInstance().dev_mod);
		form.AddField("dev_typ",Data.GetInstance().dev_typ);
		form.AddField("dev_sys",Data.GetInstance().dev_sys);
		form.AddField("dev_mem",Data.GetInstance().dev_mem);
		form.AddField("dev_gme",Data.GetInstance().dev_gme);
		form.AddField("dev_fee",isFee?1:0);
		form.AddField("dev_adv",isFee?0:1);

		WWW www=null;

		content = "http://127.0.0.1/phpdemo/netb/t1/countUserInfo.php";
		www = new WWW (content,form);

		Debug.Log("SendCountReviveInfo " + content);

		// Waits for the request to finish. An error is only printed; nothing is retried.
		yield return www;
		if (www.error != null){
			print("error is login:"+www.error);
		}else{
			print(www.text);
		}
		Debug.Log ("SendCountReviveInfo end");
	}
		

	private IEnumerator SendCountRevive(bool isFee)
	{
		Debug.Log ("SendCountRevive begin");
		WWWForm form = new WWWForm();
		bool isGet = false;
		string c_fee = string.Empty;
		string c_adv = string.Empty;
		// isGet is false here, so c_info is "dbg2" and the form POST branch below is the one that
		// runs.
		string c_info = isGet ? "dbg1" : "dbg2";

		string sGet = "?";
		string content = string.Empty;
		if (isFee)
		{
			c_fee = "1";
			c_adv = "0";
			sGet += "c_fee=1";
			sGet += "&c_adv=0";
			sGet += "&c_info=dbg1";

		}else{
			c_fee = "0";
			c_adv = "1";
			sGet += "c_fee=0";
			sGet += "&c_adv=1";
			sGet += "&c_adv=dbg1";
		}
		form.AddField("c_fee",c_fee);
		form.AddField("c_adv",c_adv);
		form.AddField("c_info",c_info);

		WWW www=null;
		if (isGet) {
			content = "http://127.0.0.1/phpdemo/netb/t1/countFee.php" + sGet;
			www = new WWW (content);
		}
		else {
			content = "http://127.0.0.1/phpdemo/netb/t1/countFee.php";
			www = new WWW (content,form);
		}

		Debug.Log("SendCountRevive " + content);
	
		yield return www;
		if (www.error != null){
		print("error is login:"+www.error);
		}else{
		print(www.text);
		}
		Debug.Log ("SendCountRevive end");
	}

	/// <summary>
	/// Btns the success game adv. 游戏广告成功
	/// </summary>
	public void btn_GameAdv()
	{
		// Shows the mask and hands the ad request to EventInterface.
		LoseUI.transform.Find ("mask").gameObject.SetActive (true);
		m_eventInterface.operGameAdv ();

	}

	public void setLightIndex(int index)
	{
		// An index at or beyond lightList.Count is ignored. Otherwise the light rotates to those
		// Euler angles over 1 s.
		if (index < lightList.Count) {
			m_light.transform.DORotate (lightList [index], 1f);
		}
	}

	public void Show_exitUI()
	{
		isQuit = true;
		exitUI.SetActive (true);
	}

	public void btn_Yes_exitUI()
	{
		// EventInterface is notified both before and after Application.Quit.
		m_eventInterface.callAndroid_doExitApp_UI1 (100);
		Application.Quit ();
		m_eventInterface.callAndroid_doExitApp_UI2 (100);
		exitUI.SetActive (false);
	}

	public void btn_No_exitUI()
	{
		isQuit = false;
		exitUI.SetActive (false);
	}
	public void setExitHitAble(bool isShowExit)
	{
		// Passing false makes Update ignore Escape entirely until it is set back to true.
		isShowQuitAble = isShowExit;
	}
}
