using UnityEngine;
using System;
using UnityEngine.UI;

public class EventInterface : MonoBehaviour
{

    Game m_game;

    public bool doPay_Oper = true;
    public bool doAdv_Oper = true;

    public bool doExitApp_UI1 = true;
    public bool doExitApp_UI2 = true;
    public bool doExitApp_SDK = true;

    public bool doStop_Oper = true;
    public bool doHome_Oper = true;
    

    void Awake()
    {
        m_game = gameObject.GetComponent<Game>();
    }

    void Start()
    {
    }

    public void operRevive()
    {
        callAndroid_doPay_Oper(100);
    }

    public void operGameAdv()
    {
        callAndroid_doAdv_Oper(200);
    }

    public void channel_set_doStop_Oper(String str)
    {
        doStop_Oper = str.Equals("0") ? false : true;
    }

    public void callAndroid_doStop_Oper(int value)
    {
        if (!doStop_Oper) return;
        Debug.Log("callAndroid_doStop_Oper====" + value);
#if UNITY_ANDROID
        AndroidCallStatic("doStop_Oper");
#endif
        Debug.Log("callAndroid_doStop_Oper====" + value);
    }

    public void channel_set_doHome_Oper(String str)
    {
        doHome_Oper = str.Equals("0") ? false : true;
    }

    public void callAndroid_doHome_Oper(int value)
    {
        if (!doHome_Oper) return;
        Debug.Log("callAndroid_doHome_Oper====" + value);
#if UNITY_ANDROID
        AndroidCallStatic("doHome_Oper");
#endif
        Debug.Log("callAndroid_doHome_Oper====" + value);
    }

    public void channel_set_doPay_Oper(String str)
    {
        doPay_Oper = str.Equals("0") ? false : true;
    }

    public void callAndroid_doPay_Oper(int value)
    {
        if (!doPay_Oper) return;

        Debug.Log("callAndroid_doPay_Oper====" + value);
#if UNITY_ANDROID
        AndroidCallStatic("doPay_Oper");
#endif
        Debug.Log("callAndroid_doPay_Oper====" + value);
    }

    public void channel_set_doAdv_Oper(String str)
    {
        doAdv_Oper = str.Equals("0") ? false : true;
    }

    public void callAndroid_doAdv_Oper(int value)
    {
        if (!doAdv_Oper) return;

        Debug.Log("callAndroid_doAdv_Oper====" + value);
#if UNITY_ANDROID
        AndroidCallStatic("doAdv_Oper");
#endif
        Debug.Log("callAndroid_doAdv_Oper====" + value);
    }

    public void channel_set_doExitApp_UI1(String str)
    {
        doExitApp_UI1 = str.Equals("0") ? false : true;
    }

    public void callAndroid_doExitApp_UI1(int value)
    {
        if (!doExitApp_UI1) return;

        Debug.Log("callAndroid_doExitApp_UI1====" + value);
#if UNITY_ANDROID
        AndroidCallStatic("doExitApp_UI1");
#endif
        Debug.Log("callAndroid_doExitApp_UI1====" + value);
    }

    public void channel_set_doExitApp_UI2(String str)
    {
        doExitApp_UI2 = str.Equals("0") ? false : true;
    }

    public void callAndroid_doExitApp_UI2(int value)
    {
        if (!doExitApp_UI2) return;

        Debug.Log("callAndroid_doExitApp_UI2====" + value);
#if UNITY_ANDROID
        AndroidCallStatic("doExitApp_UI2");
#endif
        Debug.Log("callAndroid_doExitApp_UI2====" + value);
    }
    
    public void channel_set_doExitApp_SDK(String str)
    {
        doExitApp_SDK = str.Equals("0") ? false : true;
    }

    public void callAndroid_doExitApp_SDK(int value)
    {
        if (!doExitApp_SDK) return;

        Debug.Log("callAndroid_doExitApp_SDK====" + value);
#if UNITY_ANDROID
        AndroidCallStatic("doExitApp_SDK");
#endif
        Debug.Log("callAndroid_doExitApp_SDK====" + value);
    }

    public void channel_setExitHitAble(string str) {
        if (str.Equals("0"))
        {
            m_game.setExitHitAble(false);
        }
        else
        {
            m_game.setExitHitAble(true);
        }
    }

    public void setAdvFalse()
    {
        GameObject button = m_game.LoseUI.transform.Find("btnAdv").gameObject;
        button.SetActive(false);
    }

    public void setAdvTrue()
    {
        GameObject button = m_game.LoseUI.transform.Find("btnAdv").gameObject;
        button.SetActive(true);

    }

    public void setFeeFalse()
    {

        GameObject button = m_game.LoseUI.transform.Find("btnRevive").gameObject;
        button.SetActive(false);

    }

    public void setFeeTrue()
    {
        GameObject button = m_game.LoseUI.transform.Find("btnRevive").gameObject;
        button.SetActive(true);
    }

    public void setKeepOutAdvSpace(string str)
    {
        int space = Int32.Parse(str);
        GameObject dyUI = m_game.MainUI.transform.Find("dyUI").gameObject;
        dyUI.transform.localPosition = new Vector3(0, space, 0);
    }

    public void interfaceMethod() { }

#if UNITY_ANDROID
    public void AndroidCallStatic(string method)
    {
        String packageName = Application.identifier;
        string p_className = packageName + ".UnityPlayerActivity";
        Debug.Log("className===" + p_className);
        using (AndroidJavaClass jc = new AndroidJavaClass(p_className))
        {
            jc.CallStatic(method);
        }
    }
#endif

}
