/*
 * Shows message boxes using at most two instances of the CommonUIRoot prefab, so one box can
 * appear over another. ShowMessageBox creates or reuses a box and stores the caller's callback for
 * that slot. It then fills in the text, shows the buttons for the style and fades the box in.
 * active alternates which slot the next call fills, and Top records which box is on top. All
 * buttons route to the same private handlers, which report to the top box's callback and fade that
 * box out.
 */
using UnityEngine;

public class MessageBox
{
    /// <summary>
    /// Each value is the index of a button group in CommonUIDetail.buttonGroups, so the order has
    /// to match the prefab's groups.
    /// </summary>
    public enum Style
    {
        OnlyBuy,
        OnlyReplay,
        OnlyOK,
        eNumCount
    };


    public enum Result
    {
        Buy,
        Replay,
        Close,
        OK,
        FreeCoin,//  获取钻石
        eNumCount
    };

    /// <summary>
    /// Receives the button that closed the box.
    /// </summary>
    public delegate void messageBoxCallback(Result result);
}
public class CommonUIManager : MonoBehaviour
{
    public GameObject root1;
    public GameObject root2;
    public GameObject CommonUIPrefab;
    public CommonUIDetail detail1;
    public CommonUIDetail detail2;
    /// <summary>
    /// The callback for each slot; it is replaced whenever that slot is shown again.
    /// </summary>
    public MessageBox.messageBoxCallback messageBoxCallback1;
    public MessageBox.messageBoxCallback messageBoxCallback2;

    public int active = 0;  // 当前活动的是1号还是2号

    /// <summary>
    /// 顶层为几号
    /// </summary>
    public int Top = 0;
    public void ShowMessageBox(string title, string content, MessageBox.Style style, MessageBox.messageBoxCallback messageBoxCallback)
    {
        CommonUIDetail tmp = null;
        // Box 1 is built on the first call, and again after ReMoveMessageBox has destroyed it; its
        // buttons are wired to this manager's handlers.
        if (!root1)
        {
            CommonUIPrefab = Resources.Load("CommonUIRoot") as GameObject;
            root1 = Instantiate(CommonUIPrefab);
            root1.transform.parent = transform;
            tmp = root1.GetComponent<CommonUIDetail>();
            tmp.messageBoxBuyCallback = OnBuyClick;
            tmp.messageBoxConfirmCallback = OnOKClick;
            tmp.messageBoxCancleCallback = OnCancleClick;
            tmp.messageBoxReplayCallback = OnRePlayClick;
            tmp.messageBoxFreeCoinCallback = OnFreeCoinClick;
            detail1 = tmp;
            messageBoxCallback1 = messageBoxCallback;
            Top = 1;
            active = 1;
        }
        else if (!root2 && active == 1)
        {
            CommonUIPrefab = Resources.Load("CommonUIRoot") as GameObject;
            root2 = Instantiate(CommonUIPrefab);
            root2.transform.parent = transform;
            tmp = root2.GetComponent<CommonUIDetail>();
            tmp.messageBoxBuyCallback = OnBuyClick;
            tmp.messageBoxConfirmCallback = OnOKClick;
            tmp.messageBoxCancleCallback = OnCancleClick;
            tmp.messageBoxReplayCallback = OnRePlayClick;
            tmp.messageBoxFreeCoinCallback = OnFreeCoinClick;
            detail2 = tmp;
            messageBoxCallback2 = messageBoxCallback;
            Top = 2;
            active = 0;
        }
        else if (active == 0)
        {
            tmp = detail1;
            messageBoxCallback1 = messageBoxCallback;
            Top = 1;
            active = 1;
        }
        else if (root2 && active == 1)
        {
            tmp = detail2;
            messageBoxCallback2 = messageBoxCallback;
            Top = 2;
            active = 0;
        }
        tmp._titleLbl.text = title;
        tmp._contentLbl.text = content;
        // Example: OnlyReplay (1) turns on group 1 and turns off groups 0 and 2.
        for (int i = 0; i < tmp.buttonGroups.Length; i++)
        {
            if ((int)style == i)
                tmp.buttonGroups[i].SetActive(true);
            else
                tmp.buttonGroups[i].SetActive(false);
        }

        tmp._tween.PlayForward();
    }

    public void ReMoveMessageBox()
    {
        if (root1 != null)
        {
            // Both boxes are destroyed after 0.1 s. The references then read as null, so the next
            // ShowMessageBox builds box 1 again.
            Destroy(root1, 0.1f);
        }
        if (root2 != null)
        {
            Destroy(root2, 0.1f);
        }
    }

    /// <summary>
    /// Each handler calls this after the caller's callback has run.
    /// </summary>
    private void ReverseTween(CommonUIDetail detail)
    {
        detail._tween.PlayReverse();
        // The box under the one that fades is on top again.
        Top = detail == detail1 ? 2 : 1;
    }

    /// <summary>
    /// Tells the top box's caller and fades that box out; the other box is then on top.
    /// </summary>
    private void OnOKClick()
    {
        // If the top box has no callback, the box is not faded out either and stays shown.
        if (Top == 1)
        {
            if (messageBoxCallback1 == null)
            {
                return;
            }
            messageBoxCallback1(MessageBox.Result.OK);
            ReverseTween(detail1);
        }
        else
        {
            if (messageBoxCallback2 == null)
            {
                return;
            }
            messageBoxCallback2(MessageBox.Result.OK);
            ReverseTween(detail2);
        }
    }
    /// <summary>
    /// Same routing as OnOKClick, reporting Buy.
    /// </summary>
    private void OnBuyClick()
    {
        if (Top == 1)
        {
            if (messageBoxCallback1 == null)
            {
                return;
            }
            messageBoxCallback1(MessageBox.Result.Buy);
            ReverseTween(detail1);
        }
        else
        {
            if (messageBoxCallback2 == null)
            {
                return;
            }
            messageBoxCallback2(MessageBox.Result.Buy);
            ReverseTween(detail2);
        }
    }

    /// <summary>
    /// Same routing, reporting Replay.
    /// </summary>
    private void OnRePlayClick()
    {
        if (Top == 1)
        {
            if (messageBoxCallback1 == null)
            {
                return;
            }
            messageBoxCallback1(MessageBox.Result.Replay);
            ReverseTween(detail1);
        }
        else
        {
            if (messageBoxCallback2 == null)
            {
                return;
            }
            messageBoxCallback2(MessageBox.Result.Replay);
            ReverseTween(detail2);
        }
    }

    /// <summary>
    /// Same routing, reporting Close.
    /// </summary>
    private void OnCancleClick()
    {
        if (Top == 1)
        {
            if (messageBoxCallback1 == null)
            {
                return;
            }
            messageBoxCallback1(MessageBox.Result.Close);
            ReverseTween(detail1);
        }
        else
        {
            if (messageBoxCallback2 == null)
            {
                return;
            }
            messageBoxCallback2(MessageBox.Result.Close);
            ReverseTween(detail2);
        }
    }

    /// <summary>
    /// 免费获取钻石
    /// </summary>
    private void OnFreeCoinClick()
    {
        // Same routing, reporting FreeCoin.
        if (Top == 1)
        {
            if (messageBoxCallback1 == null)
            {
                return;
            }
            messageBoxCallback1(MessageBox.Result.FreeCoin);
            ReverseTween(detail1);
        }
        else
        {
            if (messageBoxCallback2 == null)
            {
                return;
            }
            messageBoxCallback2(MessageBox.Result.FreeCoin);
            ReverseTween(detail2);
        }
    }
}
