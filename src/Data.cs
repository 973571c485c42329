using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Data : MonoBehaviour
{
    public bool isMobile = false;
    public static Data instance;

    //小球            
    public static int ballTotal = 0;
    public List<Sprite> imgBall = new List<Sprite>();
    public List<string> strBallName = new List<string>();
    public List<string> strBallInfo = new List<string>();

    // 龙珠皮肤
    public static String skinDataFlag = "skinDataHas";
    public static String skinCurSelectedFlag = "skinCurSelected";

    // 手机设备信息
    internal String dev_idf;
    internal String dev_mod;
    internal String dev_typ;
    internal String dev_sys;
    internal String dev_mem;
    internal String dev_gme;

    private void Awake()
    {
        instance = this;

    }

    void Start()
    {
        ballTotal = strBallName.Count;
    }

    public static Data GetInstance()
    {
        return instance;
    }

    private void Update()
    {
    }

    public static string GetSkinData()
    {
        string skin = PlayerPrefs.GetString(skinDataFlag);
        // An empty stored value means nothing was saved yet, so a fresh string is built and stored
        // once. A string saved when there were fewer balls is padded with locked ones.
        if (skin == string.Empty)
        {
            skin = InitSkinData();
            PlayerPrefs.SetString(skinDataFlag, skin);
        }
        return skin.PadRight(ballTotal, '0');
    }

    public static bool GetSkinData(int index)
    {
        String skinStr = GetSkinData();

        // Each char of the skin string is one ball, "1" meaning unlocked. GetSkinData makes the
        // string at least ballTotal long; an index at or past its length throws.
        String ele = skinStr.Substring(index, 1);

        return ele.Equals("1");
    }

    public static void SetSkinDataTrue(int index)
    {
        String skinStr = GetSkinData();
        Debug.Log("s=====" + skinStr);
        // Rebuilds the string with only the char at index set to "1"; index must be below the
        // string length.
        String skinStrSet = skinStr.Substring(0, index) + "1" + skinStr.Substring(index + 1);

        PlayerPrefs.SetString(skinDataFlag, skinStrSet);
    }

    public static String InitSkinData()
    {
        String skin = string.Empty;

        for (int i = 0; i < ballTotal; i++)
        {
            // Only ball 0 starts unlocked; for ballTotal 4 this yields "1000". ballTotal is set in
            // Start, so a call before that gives an empty string.
            skin += i == 0 ? "1" : "0";
        }

        return skin;
    }

    public static int GetSkinSelectedData()
    {
        int skinIndex = PlayerPrefs.GetInt(skinCurSelectedFlag);
        return skinIndex;
    }
    
    public static void updateLocalDataOper()
    {
        string score1 = Game.GetModeScore(Game.mode1Score_flag);
        string score2 = Game.GetModeScore(Game.mode2Score_flag);

        // Stored mode scores must be integer text; int.Parse throws otherwise.
        int m1 = int.Parse(score1);
        int m2 = int.Parse(score2);

        // Unlocks are re-applied on every call; setting an already unlocked skin leaves it "1".
        if (m1 >= 100)
        {
            SetSkinDataTrue(1);
        }
        if (m2 >= 100)
        {
            SetSkinDataTrue(2);
        }
        if (m2 >= 600)
        {
            SetSkinDataTrue(6);
        }
        if (m1 >= 300)
        {
            SetSkinDataTrue(3);
        }
        if (m1 >= 400)
        {
            SetSkinDataTrue(4);
        }
        if (m1 >= 500)
        {
            SetSkinDataTrue(5);
        }

    }

}
