/*
 * Revive offer shown when the hero dies or time runs out. Each enable counts a revive and prices
 * the paid option. Paying, or watching a reward ad, sets Global.isContinue and calls
 * GameManager.FreeRevive; Cancel ends the game only when no continue was granted.
 */
using UnityEngine;

public class ShowFreeRevive : MonoBehaviour {


	public GameObject _timeout;
	public GameObject _dead;


	public GameObject _btn_FreeView;
	public GameObject _btn_Cancle;
	public GameObject _btn_GoOn;

    public GameObject SharePanel;

	public UISlider _timeSlider;
	public UILabel _costLbl;
	private CommonUIManager commonUIManager;
	/// <summary>
	/// Set by GetCostbyMode during OnEnable and read by Cost.
	/// </summary>
	private int cost;

	/// <summary>
	/// Once true, later enables hide the free-ad button, so the ad revive is offered once for the
	/// lifetime of this component.
	/// </summary>
	private bool IsFreeRevived = false;

	void Awake () {
		UIEventListener.Get(_btn_FreeView).onClick = this.Show;
		UIEventListener.Get(_btn_GoOn).onClick = this.Cost;
		UIEventListener.Get(_btn_Cancle).onClick = this.Cancel;	

		commonUIManager = Singleton.getInstance("CommonUIManager") as CommonUIManager;

	}

	void OnEnable ()
	{
        // Incremented before the price is computed, so the first offer already counts one revive.
        GameManager.instance.ReviveCount++;
		if (GameManager.instance.HeroHP <= 0) {
			_timeout.SetActive (false);
			_dead.SetActive (true);
		} else {
			_timeout.SetActive (true);
			_dead.SetActive (false);
		}

		if(IsFreeRevived)
		{
			_btn_FreeView.SetActive(false);
		}

		_costLbl.text = GetCostbyMode().ToString();
		_timeSlider.value = 1;
	}

	private void Cost (GameObject go)
	{
        if (GameManager.instance.CostCoin(cost))
        {
            Global.isContinue = true;
            GameManager.instance.FreeRevive();
        }
        else
        {
            commonUIManager.ShowMessageBox("Tip", "You Have No Enough Coins", MessageBox.Style.OnlyOK, messageBoxCallback);
        }
	}

    private void messageBoxCallback(MessageBox.Result result)
    {
        switch (result) { 
            case MessageBox.Result.OK:
               break;
        }
    }

	public void Show (GameObject go)
	{
        // Remove-then-add keeps a single subscription when the button is tapped repeatedly.
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeRevive;
        RiseSdkListener.GetRewardAdSuccessEvent += GetFreeRevive;
        RiseSdk.Instance.ShowRewardAd();
	}


    private void GetFreeRevive(int obj)
    {
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeRevive;
        IsFreeRevived = true;
        // Set only once the ad has paid, so a Cancel after a skipped ad still ends the game.
        Global.isContinue = true;
        GameManager.instance.FreeRevive();
    }

    void OnDestroy()
    {
        RiseSdkListener.GetRewardAdSuccessEvent -= GetFreeRevive;
    }

	public void Cancel (GameObject go)
	{
		gameObject.SetActive (false);
		// Skipped when a revive has already set isContinue, so the game carries on.
		if (!Global.isContinue) {
			GameManager.instance.gameOver = true;
            // ShowFree froze time; ShowRate only acts while it runs.
            Time.timeScale = 1;
            GameManager.instance.ShowRate();
		}
	}

	public int GetCostbyMode ()
	{
        // A mode that matches no case leaves cost at its previous value.
        switch (Global.CurrentMode)
		{
		case GameManager.GameMode.Level:
			// On level 3 the first offer costs 3 * 100 + 1 * 500 = 800, and each further offer
			// adds 500.
			cost = Global.CurLevel.index * 100 + GameManager.instance.ReviveCount * 500;
			break;
		case GameManager.GameMode.Challenge:
			cost = 1000 + GameManager.instance.ReviveCount * 500;
			break;
		case GameManager.GameMode.Survival:
			cost = 1000 + GameManager.instance.ReviveCount * 500;
			break;
		}
		return cost;
	}
}
