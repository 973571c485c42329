/*
 * Moves a bouncing ball with DOTween and reacts to what it lands on. initData places it at ballUp
 * height through Init_Pos, and move_down starts the first fall. OnTriggerEnter flags a valid
 * landing in isOnGround. The next Update runs move_atGround, which squashes the ball, plays sound
 * and a pooled particle, and calls move_up. When the rise completes, move_down runs again. In mode
 * 2 coins raise the static energyNum, and reaching energyMax switches ColliderGroup to SuperTime
 * with a spin-and-plunge effect. Other landings, by tag and sceneState, break platforms, count
 * down a super run, slow time or end the game.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class Ball : MonoBehaviour
{
    //小球上升速度
    public float initSpeed = 0.48F;

    //增长上升速度
    public float growUpSpeed = 0.02F;

    //小球能量条数
    public static int energyNum = 0;

    //小球能量满数
    public int energyMax = 15;

    /// <summary>
    /// Gates the tag rules for slow, super and untouch platforms in OnTriggerEnter; with it off
    /// those platforms never set isOnGround, so the ball keeps falling through them.
    /// </summary>
    public bool isOpenUntouchCheck;

    //跳起时的音效
    public AudioClip shootSound;
    //小球状态
    public enum MoveState
    {
        Init = 0,
        DownLowest, Down, AtGround, UpHihest, Up, Lose, SuperLayer, SuperTime
    }
    public float len;
    //小球状态
    public MoveState moveState = MoveState.UpHihest;

    //最高点的小球（UI位置）
    public GameObject ballUp;

    //最低点的小球（UI位置）
    public GameObject ballDown;

    //最大能量时小球（UI位置）
    public GameObject ballMax;

    //控制砸到地面的实时移动
    public float atGroundActTime;

    //游戏结束事件
    public delegate void DoGameOver(string str);

    /// <summary>
    /// Raised with an empty string when an untouch platform is hit outside the Switch and
    /// tmpSupperTime states.
    /// </summary>
    public static event DoGameOver gameOver;

    public GameObject tmpGm;

    public GameObject ballSprite;

    public GameObject effSupperYellow;

    /// <summary>
    /// 小球内各个特效
    /// </summary>
    private Vector3 lzEffScale;

    /// <summary>
    /// Pool of landing particles, grown by AppendEffect up to psEffectNum and then reused
    /// round-robin.
    /// </summary>
    private List<ParticleSystem> effectList = new List<ParticleSystem>();

    public ParticleSystem psEffect;
    public ParticleSystem psGrdEffect;
    //效果对象群持有数量
    public int psEffectNum;
    //此次特效是调用第几个
    private int psCurEffectIndex = 0;
    //砸到地面上的动画特效
    private List<ParticleSystem> grdEffectList = new List<ParticleSystem>();
    public int psGrdEffectNum;

    public float time;

    /// <summary>
    /// Written by the physics trigger and consumed by the next Update, which runs move_atGround
    /// once and clears it; while it is true, further ground triggers are ignored.
    /// </summary>
    internal bool isOnGround = false;

    internal bool isOnTriggerEnter = false;

    /// <summary>
    /// Parent of the last platform collider hit; its ColliderLayer is the one marked STATE_HIT.
    /// </summary>
    internal GameObject hitEffObject;

    //小球缩放
    private Vector3 initScale;
    private Vector3 growUpScale;

    private Vector3 initBallScale;

    //小球是否恢复正常模式
    private bool isColliderNormail;

    //小球刚体属性
    private Rigidbody rbody;

    //ball的动画
    private Animator animator;

    /// <summary>
    /// 动画效果
    /// </summary>
    private Tweener tweenerUp;
    private Tweener tweenerDown;
    private Tweener tweenerAtGround;

    private Tweener tweenerFlicker0;
    private Tweener tweenerFlicker00;
    private Tweener tweenerFlicker1;
    private Tweener tweenerFlicker2;

    private Tweener tweenerUpEff;
    private Tweener tweenerDownEff;
    private Tweener tweenerRotEff;

    private AudioSource m_AudioSource;
    /// <summary>
    /// 它初始化数据
    /// </summary>
    public void initData()
   {
        effSupperYellow.SetActive(false);

        //初始化选择粒子特效
        psCurEffectIndex = 0;

        // time is the duration of each rise and fall tween, so a larger value gives a slower
        // bounce; the effect methods also reset it to initSpeed.
        time = initSpeed;

        isOnGround = false;

        //得到小球刚体组件
        rbody = GetComponent<Rigidbody>();

        m_AudioSource = GetComponent<AudioSource>();
        // The jump clip is assigned once here so move_atGround only has to call Play.
        m_AudioSource.clip = shootSound;

        Init_Pos();

        On_Resume();

        // With its default argument this also resets ColliderGroup's sceneState to Normail.
        SetInitBallScaleValue();
    }

    //创建效果
    private void creatEffect()
    {
    }

    /// <summary>
    /// 落地效果
    /// </summary>
    private void AppendEffect()
    {
        if (!Game.isEffect1Open)
        {
            return;
        }

        // The slot is read before the pool may grow, so a new instance lands exactly at that
        // index; e.g. with psEffectNum 3, landings one to three create instances 0, 1 and 2, and
        // the fourth wraps to 0 and replays it.
        int index = psCurEffectIndex;

        //小球下一次落地时，如果列表已到达上限而游戏实体少于上限，
        //就添加一个期限内新的效果对象
        if ((psCurEffectIndex + 1) > effectList.Count && effectList.Count < psEffectNum)
        {
            Vector3 pos = new Vector3(transform.position.x, transform.position.y - 2f, transform.position.z);
            ParticleSystem particleSystem = Instantiate(psEffect, pos, psEffect.transform.rotation);
            effectList.Add(particleSystem);
        }

        //特效启动
        effectList[index].Play();
        psCurEffectIndex = psCurEffectIndex + 1;
        //因为意味著事件的极限，而被初始化的
        if (psCurEffectIndex >= psEffectNum) { psCurEffectIndex = 0; }
    }

    // Use this for initialization
    void Start()
    {
        // These scales are the targets every later DOScale returns to, so they must be captured
        // before any effect runs.
        initBallScale = ballSprite.transform.localScale;

        initScale = gameObject.transform.localScale;

        ChangeBall(Data.GetSkinSelectedData());
    }
    // Update is called once per frame
    void Update()
    {
        // While stopped, a pending landing stays flagged and is handled once play resumes.
        if (Game.isStop)
        {
            return;
        }
        if (isOnGround)
        {
            // A flagged landing is handled before the Lose check, so the bounce still runs in that
            // state.
            move_atGround();
            isOnGround = false;
        }
        if (moveState == MoveState.Lose)
        {
            return;
        }
        //小球遇到最下地面时状态改变
        if (transform.localPosition.y <= 0 && moveState == MoveState.Down)
        {
            moveState = MoveState.DownLowest;
        }
    }

    /*************************************************************************
     * 实现部分
    *************************************************************************/

    //初始化小球位置
    public void Init_Pos()
    {
        moveState = MoveState.Init;

        // Example: ballUp at y 10 and the ball at y 3 gives a relative move of +7 over 0.1 s.
        float myDistanceY = ballUp.transform.localPosition.y - transform.localPosition.y;

        // SetRelative moves the ball by the distance to ballUp, so it ends at ballUp's height. After
        // this short move the ball starts its first fall.
        transform.DOLocalMoveY(myDistanceY, 0.1f).SetRelative().OnComplete(move_down);

        Game.GetInstance().setLightIndex(0);
    }

    public void move_up()
    {
        // Both fall and rise are relative Y tweens on the same transform, so the fall is paused
        // before the rise starts.
        DOTween.Pause(tweenerDown);

        moveState = MoveState.Up;

        float myDistanceY = ballUp.transform.localPosition.y - transform.localPosition.y;

        // OutCubic makes the rise start fast and slow toward ballUp over time seconds.
        tweenerUp = transform.DOLocalMoveY(myDistanceY, time).SetEase(Ease.OutCubic).SetRelative();
        tweenerUp.OnComplete(end_move_up);
    }

    public void end_move_up()
    {
        moveState = MoveState.UpHihest;

        move_down();
    }

    public void move_atGround()
    {
        moveState = MoveState.AtGround;

        // This tween is absolute, not relative: it drives local y toward 2 over 0.1 s while the
        // rise from move_up starts in the same frame.
        transform.DOLocalMoveY(2f, 0.1f);


        if (Game.isSoundOpen)
        {
            m_AudioSource.Play();
        }
        move_up();

        // Squash and stretch relative to initScale: 1.3 times wide for 0.1 s, then 0.8 wide and
        // 1.3 tall for 0.3 s, then back to normal over 0.1 s, 0.5 s in all.
        tweenerAtGround = transform.DOScale(new Vector3(1.3f * initScale.x, 1f * initScale.y, 1.0f * initScale.z), 0.1f);

        tweenerAtGround.onComplete = () =>
        {
            var tweener1 = transform.DOScale(new Vector3(0.8f * initScale.x, 1.3f * initScale.y, 1.0f * initScale.z), 0.3f);
            tweener1.onComplete = () =>
             {
                 transform.DOScale(new Vector3(1f * initScale.x, 1f * initScale.y, 1.0f * initScale.z), 0.1f);
             };
        };
        AppendEffect();
    }

    public void move_down()
    {
        moveState = MoveState.Down;

        // InCubic accelerates the drop toward ballDown's height, so the ball hits the ground at
        // its fastest.
        float myDistanceY = ballDown.transform.localPosition.y - transform.localPosition.y;

        //效果：加速下降
        tweenerDown = transform.DOLocalMoveY(myDistanceY, time).SetEase(Ease.InCubic).SetRelative();
        tweenerDown.OnComplete(end_move_down);
    }

    public void end_move_down()
    {
    }


    private void SetInitBallScaleValue(bool setState = true)
    {
        // SuperTime entry passes false so that this reset does not overwrite the state with
        // Normail.
        if (setState)
            ColliderGroup.GetInstance().sceneState = ColliderGroup.SceneState.Normail;
        transform.DOScale(initScale, 0.1f);

        // Pausing both flicker tweens breaks the DoFlicker1/DoFlicker2 loop; sprite and tail are
        // then re-enabled because the loop may have stopped while they were hidden.
        DOTween.Pause(tweenerFlicker1);
        DOTween.Pause(tweenerFlicker2);
        DOTween.Pause(tweenerRotEff);

        tweenerRotEff = ballSprite.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f);
        ballSprite.GetComponent<SpriteRenderer>().enabled = true;
        ballSprite.transform.Find("tail").gameObject.GetComponent<TrailRenderer>().enabled = true;

        Color oldColor = ballSprite.GetComponent<SpriteRenderer>().color;
        // Keeps the sprite's colour but fades alpha back to 1 over one second.
        ballSprite.GetComponent<SpriteRenderer>().DOColor(new Color(oldColor.r, oldColor.g, oldColor.b, 1), 1);

        ballSprite.transform.DOScale(initBallScale, 0.1f);
    }

    /// <summary>
    /// 掉黄色块或者是裂缝
    /// </summary>
    /// <param name="isInit"></param>
    public void Stop_tmp_switchEffect(bool isInit)
    {
        // isInit is passed on as setState, deciding whether sceneState returns to Normail.
        DOTween.Pause(tweenerFlicker1);
        DOTween.Pause(tweenerFlicker2);
        effSupperYellow.SetActive(false);
        SetInitBallScaleValue(isInit);
    }

    public void close_tmpSupper_InSuper()
    {
        // Stops the blink loop without restoring visibility or state; the caller handles those.
        DOTween.Pause(tweenerFlicker1);
        DOTween.Pause(tweenerFlicker2);
    }

    /// <summary>
    /// 掉黄色块时
    /// </summary>
    /// <param name="tmTime"></param>
    /// <param name="tmTime2"></param>
    /// <param name="isHasFire"></param>
    public void tmp_switchEffect(float tmTime, float tmTime2, bool isHasFire = true)
    {
        // An effect already running, or SuperTime, leaves its timers untouched, so repeated
        // triggers do not restart the countdown.
        if (ColliderGroup.GetInstance().sceneState == ColliderGroup.SceneState.tmpSupperTime || ColliderGroup.GetInstance().sceneState == ColliderGroup.SceneState.SuperTime)
        {
            return;
        }

        ColliderGroup.GetInstance().sceneState = ColliderGroup.SceneState.tmpSupperTime;
        DOTween.Pause(tweenerRotEff);
        tweenerRotEff = ballSprite.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f);

        ballSprite.transform.DOScale(initBallScale, 0.1f);

        time = initSpeed;

        if (isHasFire)
        {
            // Scaling to initScale is used as a timer that waits tmTime. With the 1.5 and 1 used
            // by OnTriggerEnter, the ball stays steady for 1.5 s, blinks every 0.1 s for 1 s, then
            // is restored.
            tweenerFlicker0 = transform.DOScale(initScale, tmTime);
            tweenerFlicker0.onComplete = () =>
            {
                // If SuperTime started during the wait, the restore is skipped so
                // SetInitBallScaleValue does not set the state back to Normail.
                if (ColliderGroup.GetInstance().sceneState == ColliderGroup.SceneState.SuperTime)
                {
                    return;
                }
                DoFlicker1();
                tweenerFlicker00 = transform.DOScale(initScale, tmTime2);
                tweenerFlicker00.onComplete = () =>
                {
                    if (ColliderGroup.GetInstance().sceneState == ColliderGroup.SceneState.SuperTime)
                    {
                        return;
                    }
                    effSupperYellow.SetActive(false);
                    SetInitBallScaleValue();
                };
            };
        }
        else
        {
            // Without fire the blinking starts at once and only the tmTime2 phase runs.
            DoFlicker1();
            tweenerFlicker00 = transform.DOScale(initScale, tmTime2);
            tweenerFlicker00.onComplete = () =>
            {
                if (ColliderGroup.GetInstance().sceneState == ColliderGroup.SceneState.SuperTime)
                {
                    return;
                }
                effSupperYellow.SetActive(false);
                SetInitBallScaleValue();
            };

        }
    }

    /// <summary>
    /// 进入A事件
    /// </summary>
    public void switchEffect()
    {
        // Same steady-then-blink sequence with fixed 3 s and 1 s phases, but without the state
        // guard or the SuperTime checks, and it also resets the light index and background.
        Game.GetInstance().setLightIndex(0);
        Game.GetInstance().resumeBackground();
        DOTween.Pause(tweenerRotEff);

        tweenerRotEff = ballSprite.transform.DORotate(new Vector3(0f, 0f, 0f), 0.1f);

        ballSprite.transform.DOScale(initBallScale, 0.1f);

        time = initSpeed;

        float tmTime = 3f;
        float tmTime2 = 1f;
        tweenerFlicker0 = transform.DOScale(initScale, tmTime);
        tweenerFlicker0.onComplete = () =>
                                     {
                                         DoFlicker1();
                                         tweenerFlicker00 = transform.DOScale(initScale, tmTime2);
                                         tweenerFlicker00.onComplete = () =>
                                         {
                                             effSupperYellow.SetActive(false);
                                             SetInitBallScaleValue();
                                         };
                                     };
    }

    public void doGrowUp()
    {
    }

    private void DoFlicker1()
    {
        // Each 0.1 s step hides the sprite and trail, and DoFlicker2 shows them again; the two
        // schedule each other, so the blink runs until tweenerFlicker1 or tweenerFlicker2 is
        // paused.
        tweenerFlicker1 = transform.DOScale(initScale, 0.1f);
        ballSprite.GetComponent<SpriteRenderer>().enabled = false;
        effSupperYellow.SetActive(false);
        ballSprite.transform.Find("tail").gameObject.GetComponent<TrailRenderer>().enabled = false;
        tweenerFlicker1.OnComplete(DoFlicker2);
    }
    private void DoFlicker2()
    {
        tweenerFlicker2 = transform.DOScale(initScale, 0.1f);
        ballSprite.GetComponent<SpriteRenderer>().enabled = true;
        // The yellow effect is kept hidden on both halves of the blink.
        effSupperYellow.SetActive(false);
        ballSprite.transform.Find("tail").gameObject.GetComponent<TrailRenderer>().enabled = true;
        tweenerFlicker2.OnComplete(DoFlicker1);
    }

    private void DoMoveUpEff()
    {
        // The sprite doubles in size and turns half a turn while the ball rises 40 units in 0.5 s,
        // then the plunge starts.
        var ballScaleValue = 2;
        var ballScale = new Vector3(initBallScale.x * ballScaleValue, initBallScale.y * ballScaleValue, initBallScale.z * ballScaleValue);
        ballSprite.transform.DOScale(ballScale, 0.1f);

        tweenerRotEff = ballSprite.transform.DOLocalRotate(new Vector3(0f, 0f, 180f), 0.5f);

        tweenerUpEff = transform.DOLocalMoveY(40f, 0.5f).SetEase(Ease.OutCubic).SetRelative();
        tweenerUpEff.OnComplete(DoMoveDownEff);
    }

    private void DoMoveDownEff()
    {
        //colcorr change
        Game.GetInstance().setLightIndex(1);

        effSupperYellow.SetActive(true);
        Game.GetInstance().playBackgroundSuper();

        float myDistanceY = ballDown.transform.localPosition.y - transform.localPosition.y;

        // Loops -1 means endless: the sprite spins a further -420 degrees every 0.1 s until
        // SetInitBallScaleValue or tmp_switchEffect pauses tweenerRotEff.
        tweenerRotEff = ballSprite.transform.DOLocalRotate(new Vector3(0f, 0f, -420f), 0.1f).SetLoops(-1, LoopType.Incremental);

        // Drops 10 units below ballDown in 0.4 s; only when it finishes is isPreSuperTime cleared
        // and the progress bar effect started.
        tweenerDownEff = transform.DOLocalMoveY(myDistanceY - 10, 0.4f).SetEase(Ease.InCubic).SetRelative();
        tweenerDownEff.onComplete = () =>
        {
            ColliderGroup.GetInstance().isPreSuperTime = false;
            ColliderGroup.GetInstance().processBar.Effect1();
        };
    }

    //碰撞组件
    void OnTriggerEnter(Collider other)
    {

        // Coins count only in mode 2; during SuperTime a coin stays visible and adds no energy.
        if (other.gameObject.tag == "collCoin" && Game.mode == 2)
        {
            if (ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.SuperTime)
            {
                other.gameObject.transform.parent.gameObject.SetActive(false);
                ColliderGroup.GetInstance().PlayerCoin();
            }
            if (ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.SuperTime)
            {
                energyNum++;
                if (Game.mode == 2) ColliderGroup.GetInstance().selfUpdateGameScore(ColliderGroup.GetInstance().layerScore, energyNum, true, ColliderGroup.layerSeries2Count);

                // The look is restored without touching state and the blink is stopped before
                // sceneState becomes SuperTime, so no pending blink callback can reset it.
                if (energyNum == energyMax)
                {
                    //恢复正常模式
                    SetInitBallScaleValue(false);
                    close_tmpSupper_InSuper();
                    ColliderGroup.GetInstance().isPreSuperTime = true;
                    ColliderGroup.GetInstance().sceneState = ColliderGroup.SceneState.SuperTime;
                    DoMoveUpEff();
                }
            }
            // Returning here means a coin contact is never treated as a landing.
            return;
        }

        if (other.gameObject.tag == "ground_collNormal" || other.gameObject.tag == "ground_collUntouch" || other.gameObject.tag == "ground_collSupper" || other.gameObject.tag == "ground_collSlow")
        {
             
            // Only a ball that is falling or has just landed can hit a platform; contacts while
            // rising are ignored.
            if (moveState == MoveState.Down || moveState == MoveState.DownLowest || moveState == MoveState.AtGround)
            {
                if (!isOnGround)
                {
                    // A slow platform sets timeScale to 0.7, and a 3 s tween of tmpGm serves as
                    // the timer to reset it to 1. The ball does not bounce and keeps falling.
                    if (isOpenUntouchCheck && other.gameObject.tag == "ground_collSlow" && ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.SuperTime)
                    {
                        Time.timeScale = 0.7f;
                        var tweener1 = tmpGm.transform.DOLocalMoveY(0f, 3f);
                        tweener1.onComplete = () =>
                         {
                             Time.timeScale = 1f;
                         };

                        return;
                    }
                    // In SuperTime every platform touched is broken and the ball passes through
                    // without bouncing.
                    if (ColliderGroup.GetInstance().sceneState == ColliderGroup.SceneState.SuperTime)
                    {
                        hitEffObject = other.gameObject.transform.parent.gameObject;
                        hitEffObject.GetComponent<ColliderLayer>().groundCollState = ColliderLayer.GroundCollState.STATE_HIT;
                        isOnTriggerEnter = true;
                        return;
                    }

                    // A super platform starts the temporary super run, arms supperSeries with
                    // supperSeriesNum landings, and is itself broken.
                    if (isOpenUntouchCheck && other.gameObject.tag == "ground_collSupper" && ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.SuperTime)
                    {
                        effSupperYellow.SetActive(true);
                        ColliderGroup.GetInstance().sceneState = ColliderGroup.SceneState.tmpSupperTime;
                        //改变super持续次数
                        ColliderGroup.GetInstance().supperSeries = ColliderGroup.supperSeriesNum;
                        hitEffObject = other.gameObject.transform.parent.gameObject;
                        hitEffObject.GetComponent<ColliderLayer>().groundCollState = ColliderLayer.GroundCollState.STATE_HIT;
                        return;
                    }

                    // Each landing in the run breaks one platform. When the last one is used, the
                    // state goes back to Normail so that tmp_switchEffect starts the wind-down.
                    if (ColliderGroup.GetInstance().supperSeries > 0 && ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.SuperTime)
                    {
                        //这里木有判断躲过黄色缺口
                        ColliderGroup.GetInstance().supperSeries--;
                        hitEffObject = other.gameObject.transform.parent.gameObject;
                        hitEffObject.GetComponent<ColliderLayer>().groundCollState = ColliderLayer.GroundCollState.STATE_HIT;

                        // Breaking a platform in the run also clears the layer streak.
                        ColliderGroup.layerSeries = 0;
                        if (ColliderGroup.GetInstance().supperSeries == 0)
                        {
                            ColliderGroup.GetInstance().sceneState = ColliderGroup.SceneState.Normail;
                            tmp_switchEffect(1.5f, 1, true);
                        }

                        return;
                    }

                    // Once the streak reaches toEffSeriesNum the platform breaks instead of
                    // bouncing the ball, and the temporary effect starts unless one is already
                    // running; the streak is not cleared here.
                    if (ColliderGroup.layerSeries >= ColliderGroup.toEffSeriesNum && ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.SuperTime)
                    {
                        hitEffObject = other.gameObject.transform.parent.gameObject;
                        hitEffObject.GetComponent<ColliderLayer>().groundCollState = ColliderLayer.GroundCollState.STATE_HIT;

                        isOnTriggerEnter = true;
                        if (ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.Switch && ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.tmpSupperTime)
                        {
                            tmp_switchEffect(1.5f, 1, true);
                        }

                        return;
                    }

                    bool isColl = false;

                    // Any other landing ends the streak before the bounce is decided.
                    ColliderGroup.layerSeries = 0;

                    if (isOpenUntouchCheck && other.gameObject.tag == "ground_collUntouch")
                    {
                        // An untouch platform ends the game except during Switch or tmpSupperTime,
                        // when it acts as a normal bounce.
                        if (ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.Switch && ColliderGroup.GetInstance().sceneState != ColliderGroup.SceneState.tmpSupperTime)
                        {
                            gameOver(string.Empty);

                            //用于停止游戏
                            Game.isStop = true;

                            return;
                        }

                        isColl = true;
                    }

                    if (other.gameObject.tag == "ground_collNormal")
                    {
                        isColl = true;
                    }

                    // Only a normal platform or a protected untouch one bounces the ball; the flag
                    // is acted on in Update, not here.
                    if (isColl)
                    {
                        isOnGround = true;
                        ColliderGroup.layerSeries2Count = 0;
                    }

                }
            }
        }
    }

    public void On_Stop()
    {
        // Only the first pooled particle is hidden: its scale is saved and shrunk to zero in 0.1
        // s, and On_Resume restores it from lzEffScale.
        if (effectList.Count <= 0)
        {
            return;
        }
        lzEffScale = effectList[0].transform.localScale;
        effectList[0].transform.DOScaleX(0, 0.1f);
        effectList[0].transform.DOScaleY(0, 0.1f);
        effectList[0].transform.DOScaleZ(0, 0.1f);
    }

    public void On_Resume()
    {
        if (effectList.Count <= 0)
        {
            return;
        }
        effectList[0].transform.DOScaleX(lzEffScale.x, 0.1f);
        effectList[0].transform.DOScaleY(lzEffScale.y, 0.1f);
        effectList[0].transform.DOScaleZ(lzEffScale.z, 0.1f);
    }

    public void on_test()
    {

    }

    public void ChangeBall(int index)
    {

        SpriteRenderer image = ballSprite.GetComponent<SpriteRenderer>();
        // index selects the skin sprite from Data's imgBall array; Start passes the saved skin
        // selection.
        Sprite s = Data.GetInstance().imgBall[index];
        image.sprite = s;
    }

}
