/*
 * Runs one play session in the main scene and is reachable through the static instance. Awake sets
 * up the mode in Global.CurrentMode: it reads the current mission row, or spawns the challenge or
 * survival prefab and uses that prefab's mission data, then places the player. Update advances a
 * clock once a second, counting down in Level and Challenge and up in Survival. In Level mode it
 * checks the targets on each tick, and it offers a revive when time runs out, as HurtPlayer does
 * on death. A passed level goes through ShowRate, RateCallback and TryNextLevel, which freezes
 * time, shows the result panel and saves progress in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.FPS;

public class GameManager : MonoBehaviour
{

    // Public Variables
    public Transform[] StartPos;
    /// <summary>
    /// Assigned in Awake with no check, so the most recently awakened GameManager is the one other
    /// scripts reach.
    /// </summary>
    public static GameManager instance;

    [HideInInspector]
    public int curLevel;

    public bool gameOver;
    public bool nextLevel;
    [HideInInspector]
    public bool IsGamePause = true;
    public bool canMove = true;
    public GameObject player;

    public UIInit GamePlane;
    public OverPanelInit OverPlane;
    public ButtonCtrl ctrl;

    public GameObject PausePanel;
    public GameObject RatePanel;
    public GameObject MiniMap;
    public GameObject GunZoom;
    public GameObject Crosshair;
    public GameObject ActionCamera;
    public GameObject GunView;
    public GameObject FPSCamera;
    /// <summary>
    /// FPS camera local position captured at init, used by SWAT_PlayerControler as the base for the
    /// shake.
    /// </summary>
    public Vector3 localCameraPositionTemp;
    public Vector3 localCameraRotationTemp;
    public GameObject ShowFreeRivive;
    public float[] ZoomFOVLists;

    /// <summary>
    /// Health on a 0–100 scale; the life bar fill is HeroHP / 100, so 40 shows 0.4.
    /// </summary>
    public int HeroHP = 100;

    public SWAT_LevelData LevelDatas;
    public ParticleSystem HitHeroParticle;

    public Canvas EasyTouchControlsCanvas;

    public ETCButton zoom;
    public ETCButton zoomDouble;

    private int curScore;
    private float time;
    /// <summary>
    /// Seconds left in Level and Challenge, or seconds survived in Survival.
    /// </summary>
    private float curTime;
    private float lastTime;
    private int curPosition;
    private int weaponIndex;
    private Camera cameraOfAction;
    private float saveTime;
    /// <summary>
    /// Once the rate prompt has been passed in this session, ShowRate goes straight to
    /// RateCallback.
    /// </summary>
    private bool hasrate;

    [HideInInspector]
    public int DestroyCarsNum;
    [HideInInspector]
    public int KillEnemyNum;
    [HideInInspector]
    public int headShotNum;
    public GameObject[] weapons;

    public float curZoom;
    public GameObject Car;
    public int ReviveCount;

    public enum GameMode
    {
        Level,
        Challenge,
        Survival,
        None,
    }

    void Awake()
    {

        Application.targetFrameRate = 30;

        // Initial static variables
        instance = this;

        player = GameObject.FindGameObjectWithTag("MainPlayer");
        // Global.CurLevel.index is one-based and curLevel is the zero-based mission index, so
        // level 3 reads Missions[2]. Global.CurLevel must be set before this scene loads.
        curLevel = Global.CurLevel.index - 1;

        // Runs in Awake so mission data and the player's position are ready before any Start.
        GameInit();

        // Initial variables
        gameOver = false;
        nextLevel = false;
        IsGamePause = false;
    }

    // Use this for initialization
    void Start()
    {
        RiseSdk.Instance.CloseBanner();
        if (ActionCamera)
            cameraOfAction = ActionCamera.GetComponent<Camera>();
        lastTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (gameOver || nextLevel || IsGamePause)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
            {
                Time.timeScale = 1;
                // While over, passed or paused, only the back key is handled. It restores normal
                // time, because the end panels freeze it, and returns to the start page.
                Application.LoadLevel(Global.startPage);
            }
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            ctrl.OnPauseClick();
        }

        // A tick needs one second since the last tick, time above zero, an unfrozen game and the
        // action camera off. Survival starts at 1, so it passes this test and only counts up. With
        // a limit of 60, Level mode reaches 0 after 60 ticks.
        if (Time.time > lastTime + 1 && curTime > 0 && Time.timeScale > 0.000001 && !cameraOfAction.enabled)
        {
            lastTime = Time.time;
            if (Global.CurrentMode == GameMode.Survival)
            {
                curTime++;
                if (Global.isContinue)
                    Global.isContinue = false;
            }
            else
            {
                curTime--;
                if (Global.isContinue)
                    Global.isContinue = false;
            }
            // Only Level mode checks its targets here; Challenge and Survival never reach
            // CheckPassLevel from Update.
            if (Global.CurrentMode == GameMode.Level)
            {
                if (curTime < 27 && Global.isContinue)
                {
                    Global.isContinue = false;
                }

                CheckPassLevel();
            }
        }
        else if (Global.CurrentMode != GameMode.Survival && curTime <= 0)
        {
            // Runs every frame while time is out, but ShowFree freezes time on its first call, so
            // the prompt opens once.
            NpcContainer.Instance.cause = NpcContainer.CauseOfLose.TimeOut;
            ShowFree();
        }
    }

    public void ShowFree()
    {
        // Deferred while the action camera plays. It also does nothing once time is frozen or the
        // level is passed, which prevents a revive prompt on top of the result panel.
        if (cameraOfAction.enabled) return;
        if (Time.timeScale > 0.000001 && !nextLevel)
        {
            Time.timeScale = 0;
            ShowFreeRivive.SetActive(true);
            ActionCamera.SetActive(false);
            EasyTouchControlsCanvas.enabled = false;
        }
    }

    public void FreeRevive()
    {
        ActionCamera.SetActive(true);
        IsGamePause = false;
        GamePlane.gameObject.SetActive(true);
        OverPlane.gameObject.SetActive(false);
        EasyTouchControlsCanvas.enabled = true;
        MiniMap.SetActive(true);
        ShowFreeRivive.SetActive(false);
        // ShowFree froze time; the revived game runs again.
        Time.timeScale = 1;
        HeroHP = 100;
        GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount = 1;
        // Timed modes get at least 30 seconds back: 0 becomes 30, and 45 stays 45.
        if (Global.CurrentMode != GameMode.Survival && curTime < 30)
        {
            curTime = 30;
        }
        NpcContainer.Instance.ResetNpcs();
        Global.gunshooted = false;
    }

    public void GameOver()
    {
        StartCoroutine("TryGameOver");
    }

    IEnumerator TryGameOver()
    {
        // Set before waiting, so Update stops ticking and CheckPassLevel cannot pass the level
        // during the wait.
        gameOver = true;
        while (cameraOfAction.enabled)
        {
            yield return null;
        }

        ActionCamera.SetActive(false);
        ShowFreeRivive.SetActive(false);
        Time.timeScale = 0;
        EasyTouchControlsCanvas.enabled = false;
        GamePlane.gameObject.SetActive(false);
        PausePanel.SetActive(false);
        OverPlane.gameObject.SetActive(true);
        MiniMap.SetActive(false);
        RiseSdk.Instance.ShowAd("passlevel");
    }

    public void NextLevel()
    {
        StartCoroutine("TryNextLevel");
    }

    IEnumerator TryNextLevel()
    {
        while (cameraOfAction.enabled)
        {
            yield return null;
        }
        // This wait uses scaled time, so it finishes only because RateCallback sets timeScale to 1
        // before calling NextLevel.
        yield return new WaitForSeconds(0.3f);
        Time.timeScale = 0;
        nextLevel = true;
        ActionCamera.SetActive(false);
        ShowFreeRivive.SetActive(false);
        MiniMap.SetActive(false);
        GamePlane.gameObject.SetActive(false);
        OverPlane.gameObject.SetActive(true);
        PausePanel.SetActive(false);
        EasyTouchControlsCanvas.enabled = false;
        // curLevel is zero-based, so adding 2 gives the one-based number of the next level:
        // finishing level 5 (curLevel 4) gives 6.
        int nextLevelNum = curLevel + 2;
        int stars = GetStarNumByReviveCount();
        if (Global.CurLevel.starNum < stars)
        {
            Global.CurLevel.starNum = stars;
        }
        if (Global.CurrentMode == GameMode.Level)
        {
            Global.CurLevel.state = Level.State.Complete;
            // The "Level" preference is a bitmask of passed one-based indices; level 3 sets bit 8.
            // The block below therefore runs only on a level's first pass.
            if ((PlayerPrefs.GetInt("Level") & (1 << Global.CurLevel.index)) == 0)
            {
                if (nextLevelNum <= 20)
                    Data.levelMap[Global.CurLevel.index + 1].state = Level.State.UnLock;
                if (nextLevelNum > PlayerPrefs.GetInt("MaxLevel", 1))
                    PlayerPrefs.SetInt("MaxLevel", nextLevelNum);
                // Passing level 10 for the first time, which raises MaxLevel to 11, flags the
                // challenge unlock notice; passing level 15 (MaxLevel 16) flags survival.
                if (PlayerPrefs.GetInt("MaxLevel", 1) == 11 && curLevel + 1 == 10)
                {
                    Global.ChallengeUnlocking = true;
                }
                if (curLevel + 1 == 15 && PlayerPrefs.GetInt("MaxLevel", 1) == 16)
                {
                    Global.SurvivalUnlocking = true;
                }
            }
            // The bit is set after the check, so the first-pass block cannot repeat for this
            // level.
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") | (1 << Global.CurLevel.index));
        }

        // Capped at the mission count: with 20 missions, finishing level 20 stores 20 rather than
        // 21.
        PlayerPrefs.SetInt("CurLevel", nextLevelNum >= LevelDatas.Missions.Length ? LevelDatas.Missions.Length : nextLevelNum);
        RiseSdk.Instance.ShowAd("passlevel");
    }


    private int GetStarNumByReviveCount()
    {
        int stars = 0;
        // 3=没死过,2=死过一次,1=死过一次以上
        if (ReviveCount == 0)
        {
            stars = 3;
        }
        else if (ReviveCount == 1)
        {
            stars = 2;
        }
        else
        {
            stars = 1;
        }
        // Saves only an improvement, under "StarNum" plus the one-based index.
        if (stars > Global.CurLevel.starNum)
        {
            Global.CurLevel.starNum = stars;
            PlayerPrefs.SetInt("StarNum" + Global.CurLevel.index, stars);
        }
        return stars;
    }

    public bool CostCoin(int cost)
    {
        // Deducts only when the balance covers the cost; a cost equal to the balance leaves 0.
        // Otherwise nothing changes and false is returned.
        if (PlayerPrefs.GetInt("Coin", 0) >= cost)
        {
            PlayerPrefs.SetInt("Coin",
                PlayerPrefs.GetInt("Coin", 0) - cost);
            GamePlane.UpdateTotalCoin();
            return true;
        }
        return false;
    }

    IEnumerator ShowPasslevelAD()
    {
        yield return new WaitForSeconds(2);
        RiseSdk.Instance.ShowAd("passlevel");
    }

    void SetStartPosition(int position)
    {
        // position is one-based, so PlayerPos 1 uses StartPos[0].
        player.transform.position = StartPos[position - 1].position;
        player.transform.rotation = StartPos[position - 1].rotation;
    }

    /// <summary>
    /// Game initalize
    /// </summary>
    void GameInit()
    {
        HitHeroParticle.gameObject.SetActive(false);
        AudioManager.Instance.Play("GameBgm");
        // Initial Life UI
        GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount = HeroHP / 100.0f;

        localCameraPositionTemp = FPSCamera.transform.localPosition;
        localCameraRotationTemp = FPSCamera.transform.localRotation.eulerAngles;

        DestroyCarsNum = 0;
        KillEnemyNum = 0;
        Global.gunshooted = false;
        // Challenge and Survival swap LevelDatas for the spawned prefab's component and force
        // curLevel to 0, so later reads of Missions[curLevel] use its first row.
        switch (Global.CurrentMode)
        {
            case GameMode.Level:
                curTime = time = LevelDatas.Missions[curLevel].LimitTime;
                _CurPosition = LevelDatas.Missions[curLevel].PlayerPos;
                // The prefab name uses the one-based level, so curLevel 0 loads "Levels/Level 1".
                Object.Instantiate(Resources.Load("Levels/Level " + (curLevel + 1)), Vector3.zero, Quaternion.identity);
                break;

            case GameMode.Challenge:
                curLevel = 0;
                GameObject challengeObj = Object.Instantiate(Resources.Load("Challenge/Challenge"), Vector3.zero, Quaternion.identity) as GameObject;
                LevelDatas = challengeObj.GetComponent<SWAT_LevelData>();
                curTime = time = LevelDatas.Missions[0].LimitTime;
                _CurPosition = LevelDatas.Missions[0].PlayerPos;

                break;

            case GameMode.Survival:
                curLevel = 0;
                // Starts at 1 rather than 0 so the clock condition in Update, which requires
                // curTime above 0, lets Survival count up.
                curTime = 1;
                GameObject survivalObj = Object.Instantiate(Resources.Load("Survival/Survival"), Vector3.zero, Quaternion.identity) as GameObject;
                LevelDatas = survivalObj.GetComponent<SWAT_LevelData>();
                _CurPosition = LevelDatas.Missions[0].PlayerPos;

                break;

        }
        SetStartPosition(_CurPosition);
    }

    public int _CurPosition
    {
        get { return curPosition; }
        set { curPosition = value; }
    }

    public int _CurScore
    {
        get { return curScore; }
        set { curScore = value; }
    }

    public float _CurTime
    {
        get { return curTime; }
    }

    public void HurtPlayer(int AttackDamage)
    {
        // A dead hero takes no further damage until FreeRevive restores HeroHP.
        if (HeroHP <= 0)
        {
            return;
        }

        HitHeroParticle.gameObject.SetActive(true);
        HitHeroParticle.Play(true);

        NGUITools.PlaySound(Resources.Load("Audio/Hurt") as AudioClip);
        if (GamePlane.gameObject.activeInHierarchy)
            GamePlane.GetHurt();

        HeroHP -= AttackDamage;

        GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount = HeroHP / 100.0f;

        // HP is floored at 0 after the bar update, and the revive prompt opens with Death as the
        // cause.
        if (HeroHP <= 0)
        {
            HeroHP = 0;
            NpcContainer.Instance.cause = NpcContainer.CauseOfLose.Death;
            ShowFree();
        }
    }

    internal void DestroyCar(int score, bool isTarget)
    {
        // Only target kills count toward the mission, but every kill adds its score.
        if (isTarget)
        {
            DestroyCarsNum++;
        }
        _CurScore += score;
    }

    internal void KillEnemy(int score, bool isTarget)
    {
        if (isTarget)
        {
            KillEnemyNum++;
        }
        _CurScore += score;
    }

    void CheckPassLevel()
    {
        // All three targets use >=, so a target of 0 is met at once. With KillEnemy 10 and the
        // other targets 0, the level passes on the first clock tick after the tenth target kill.
        if (KillEnemyNum >= LevelDatas.Missions[curLevel].KillEnemy && DestroyCarsNum >= LevelDatas.Missions[curLevel].ShootCar && _CurScore >= LevelDatas.Missions[curLevel].GetScore && HeroHP > 0 && !cameraOfAction.enabled && !gameOver)
        {
            // Setting this stops further clock ticks and the time-out branch in Update.
            nextLevel = true;
            ShowRate();
        }
    }

    public void DestroyDestructibleObject(int score)
    {
        _CurScore += score;
    }
    public void SaveTime()
    {
        saveTime = curTime;
    }
    public void SetTime()
    {
        // Restores the value from the last SaveTime, or 0 if SaveTime has not been called.
        curTime = saveTime;
    }
    public void ShowRate()
    {
        if (cameraOfAction.enabled) return;
        // The rate prompt appears only on the first level, when "Rate" was never saved and the
        // prompt hasn't shown this session. It freezes time while open; in all other cases play
        // continues directly through RateCallback.
        if (curLevel == 0 && PlayerPrefs.GetInt("Rate", 0) == 0 && !hasrate)
        {
            if (Time.timeScale > 0.000001)
            {
                Time.timeScale = 0;
                RatePanel.SetActive(true);
                ActionCamera.SetActive(false);
                EasyTouchControlsCanvas.enabled = false;
            }
        }
        else
        {
            RateCallback();
        }
    }

    public void RateCallback()
    {
        RatePanel.SetActive(false);
        Time.timeScale = 1;
        hasrate = true;
        // Resumes time first, then continues whichever ending is pending, checking next level
        // before game over.
        if (nextLevel)
            NextLevel();
        else if (gameOver)
            GameOver();
    }
}
