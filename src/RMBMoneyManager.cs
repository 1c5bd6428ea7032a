/*
 * Runs the cash-out panel. The balance is a float kept in PlayerPrefs under "UserMoney", shown
 * rounded to two decimals with a ￥ prefix whenever the panel is enabled or opened, and reduced by
 * TixianSuccess. TixianItem clicks set mTixianItemType and call ItemClick, which routes to
 * SelectItem to restyle every option. ShowNotEnough reads that same type to decide whether to
 * flash the notEnough message. The static instance is set only in Start, so it stays null until
 * then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RMBMoneyManager : MonoBehaviour
{
    public static RMBMoneyManager instance;
    public GameObject notEnough;
    public TextMeshProUGUI money_Text;
    public TextMeshProUGUI user_Id_Text;
    public GameObject tixianPanel;
    public GameObject tixianRecordPanel;
    /// <summary>
    /// Set by TixianItem clicks and reset to yuan_1 by ShowTixianPanel and TixianSuccess;
    /// ShowNotEnough and the notice coroutine branch on it.
    /// </summary>
    public TixianItemType mTixianItemType;
    public Sprite normal_Sprite;
    public Sprite select_Sprite;
    /// <summary>
    /// Index i must match mTixianItemString[i] and the node numbers 0 to 5 used by ItemClick. Each
    /// item needs children named MoneyText and NoticeText.
    /// </summary>
    public TixianItem[] mTixianItems;
    public string[] mTixianItemString ;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Fixed count of 1-yuan withdrawals left today, shown in item 0's notice text and checked by
    /// ShowNotEnough. Because it returns 1, the yuan_1 branch there shows no message.
    /// </summary>
    public int RMB_1()
    {
        return 1;
    }
    /// <summary>
    /// Same for the 5-yuan option (item 1), fixed at 5.
    /// </summary>
    public int RMB_5()
    {
        return 5;
    }
    private void OnEnable()
    {
        float useryue = PlayerPrefs.GetFloat("UserMoney");
        Debug.Log("提现界面有钱:"+useryue);
        // Rounding affects only the display here; the stored value is left as is, so 3.456 shows
        // as ￥ 3.46.
        useryue = (float)Math.Round(useryue, 2);
        money_Text.text = "￥ "+useryue;
    }
    /// <summary>
    /// Rounds before and after subtracting so the saved balance keeps two decimals: a stored 3.456
    /// becomes 3.46, minus an amount of 1 gives 2.46, which is written back and shown.
    /// </summary>
    public void TixianSuccess(float amount)
    {
        float useryue = PlayerPrefs.GetFloat("UserMoney");
        useryue = (float)Math.Round(useryue, 2);
        useryue -= amount;
        useryue = (float)Math.Round(useryue, 2);
        money_Text.text = "￥ " + useryue;
        PlayerPrefs.SetFloat("UserMoney", useryue);
        mTixianItemType = TixianItemType.yuan_1;
        // Resets the highlight to the first option, as ShowTixianPanel does.
        ItemClick(0);
    }
    public void BackToMainMenu()
    {
        tixianPanel.SetActive(false);
        
        // Resumes the runner's forward speed only when a Coin instance exists and is alive.
        if (Coin.Instance != null && Coin.Instance.alive)
        {
            Debug.Log("Coin.Instance 2=null");
            Coin.Instance.ResetForwardSpeed();

        }
    }
    public void GotoTixianRecordPanel()
    {
        tixianRecordPanel.SetActive(true);
    }
    public void BackToTixianPanel()
    {
        tixianRecordPanel.SetActive(false);
    }
    public void ShowTixianPanel()
    {
        // Same refresh as OnEnable, for when the panel is opened by this call rather than by being
        // enabled.
        float useryue = PlayerPrefs.GetFloat("UserMoney");
        Debug.Log("提现界面有钱:" + useryue);
        useryue = (float)Math.Round(useryue, 2);
        money_Text.text = "￥ " + useryue;
        mTixianItemType = TixianItemType.yuan_1;
        ItemClick(0);

    }
    /// <summary>
    /// node is the integer value of a TixianItemType as passed by TixianItem. Values outside 0 to 5
    /// fall to default and leave the display unchanged.
    /// </summary>
    public void ItemClick(int node)
    {
        switch (node)
        {
            default:
                break;
            case 0:
                SelectItem(0, "1元");
                break;
            case 1:
                SelectItem(1, "5元");
                break;
            case 2:
                SelectItem(2, "20元");
                break;
            case 3:
                SelectItem(3, "50元");
                break;
            case 4:
                SelectItem(4, "100元");
                break;
            case 5:
                SelectItem(5, "500元");
                break;
        }
    }
    /// <summary>
    /// Restyles every item, not only the chosen one: the item at node gets select_Sprite and a
    /// white label, and all others get normal_Sprite and a black label. Labels come from
    /// mTixianItemString. Only items 0 and 1 have their NoticeText rewritten, showing the counts
    /// from RMB_1 and RMB_5, in yellow when selected.
    /// </summary>
    public void SelectItem(int node, string txt)
    {
        // Logs the type that callers set before calling, not node.
        Debug.Log("选择了：" + mTixianItemType.ToString());
        for (int i = 0; i < mTixianItems.Length; i++)
        {
            if (i == node)
            {
                mTixianItems[i].GetComponent<Image>().sprite = select_Sprite;
                mTixianItems[i].gameObject.transform.Find("MoneyText").GetComponent<TextMeshProUGUI>().text = "<color=\"white\">"+ mTixianItemString[i]+ "</color>";
                if (i == 0)
                {
                    mTixianItems[i].gameObject.transform.Find("NoticeText").GetComponent<TextMeshProUGUI>().text = "<color=\"yellow\">(今日剩余" + RMB_1().ToString() + "份)</color>";
                }
                if (i == 1)
                {
                    mTixianItems[i].gameObject.transform.Find("NoticeText").GetComponent<TextMeshProUGUI>().text = "<color=\"yellow\">(今日剩余" + RMB_5().ToString() + "份)</color>";
                }


            }
            else
            {
                Debug.Log("未选择item:" + i);
                mTixianItems[i].GetComponent<Image>().sprite = normal_Sprite;
                mTixianItems[i].gameObject.transform.Find("MoneyText").GetComponent<TextMeshProUGUI>().text = "<color=\"black\">" + mTixianItemString[i] + "</color>";
                if (i == 0)
                {
                    mTixianItems[i].gameObject.transform.Find("NoticeText").GetComponent<TextMeshProUGUI>().text = "(今日剩余" + RMB_1().ToString() + "份)";
                }
                if (i == 1)
                {
                    mTixianItems[i].gameObject.transform.Find("NoticeText").GetComponent<TextMeshProUGUI>().text = "(今日剩余" + RMB_5().ToString() + "份)";
                }
            }
        }
    }
    /// <summary>
    /// For yuan_1 and yuan_5 the message shows only when that option's count is zero; any other
    /// type always shows it.
    /// </summary>
    public void ShowNotEnough()
    {
        if (mTixianItemType == TixianItemType.yuan_1)
        {
            if (RMB_1() == 0)
            {
                Debug.Log("当前可提现份额1:" + RMB_1());
                StartCoroutine(ShowAndHideNotEnoughMoney());
            }
        }
        else if (mTixianItemType == TixianItemType.yuan_5)
        {
            if (RMB_5() == 0)
            {
                Debug.Log("当前可提现份额5:" + RMB_5());
                StartCoroutine(ShowAndHideNotEnoughMoney());
            }
        }
        else
        {
            StartCoroutine(ShowAndHideNotEnoughMoney());
        }
        
    }
    /// <summary>
    /// Shows notEnough for one second. The text says the daily quota is used up for the 1 and 5
    /// yuan options and that the balance is too low for the rest. A second call while one is
    /// running starts another coroutine, and whichever finishes first hides the panel.
    /// </summary>
    IEnumerator ShowAndHideNotEnoughMoney()
    {
        notEnough.SetActive(true);
        if (mTixianItemType == TixianItemType.yuan_1|| mTixianItemType == TixianItemType.yuan_5)
        {
            notEnough.GetComponentInChildren<TextMeshProUGUI>().text = "今日剩余份额不足";

        }
        else
        {
            notEnough.GetComponentInChildren<TextMeshProUGUI>().text = "可提现金额不足";

        }
        yield return new WaitForSeconds(1);
        notEnough.SetActive(false);
    }
}
