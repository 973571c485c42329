/*
 * Turns horizontal mouse or touch drags into Y-axis rotation of the plane's ColliderGroup. The
 * drag distance is converted to degrees using widthPerDegree, so a drag across the full screen
 * width turns about widthRoteTotal degrees. Input is ignored while the game is stopped or while
 * ColliderGroup disallows rotation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class handMoveTest : MonoBehaviour
{
    public GameObject plane;
    public float offsetTime = 0.01f;
    public float rotateSpeed = 1f;
    /// <summary>
    /// This is the minimum horizontal distance, in pixels, from lastPos. lastPos is not moved for
    /// smaller drags, so small movements add up until they cross this threshold.
    /// </summary>
    public float minPix = 5;// 实际是lengthDelta


    private Vector2 lastPos;
    private Vector2 currentPos;

    public static float g_width, g_height;
    private float widthPerDegree;
    public float widthRoteTotal = 360;// 大约手滑过屏幕就是为360度
    private enum slideVector
    {
        nullVector, left, right
    }
    private slideVector currentVector;

    private float timer;
    private ColliderGroup collgrp;
    // Use this for initialization

    // Unity程序启动的时机执行的
    void Start()
    {
        collgrp = plane.GetComponent<ColliderGroup>();

        updateScreenWH();
    }

    private void updateScreenWH()
    {
        g_width = Screen.width;
        g_height = Screen.height;

        // For example, a screen 1080 pixels wide with 360 degrees gives 3 pixels per degree. This
        // is computed only in Start, so later changes to the screen size are not picked up.
        widthPerDegree = g_width / widthRoteTotal;
    }

    // Unity更新程序的时机执行的
    void Update()
    {
    }

    private void OnGUI()
    {
        if (Game.isStop)
        {
            return;
        }

        if (!collgrp.isCanRotate)
        {
            return;
        }

        EventType eve = Event.current.type;

        if (eve == EventType.MouseDown)
        {
            lastPos = Event.current.mousePosition;
            currentPos = Event.current.mousePosition;
            timer = 0;
        }
        if (eve == EventType.MouseDrag)
        {
            currentPos = Event.current.mousePosition;
            // Drag events are processed in OnGUI, which can run more than once per frame, so this
            // accumulates Time.deltaTime once per event, not once per frame.
            timer += Time.deltaTime;
            float mouseDelta = Mathf.Abs(currentPos.x - lastPos.x);

            // 移动量小于minPix都不会触发
            if (mouseDelta < minPix)
            {
                // 不旋转
                return;
            }

            if (timer > offsetTime)
            {
                if (currentPos.x < lastPos.x)
                {
                    // For example, a 30-pixel drag at 3 pixels per degree gives 10 degrees. A
                    // leftward drag applies a positive Y angle and a rightward drag a negative
                    // one.
                    rotateSpeed = mouseDelta / widthPerDegree;
                    plane.GetComponent<ColliderGroup>().RotateSelf(new Vector3(0, rotateSpeed, 0));
                    currentVector = slideVector.left;
                }

                if (currentPos.x > lastPos.x)
                {
                    rotateSpeed = mouseDelta / widthPerDegree;
                    plane.GetComponent<ColliderGroup>().RotateSelf(new Vector3(0, -rotateSpeed, 0));
                    currentVector = slideVector.right;
                }
                // Moves the baseline only after a rotation is applied, so the next rotation
                // measures from this point.
                lastPos = currentPos;
                timer = 0;
            }
        }
        if (eve == EventType.MouseUp)
        {
            currentVector = slideVector.nullVector;
        }
    }

    public void on_btnStart()
    {
    }
}
