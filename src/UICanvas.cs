/*
 * Runs the skin selection panel. on_btn highlights a tapped item by enlarging it, fills in the
 * name and description from Data, shows the change button only for an unlocked skin that is not
 * already selected, and shrinks the previously highlighted item. reset_btn hides the panel, clears
 * the highlight and refreshes each item's lock, mask and selected markers. changeBall_btn saves
 * the highlighted skin and applies it to the ball. Items are found by hierarchy path as "item"
 * plus the index, so the scene must contain one child for each skin name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class UICanvas : MonoBehaviour
{
    public GameObject gmText;
    public GameObject skinUI;
    /// <summary>
    /// -1 means no item is highlighted. Both indexes start that way.
    /// </summary>
    private int oldSkinItemIndex = -1;
    private int curSkinItemIndex = -1;



    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void on_btn2(int index)
    {
    }

    public void on_btn(int index)
    {
        // Tapping the item that is already highlighted does nothing, so its scale tween is not
        // restarted.
        if (this.curSkinItemIndex == index)
        {
            return;
        }

        bool unlockFlag = Data.GetSkinData(index);
        int curSelectedIndex = Data.GetSkinSelectedData();

        GameObject panel = skinUI.transform.Find("GameObject").gameObject;
        panel.SetActive(true);
        GameObject btnChange = skinUI.transform.Find("GameObject/Button").gameObject;
        // For example, a locked skin, or the skin already in use, leaves the button hidden.
        btnChange.SetActive(curSelectedIndex != index && unlockFlag); 


        GameObject item = skinUI.transform.Find("Scroll View/Viewport/Content/item" + index).gameObject;
        item.transform.DOScale(1.3f, 0.1f).SetEase(Ease.Linear);

        string ballName = Data.GetInstance().strBallName[index];
        string ballInfo = Data.GetInstance().strBallInfo[index];
        // 皮肤名称
        GameObject labName = skinUI.transform.Find("GameObject/labName").gameObject;
        labName.GetComponent<Text>().text = "" + ballName;
        // 简介
        GameObject labInfo = skinUI.transform.Find("GameObject/labInfo").gameObject;
        labInfo.GetComponent<Text>().text = "说明:" + ballInfo;

        // After this step, oldSkinItemIndex always holds the item that was highlighted before this
        // tap. For example, tapping item 2 and then item 5: on the second tap cur is 2, so old
        // becomes 2, item 2 shrinks back to 1, and cur becomes 5.
        if (oldSkinItemIndex != curSkinItemIndex)
        {
            oldSkinItemIndex = curSkinItemIndex;
        }
        if (oldSkinItemIndex != -1)
        {
            GameObject oldItem = skinUI.transform.Find("Scroll View/Viewport/Content/item" + oldSkinItemIndex).gameObject;
            oldItem.transform.DOScale(1f, 0.2f).SetEase(Ease.Linear);
        }

        curSkinItemIndex = index;
    }

    public void reset_btn()
    {
        GameObject panel = skinUI.transform.Find("GameObject").gameObject;
        panel.SetActive(false);


        // The highlighted item shrinks back and is forgotten, so tapping it again reopens the panel.
        if (curSkinItemIndex != -1)
        {
            GameObject curItem = skinUI.transform.Find("Scroll View/Viewport/Content/item" + curSkinItemIndex).gameObject;
            curItem.transform.DOScale(1f, 0.01f);
            curSkinItemIndex = -1;
        }



        int selected = Data.GetSkinSelectedData();
        // Iterates over the name list, so each entry needs a matching item with "lock", "mask" and
        // "selected" children.
        for (int i = 0; i < Data.GetInstance().strBallName.Count; i++)
        {
            GameObject item = skinUI.transform.Find("Scroll View/Viewport/Content/item" + i).gameObject;
            bool unlock = Data.GetSkinData(i);
            if (unlock)
            {
                item.transform.Find("lock").gameObject.SetActive(false);
                item.transform.Find("mask").gameObject.SetActive(false);
            }
            else
            {
                item.transform.Find("lock").gameObject.SetActive(true);
                item.transform.Find("mask").gameObject.SetActive(true);
            }

            if (selected == i)
            {
                item.transform.Find("selected").gameObject.SetActive(true);
            }
            else
            {
                item.transform.Find("selected").gameObject.SetActive(false);
            }
        }
    }

    public void changeBall_btn()
    {
        // Clears the marker on the previously selected skin before moving it.
        int lastItem = Data.GetSkinSelectedData();
        GameObject lastItemGm = skinUI.transform.Find("Scroll View/Viewport/Content/item" + lastItem).gameObject;
        lastItemGm.transform.Find("selected").gameObject.SetActive(false);
    
        // Uses the item highlighted by on_btn. The change button is shown only after such a tap.
        int curItem = curSkinItemIndex;
        // Stored in PlayerPrefs, so the choice persists between sessions.
        PlayerPrefs.SetInt(Data.skinCurSelectedFlag, curItem);
        GameObject curItemGm = skinUI.transform.Find("Scroll View/Viewport/Content/item" + curItem).gameObject;
        curItemGm.transform.Find("selected").gameObject.SetActive(true);

        ColliderGroup.GetInstance().m_ball.GetComponent<Ball>().ChangeBall(curItem);

        // 购买按钮消失
        GameObject btnChange = skinUI.transform.Find("GameObject/Button").gameObject;
        btnChange.SetActive(false);
    }



}
