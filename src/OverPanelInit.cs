/*
 * Fills the end-of-round panel each time it is enabled. It chooses Home or Next, shows success or
 * failure, and on a payout adds the round's coins to the saved total.
 */
using UnityEngine;

public class OverPanelInit : MonoBehaviour
{

	public UILabel _missionBonus;
	public UILabel _headshotBonus;
	public UILabel _totalCoin;
	public UILabel _coins;


	public GameObject _successful;
	public GameObject _success;
	public GameObject _fail;
	public GameObject Home;
	public GameObject Next;
	void OnEnable ()
	{
        // From level 20 on, only Home is offered.
        if (Global.CurLevel.index >= 20)
        {
            Home.SetActive(true);
            Next.SetActive(false);
        }
        else
        {
            Home.SetActive(false);
            Next.SetActive(true);
        }
		// In Level mode coins are paid only when nextLevel is set; Challenge and Survival always
		// show the success view and pay.
		if (Global.CurrentMode == GameManager.GameMode.Level) {
			_successful.SetActive (GameManager.instance.nextLevel);
			_fail.SetActive (GameManager.instance.gameOver);
			if (GameManager.instance.nextLevel) {
				SetUI ();
			}
		} else{
			_successful.SetActive (true);
			_fail.SetActive (false);
			_success.SetActive (false);
			SetUI ();
		}
	}

	void SetUI ()
	{
		// The mission bonus is computed net of headshots, so the total equals reward + _CurScore.
		// FirstPassageReward 300, _CurScore 150 and two headshots at 25 give 50 headshot, 400
		// mission and 450 total.
		int headshotBonus = GameManager.instance.headShotNum * Global.HeadshotScore;
		int missionBonus = GetCoinsByLevel (headshotBonus);

		_missionBonus.text = missionBonus.ToString ();
		_headshotBonus.text = headshotBonus.ToString ();
		_totalCoin.text = (headshotBonus + missionBonus).ToString ();

		// Each enable adds the round's total to the saved coins again.
		PlayerPrefs.SetInt ("Coin", PlayerPrefs.GetInt ("Coin", 0) + (headshotBonus + missionBonus));
		_coins.text = PlayerPrefs.GetInt ("Coin", 0).ToString ();
	}

	int GetCoinsByLevel (int headshotBonus)
	{
		int missionBonus = 0;
		// A Lock state matches no case and yields 0.
		switch (Global.CurLevel.state) {
		case Level.State.UnLock:
			missionBonus = Global.CurLevel.FirstPassageReward + GameManager.instance._CurScore - headshotBonus;
			break;

		case Level.State.Complete:
			missionBonus = Global.CurLevel.PassageReward + GameManager.instance._CurScore - headshotBonus;
			break;
		case Level.State.Challenge:
			missionBonus = Global.CurLevel.FirstPassageReward + Global.CurLevel.PassageReward * GameManager.instance.KillEnemyNum + GameManager.instance._CurScore - headshotBonus;
			break;
		case Level.State.Survival:
			missionBonus  = Global.CurLevel.FirstPassageReward + Global.CurLevel.PassageReward * GameManager.instance.KillEnemyNum + GameManager.instance._CurScore - headshotBonus;
			break;
		}
		return missionBonus;
	}
}
