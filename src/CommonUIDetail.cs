/*
 * Holds the title and content labels, fade tween and button groups of one message box. Each button
 * click is forwarded to its matching callback field, which CommonUIManager fills. A click with no
 * callback assigned does nothing.
 */
using UnityEngine;
using System;

public class CommonUIDetail : MonoBehaviour
{
    public TweenAlpha _tween;
    public UILabel _titleLbl;
    public UILabel _contentLbl;
    public Action messageBoxConfirmCallback;
    public Action messageBoxBuyCallback;
    public Action messageBoxReplayCallback;
    public Action messageBoxCancleCallback;
    public Action messageBoxFreeCoinCallback;

    /// <summary>
    /// One group per MessageBox.Style; CommonUIManager turns on only the group whose index equals
    /// the style's number.
    /// </summary>
    public GameObject[] buttonGroups = new GameObject[3];

    public void OnBuyClick()
    {
        if (messageBoxBuyCallback == null)
        {
            return;
        }

        messageBoxBuyCallback();
    }

    public void OnOKClick()
    {
        if (messageBoxConfirmCallback == null)
        {
            return;
        }

        messageBoxConfirmCallback();

    }
    public void OnReplayClick()
    {
        if (messageBoxReplayCallback == null)
        {
            return;
        }

        messageBoxReplayCallback();

    }

    public void OnCancleClick()
    {
        if (messageBoxCancleCallback == null)
        {
            return;
        }

        messageBoxCancleCallback();
    }

    public void OnFreeCoinClick()
    {
        if (messageBoxFreeCoinCallback == null)
        {
            return;
        }

        messageBoxFreeCoinCallback();
    }
}
