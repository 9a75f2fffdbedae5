using UnityEngine;

/// <summary>
/// The mission's buttons, bound in the inspector on the game, pause and results panels.
/// </summary>
public class ButtonCtrl : MonoBehaviour
{
    public void OnPauseClick()
    {
        Time.timeScale = 0;
        GameManager.instance.IsGamePause = true;
        GameManager.instance.PausePanel.SetActive(true);
        GameManager.instance.EasyTouchControlsCanvas.enabled = false;
    }

    public void OnResumeClick()
    {
        Time.timeScale = 1;
        GameManager.instance.IsGamePause = false;
        GameManager.instance.PausePanel.SetActive(false);
        GameManager.instance.EasyTouchControlsCanvas.enabled = true;
    }

    public void OnHomeClick()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Global.startPage);
    }

    /// <summary>
    /// After a win the next level loads; after a loss the same level is played again.
    /// </summary>
    public void OnNextClick()
    {
        Time.timeScale = 1;
        if (GameManager.instance.nextLevel)
        {
            Global.CurLevel = Data.levelMap[Global.CurLevel.index + 1];
        }
        Application.LoadLevel(Global.loading);
    }
}
