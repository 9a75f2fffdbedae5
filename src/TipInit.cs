/*
 * Fills the level tip panel from Global.CurLevel each time it is enabled: title, content, target
 * icons with their counts, and a goal line for Challenge and Survival.
 */
using UnityEngine;

public class TipInit : MonoBehaviour
{

	public Transform EnemyIcon;
	public Transform CarIcon;
	public Transform Score;

	public UILabel _levelNameLbl;
    public UILabel _levelContentLbl;
	public UILabel _levelScoreLbl;
	public UILabel _levelDescribe;

	void OnEnable ()
	{
		_levelNameLbl.text = Global.CurLevel.title;
		_levelContentLbl.text = Global.CurLevel.content;

		SetLevelTarget ();
	}

	private void SetLevelTarget ()
	{
        LevelModeTarget();
		// Level mode matches no case and leaves _levelDescribe as it was.
		switch (Global.CurrentMode) {
		case GameManager.GameMode.Challenge: 
			_levelDescribe.gameObject.SetActive (true);
			_levelDescribe.text = "As far as possible to kill more enemies!";
			break;
		case GameManager.GameMode.Survival: 
			_levelDescribe.gameObject.SetActive (true);
            _levelDescribe.text = "As far as possible to live!";
			break;
		}
	}


	private void LevelModeTarget ()
	{
		// An icon shows only for a positive target, with its "X n" count on the child named Num.
		if (Global.CurLevel.targetEnemy > 0) {
			EnemyIcon.gameObject.SetActive (true);
			EnemyIcon.Find ("Num").GetComponent<UILabel> ().text = "X " + Global.CurLevel.targetEnemy.ToString ();
				
		} else {
			EnemyIcon.gameObject.SetActive (false);
		}

		if (Global.CurLevel.targetCar > 0) {
			CarIcon.gameObject.SetActive (true);
			CarIcon.Find ("Num").GetComponent<UILabel> ().text = "X " + Global.CurLevel.targetCar.ToString ();
		} else {
				CarIcon.gameObject.SetActive (false);
		}
	}




}
