/*
 * Title screen. Awake initialises the ad SDK, hands the configured weapon and level paths to the
 * Data singleton, and restores the coin label, the gift and a time scale of 1. Two reward handlers
 * share RiseSdkListener.GetRewardAdSuccessEvent: GetGiftCoin pays 2000 coins once per save, and
 * GetFreeCoin pays 200. Each starter removes the other handler before subscribing, and each
 * handler removes itself when it pays. The frame counter drives the flow material as in
 * LevelSelect.
 */
using UnityEngine;

public class StartHunt : MonoBehaviour
{
	private Data data;
	public Options _options;
	public string weaponPath;
	public string levelPath;
	public UILabel _coinsLbl;
	private CommonUIManager _commonUIManager;
    private float timer = 0;
	

	private bool isflow = false;
	public GameObject flow;
    private float FlowIntaval = 2;
	private int frames = 0;
	private Renderer render;

    public Collider gift;
	void Awake ()
	{
        RiseSdk.Instance.Init();
        // Clears the Rate flag that RatePlane sets.
        PlayerPrefs.DeleteKey("Rate");
		data = Singleton.getInstance ("Data") as Data;
		data.weaponPath = this.weaponPath;
		data.levelPath = this.levelPath;
		render = flow.GetComponent<Renderer> ();
		_commonUIManager = Singleton.getInstance ("CommonUIManager") as CommonUIManager;
		// Removes the manager's message box when a manager exists.
		if (_commonUIManager != null) {
			_commonUIManager.ReMoveMessageBox ();
		
		}
		_coinsLbl.text = PlayerPrefs.GetInt ("Coin", 0).ToString ();

        // Gift defaults to 1, so a fresh save shows the gift; GetGiftCoin stores 0.
        if (PlayerPrefs.GetInt("Gift", 1) == 1)
        {
            gift.enabled = true;
        }
        else
        {
            gift.enabled = false;
        }
        Time.timeScale = 1;
	}

	void Start ()
	{
        RiseSdk.Instance.CloseBanner();
        AudioManager.Instance.Play("MainBgm");
	}

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Delete))
        {
            RiseSdk.Instance.OnExit();
        }

        // Same cycle as LevelSelect.Update: values from 0 to 1 over flowRate + 1 frames.
        if (frames > Global.flowRate) frames = 0;
        render.material.SetFloat("_uvadd", (float)frames / Global.flowRate);
        frames++;
    }

	public void OnStartClick ()
	{
		Application.LoadLevel (Global.gunShop);

	}

	public void OnOptionClick ()
	{
		_options.ShowOrHide ();
	}

    public void MoreGame()
    {
        RiseSdk.Instance.ShowMore();
    }

	public void GetCoin()
	{
		_commonUIManager.ShowMessageBox (Global.GetCoinTitle, Global.GetCoinTip, MessageBox.Style.OnlyReplay, this.RecieveMessageBoxCallback);
	}

    public void OnGiftClick()
    {
        // Only one reward handler is pending at a time, so an ad pays either the gift or the free
        // coins, never both.
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeCoin;
        RiseSdkListener.GetRewardAdSuccessEvent -= GetGiftCoin;
        RiseSdkListener.GetRewardAdSuccessEvent += GetGiftCoin;
        RiseSdk.Instance.ShowRewardAd();
    }

    private void GetGiftCoin(int obj)
    {
        RiseSdkListener.GetRewardAdSuccessEvent -= GetGiftCoin;
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + 2000);
        _coinsLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
        // Disabling the collider and storing Gift = 0 make the gift one-time across launches.
        gift.enabled = false;
        _commonUIManager.ShowMessageBox(Global.GiftTitle, Global.GiftTip, MessageBox.Style.OnlyOK, RecieveMessageBoxCallback);
        PlayerPrefs.SetInt("Gift", 0);
    }

	private void RecieveMessageBoxCallback (MessageBox.Result result)
	{
		switch (result) {
		case MessageBox.Result.Close:
			break;
		case MessageBox.Result.Replay:
			Application.LoadLevel (Global.gunShop);
			break;

		case MessageBox.Result.FreeCoin:
			FreeCoin ();
			break;
		}
	}

    public void FreeCoin()
    {
        RiseSdkListener.GetRewardAdSuccessEvent -= GetGiftCoin;
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeCoin;
        RiseSdkListener.GetRewardAdSuccessEvent += GetFreeCoin;
        RiseSdk.Instance.ShowRewardAd();
    }

    private void GetFreeCoin(int obj)
    {
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeCoin;
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + 200);
        _coinsLbl.text = PlayerPrefs.GetInt("Coin", 0).ToString();
    }

    void OnDestroy()
    {
        RiseSdkListener.GetRewardAdSuccessEvent -= GetGiftCoin;
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeCoin;
    }
}
