/*
 * Drives the level-selection screen. Awake wires the buttons, restores the coin total and sound
 * volume, and works out the current chapter from the saved level. Start positions the chapter
 * panel and asks levelManager to report taps through RecieveLevelCallBack. By level state, that
 * callback either refuses with a message box or stores the level in Global.CurLevel, fills the
 * detail labels, sets Global.CurrentMode and moves the highlight particle. The arrows step
 * Global.ChapterCurrentIndex, which PanelMove reads to slide the panel. Play, back, Escape and the
 * coin popup's Replay each drop the ChapterController singleton before loading a scene.
 */
using UnityEngine;
using System;
public class LevelSelect : MonoBehaviour {

    public UILabel _levelNameLbl;
    public UILabel _levelTitleLbl;
    public UILabel _levelContentLbl;
    public UILabel _levelTargetLbl;
    public UILabel _levelRewardLbl;
    public GameObject _playBtn;
    public GameObject _backBtn;

    public GameObject _getCoinBtn;

    public UILabel _totalCoinLbl;

    public GameObject _leftBtn;
    public GameObject _rightBtn;
    public GameObject Partical;

    public LevelManager levelManager;
    public CommonUIManager commonUIManager;
    public ChapterController chapterController;

    public UISprite CarIcon;
    public UISprite EnemyIcon;

    /// <summary>
    /// Frame counter for the material in Update; it runs from 0 up to Global.flowRate + 1 and then
    /// wraps.
    /// </summary>
    int frames = 0;
    public Renderer render;

    void Awake()
    {
        UIEventListener.Get(_backBtn).onClick = this.OnBackClick;
        UIEventListener.Get(_playBtn).onClick = this.OnPlayClick;
        UIEventListener.Get(_getCoinBtn).onClick = this.OnGetCoinClick;
        UIEventListener.Get(_leftBtn).onClick = this.OnLeftClick;
        UIEventListener.Get(_rightBtn).onClick = this.OnRightClick;
        _totalCoinLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();

        // Five saved levels per chapter, by integer division on the 1-based level: CurLevel 7
        // gives (7 - 1) / 5 + 1 = 2, and CurLevel 5 gives 1.
        Global.ChapterCurrentIndex = (PlayerPrefs.GetInt("CurLevel", 1) - 1) / 5 + 1;

        // Applies the saved sound volume (default 1) to every UIPlaySound present at load;
        // Options.OnValueChange does the same when its slider moves.
        UIPlaySound[] sources = FindObjectsOfType<UIPlaySound>();
        foreach (UIPlaySound source in sources)
        {
            source.volume = PlayerPrefs.GetFloat("Sound", 1);
        }
    }

    // Use this for initialization
	void Start () {

        RiseSdk.Instance.ShowBanner("MB");
        // Whatever the inspector put in these fields is replaced by the registered singletons.
        commonUIManager = Singleton.getInstance("CommonUIManager") as CommonUIManager;
        chapterController = Singleton.getInstance("ChapterController") as ChapterController;
        chapterController.SetChapterIndexLbl(Global.ChapterCurrentIndex);
        // Snaps the panel straight to the chapter without PanelMove's easing: chapter 3 sits at x
        // = -2 * ChapterOffset.
        chapterController.ChapterPanel.transform.localPosition = new Vector3(-(Global.ChapterCurrentIndex - 1) * Global.ChapterOffset, 0, 0);
        // The arrows must match the derived chapter before the first tap.
        CheckWards();
        levelManager.InitLevel(this.RecieveLevelCallBack);

        // Each unlock notice shows once, because its flag is cleared right after the box is
        // requested; both notices can be requested in the same Start.
        if (Global.ChallengeUnlocking)
        {
            commonUIManager.ShowMessageBox(Global.UnlockTitle, Global.ChallengeUnlockTip, MessageBox.Style.OnlyOK, this.RecieveMessageBoxCallBack);
            Global.ChallengeUnlocking = false;
        }

        if (Global.SurvivalUnlocking)
        {
            commonUIManager.ShowMessageBox(Global.UnlockTitle, Global.SurvivalUnlockTip, MessageBox.Style.OnlyOK, this.RecieveMessageBoxCallBack);
            Global.SurvivalUnlocking = false;
        }
	}

    void SetParticalPosition(int index)
    {
        // Level indices are 1-based, hence index - 1; reparenting makes the particle follow the
        // selected level's object.
        Partical.transform.parent = levelManager.levelGroup[index - 1].transform;
        Partical.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Receives the 1-based index and the Level of a tapped entry. Refused taps leave
    /// Global.CurLevel and Global.CurrentMode at the previous selection.
    /// </summary>
    void RecieveLevelCallBack(int index, Level level)
    {
        switch (level.state)
        {
            case Level.State.Lock:
                commonUIManager.ShowMessageBox(Global.ChapterTitle, Global.ChapterLockedTip, MessageBox.Style.OnlyOK, RecieveMessageBoxCallBack);
                break;

            case Level.State.UnLock:
            case Level.State.Complete:
                Global.CurLevel = levelManager.levelGroup[index - 1].level;
                _levelNameLbl.text = "Level " + Global.CurLevel.index;
                _levelTitleLbl.text = Global.CurLevel.title;
                _levelContentLbl.text = Global.CurLevel.content;
                EnemyIcon.gameObject.SetActive(Global.CurLevel.targetEnemy > 0);
                CarIcon.gameObject.SetActive(Global.CurLevel.targetCar > 0);
                // Enemy and car targets show as one count: 3 enemies and 2 cars give "X 5", and
                // the icons above tell which kinds apply.
                _levelTargetLbl.text = "X " + (Global.CurLevel.targetEnemy + Global.CurLevel.targetCar);
                // Shows the repeat reward by default; an unlocked level that is not yet complete
                // shows the first-clear reward instead.
                _levelRewardLbl.text = Global.CurLevel.PassageReward.ToString();
                if (Global.CurLevel.state == Level.State.UnLock)
                {
                    _levelRewardLbl.text = Global.CurLevel.FirstPassageReward.ToString();
                }
                Global.CurrentMode = GameManager.GameMode.Level;
                SetParticalPosition(index);
                break;
            case Level.State.Challenge:
                // Challenge needs a saved MaxLevel of at least 10; the default is 1, so a fresh
                // save is refused.
                if (PlayerPrefs.GetInt("MaxLevel", 1) < 10)
                {
                    commonUIManager.ShowMessageBox(Global.ChapterTitle, Global.ChallengeLockedTip, MessageBox.Style.OnlyOK, RecieveMessageBoxCallBack);
                }
                else
                {
                    Global.CurLevel = levelManager.levelGroup[index - 1].level;
                    _levelNameLbl.text = "Challenge";
                    _levelTitleLbl.text = Global.CurLevel.title;
                    _levelContentLbl.text = Global.CurLevel.content;
                    _levelTargetLbl.text = "X ?";
                    // The total depends on kills, so a first reward of 500 and 20 per kill reads
                    // "500+20*?", matching OverPanelInit's Challenge payout.
                    _levelRewardLbl.text = Global.CurLevel.FirstPassageReward.ToString() + "+" + Global.CurLevel.PassageReward + "*?";
                    Global.CurrentMode = GameManager.GameMode.Challenge;
                    SetParticalPosition(index);
                }
                break;

            case Level.State.Survival:
                // Survival needs a saved MaxLevel of at least 15.
                if (PlayerPrefs.GetInt("MaxLevel", 1) < 15)
                {
                    commonUIManager.ShowMessageBox(Global.ChapterTitle, Global.SurvivalLockTip, MessageBox.Style.OnlyOK, RecieveMessageBoxCallBack);
                }
                else
                {
                    Global.CurLevel = levelManager.levelGroup[index - 1].level;
                    _levelNameLbl.text = "Survival";
                    _levelTitleLbl.text = Global.CurLevel.title;
                    _levelContentLbl.text = Global.CurLevel.content;
                    _levelTargetLbl.text = "X ?";
                    _levelRewardLbl.text = Global.CurLevel.FirstPassageReward.ToString() + "+" + Global.CurLevel.PassageReward + "*?";
                    Global.CurrentMode = GameManager.GameMode.Survival;
                    SetParticalPosition(index);
                }
                break;
        }
    }

    /// <summary>
    /// Only Replay and FreeCoin act; OK, Buy and Close just let the box go.
    /// </summary>
    void RecieveMessageBoxCallBack(MessageBox.Result result)
    {
        switch (result)
        {
            case MessageBox.Result.OK:
                break;
            case MessageBox.Result.Buy:
                break;
            case MessageBox.Result.Replay:
                // The only OnlyReplay box on this screen is the get-coin popup; its Replay drops
                // the ChapterController singleton and then reloads Global.selectLevel.
                Singleton.RemoveInstance("ChapterController");
                Application.LoadLevel(Global.selectLevel);
                break;
            case MessageBox.Result.Close:
                break;

            case MessageBox.Result.FreeCoin:
                GetFreeCoin();
                break;
        }
    }

    public void OnRightClick(GameObject go)
    {
        // Steps are clamped to 1..ChapterCount, and CheckWards runs either way. Only the index
        // changes here; PanelMove eases the panel to it.
        if (Global.ChapterCurrentIndex < Global.ChapterCount)
        {
            Global.ChapterCurrentIndex++;
            chapterController.SetChapterIndexLbl(Global.ChapterCurrentIndex);
        }
        CheckWards();
    }

    public void OnLeftClick(GameObject go)
    {
        // Stops at chapter 1.
        if (Global.ChapterCurrentIndex > 1)
        {
            Global.ChapterCurrentIndex--;
            chapterController.SetChapterIndexLbl(Global.ChapterCurrentIndex);
        }
        CheckWards();
    }

    /// <summary>
    /// Hides the arrow at the first or last chapter and shows the other one, so with a single
    /// chapter only the left arrow is hidden.
    /// </summary>
    public void CheckWards()
    {
        if (Global.ChapterCurrentIndex == 1)
        {
            _leftBtn.SetActive(false);
            _rightBtn.SetActive(true);
            return;
        }

        if (Global.ChapterCurrentIndex == Global.ChapterCount)
        {
            _rightBtn.SetActive(false);
            _leftBtn.SetActive(true);
            return;
        }

        _leftBtn.SetActive(true);
        _rightBtn.SetActive(true);
    }


    void OnGetCoinClick(GameObject go)
    {
        commonUIManager.ShowMessageBox(Global.GetCoinTitle, Global.GetCoinTip, MessageBox.Style.OnlyReplay, this.RecieveMessageBoxCallBack);
    }
    private void OnPlayClick(GameObject go)
    {
        // Both singletons are dropped, and every CommonUIDetail object is scheduled for
        // destruction 0.1 s later before the loading scene is requested.
        Singleton.RemoveInstance("ChapterController");
        Singleton.RemoveInstance("CommonUIManager");

        CommonUIDetail[] panels = FindObjectsOfType<CommonUIDetail>();
        for (int i = 0; i < panels.Length; i++)
        {
            Destroy(panels[i].gameObject, 0.1f);
        }
        Application.LoadLevel(Global.loading);
    }

    private void OnBackClick(GameObject go)
    {
        Singleton.RemoveInstance("ChapterController");
        Application.LoadLevel(Global.gunShop);
    }

    // Update is called once per frame
	void Update () {

        // Escape or Delete returns to the start page.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Delete))
        {
            Singleton.RemoveInstance("ChapterController");
            Application.LoadLevel(Global.startPage);
        }

        // Feeds 0, 1/flowRate, ..., 1 to the material's _uvadd and then wraps: with flowRate 4 the
        // values are 0, 0.25, 0.5, 0.75, 1, 0, ...
        if (frames > Global.flowRate) frames = 0;
        render.material.SetFloat("_uvadd", (float)frames / Global.flowRate);
        frames++;
	}


    public void GetFreeCoin()
    {
        // Removing before adding keeps a single subscription when the button is tapped repeatedly,
        // so one watched ad pays once.
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeCoin;
        RiseSdkListener.GetRewardAdSuccessEvent += GetFreeCoin;
        RiseSdk.Instance.ShowRewardAd();
    }

    /// <summary>
    /// Unsubscribes before paying, so reward ads shown later elsewhere add nothing here. Each
    /// completed ad adds 200 coins, and the int argument is ignored.
    /// </summary>
    private void GetFreeCoin(int obj)
    {
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeCoin;
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + 200);
        _totalCoinLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
    }

    void OnDestroy()
    {
        // A reward that arrives after this screen is gone must not reach it.
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeCoin;
    }
}
