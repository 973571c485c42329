/*
 * Animates a radial fill image and a number label toward a percentage that SetTargetProcess sets
 * through static fields. While isEffecting is false, each Update raises currentAmount by speed
 * until it reaches targetProcess. Once the bar has caught up and curProcess equals maxProcess, it
 * switches to a drain phase and waits until isUpdate2 is set again, which Effect2's scale tween
 * does when it completes. The drain lowers currentAmount by speed2. When it reaches zero during
 * SuperTime, it resets the energy statics, moves ColliderGroup to Switch and calls the ball's
 * switchEffect. Game.isStop freezes both phases.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class ProcessBar : MonoBehaviour
{
    /// <summary>
    /// Default maximum energy. SetTargetProcess overwrites it with whatever max it is given.
    /// </summary>
    public static int maxProcess = 100;// 能量100

    [SerializeField]
    private float speed;
    [SerializeField]
    private float speed2;

    [SerializeField]
    private Transform processTrans;
    [SerializeField]
    private Transform indicator;
    Tweener t1, t2;

    /// <summary>
    /// The fill target as a whole percentage from 0 to 100. SetTargetProcess derives it from the
    /// current and maximum energy.
    /// </summary>
    public static int targetProcess { get; set; }
    public static int curProcess;
    /// <summary>
    /// The percentage currently drawn. It trails targetProcess during the fill phase and falls
    /// toward 0 during the drain.
    /// </summary>
    private float currentAmount;

    public static bool isEffecting;
    private float m_LastUpdateShowTime;
    private int m_FrameUpdate;
    private float m_FPS;
    internal bool isUpdate2 = true;
    private float m_UpdateShowDeltaTime = 0.01f;
    // Use this for initialization
    void Start()
    {
        targetProcess = 0;
        // 时间测速，主循环计算实际时间
        this.m_LastUpdateShowTime = Time.realtimeSinceStartup;
    }

    void Awake()
    {
        // Caps the frame rate at 100. The fill and drain steps are added once per frame with no
        // Time.deltaTime scaling, so this cap also limits how fast the bar can move.
        Application.targetFrameRate = 100;
    }

    // Update is called once per frame
    void Update()
    {
        if (Game.isStop)
        {
            return;
        }
        if (!isEffecting)
        {
            if (currentAmount < targetProcess)
            {
                // For example, with speed 2 the bar goes from 0 to a target of 50 in 25 frames.
                // The clamp below stops it from overshooting.
                currentAmount += speed;// 动画调速
                if (currentAmount > targetProcess)
                {
                    currentAmount = targetProcess;// 最大为目标读条
                }
                indicator.GetComponent<Text>().text = "" + curProcess;// 文本为数字
                // currentAmount is a percentage from 0 to 100, so it is divided by 100 to get the
                // Image fillAmount range of 0 to 1.
                processTrans.GetComponent<Image>().fillAmount = currentAmount / 100;// 图像填充1/100
            }

            // This is a tolerance check because a float is compared with an int. The drain starts
            // only when the bar has fully caught up and the energy is at its maximum.
            if (Mathf.Abs(targetProcess - currentAmount) <= 0.000001f && curProcess == maxProcess)// 所有能量吃完
            {
                isEffecting = true;
                // Holds the drain phase idle until tmp_Effect1 sets this back to true.
                isUpdate2 = false;
            }
        }
        else
        {
            if (!isUpdate2)
            {
                return;
            }

            if (currentAmount > 0)
            {
                currentAmount -= speed2;// 动画调速
                if (currentAmount < 0)
                {
                    currentAmount = 0;
                }
                // Converts the percentage back into energy units for the label. For example,
                // currentAmount 40 with maxProcess 200 gives (int)(0.4 * 200) = 80.
                int shownEnergy = (int)(currentAmount / 100 * maxProcess);
                indicator.GetComponent<Text>().text = "" + shownEnergy;
                processTrans.GetComponent<Image>().fillAmount = currentAmount / 100;// 画圈靠这里
            }
            // The reset runs only in SuperTime. In any other scene state the bar stays empty with
            // isEffecting still true.
            if (Mathf.Abs(currentAmount) <= 0.000001f &&
                ColliderGroup.GetInstance().sceneState == ColliderGroup.SceneState.SuperTime)
            {
                // 进度条显示0
                targetProcess = 0;
                // 能量为零
                Ball.energyNum = 0;
                curProcess = 0;
                // 切换场景
                ColliderGroup.GetInstance().sceneState = ColliderGroup.SceneState.Switch;
                // 切换小球
                ColliderGroup.GetInstance().m_ball.GetComponent<Ball>().switchEffect();
                isEffecting = false;
                StopEffect();
            }
        }
    }

    /// <summary>
    /// Resets the display and the fill state. It leaves curProcess, maxProcess and isUpdate2
    /// unchanged.
    /// </summary>
    public void clear()
    {
        indicator.GetComponent<Text>().text = "" + 0;
        processTrans.GetComponent<Image>().fillAmount = 0;
        currentAmount = 0;
        targetProcess = 0;
        isEffecting = false;
    }

    /// <summary>
    /// Integer division truncates the percentage. For example, cur 37 and max 50 give 3700 / 50 =
    /// 74. max must be nonzero. A result outside 0 to 100 keeps the old targetProcess, but cur and
    /// max are still stored.
    /// </summary>
    public static void SetTargetProcess(int cur, int max)
    {
        int num = 0;
        curProcess = cur;
        maxProcess = max;

        num = cur * 100 / max;

        if (num >= 0 && num <= 100)
        {
            targetProcess = num;
        }
    }


    public void tmp_Effect1()
    {
        isUpdate2 = true;
    }

    public void tmp_StopEffect()
    {
        t1.Pause();
        t2.Pause();
    }

    public void Effect1()
    {
        tmp_Effect1();
    }

    public void Effect2()
    {
        // Scales this object to 1 over 0.5 seconds. On completion, Effect1 re-enables the drain
        // phase.
        t2 = transform.DOScale(1, 0.5f);
        t2.OnComplete(Effect1);
    }


    public void StopEffect()
    {
        tmp_StopEffect();
    }
}
