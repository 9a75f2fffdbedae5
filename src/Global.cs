/// <summary>
/// Holds process-wide state and text shared across scenes: chapter paging values for the
/// level-select swipe, prompt strings, stat caps, scene names for loading, and the current
/// session's selections. CurLevel must be set before the main scene loads, since GameManager reads
/// its index in Awake. CurrentMode selects GameManager's setup branch, while Loading opens the same
/// main scene for every mode. SWAT_PlayerControler clears isShake when a shake ends. Its Shoot
/// method sets gunshooted, and GameManager clears it on init and revive. Move keeps
/// ChapterCurrentIndex between 1 and ChapterCount.
/// </summary>
public static class Global
{
    // 章节当前序号
    public static int ChapterCurrentIndex = 1;
    // 目前章节个数
    public static int ChapterCount = 5;
    // 每个章节页面之间的间距
    public static int ChapterOffset = 900;

    public static string ChapterTitle = "Chapter locked";
    public static string ChapterLockedTip = "Complete previous missions to unlock this chapter.";

    public static string ChallengeLockedTip = "Please complete chapter 2 to unlock it.";
    public static string SurvivalLockTip = "Please complete chapter 3 to unlock it.";

    public static string GetCoinTitle = string.Empty;
    public static string GetCoinTip = "Replay previous chapter to get more coins.";

    public static string UnlockTitle = "Congratulation";
    public static string ChallengeUnlockTip = "Congratulation you have completed the second chapter to unlock the challenge mode.";
    public static string SurvivalUnlockTip = "Congratulation you have completed the third chapter to unlock the survival mode.";

    public static string BuyGunTitle = "Buy Gun";
    public static string BuyGunTip = "Are you sure to buy the gun";
    public static string GiftTitle = "Gift";
    public static string GiftTip = "You have got 2000 coins.";



    public static int HeadshotScore = 5;

    public static int maxPower = 250;
    public static float maxRate = 3.0f;
    public static int maxZoom = 10;
    public static int maxClip = 10;

    public static int weaponCount = 6;
    public static int flowRate = 200;

    public static string startPage = "StartPage";
    public static string gunShop = "GunShop";
    public static string selectLevel = "SelectLevel";
    public static string loading = "Loading";
    public static string mainScene = "MainScene_City02";


    public static bool ChallengeUnlocking;
    public static bool SurvivalUnlocking;

    public static Level CurLevel;
    public static Weapon CurWeapon;
    public static int weaponIndex;

    public static GameManager.GameMode CurrentMode;
    public static bool isShake;

    public static bool gunshooted;

    public static bool isContinue;
}
