/*
 * Drives the HUD from GameManager.instance. Start lays out mission rows for the current mode and
 * hooks the zoom slider, then Update refreshes time, score and mission counters every frame. In
 * Level mode each mission with a positive goal gets a row and a "/goal" suffix, and the others are
 * hidden. Survival and Challenge show all three rows without suffixes. Holding the zoom slider
 * deactivates the touch pad until release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIInit : MonoBehaviour {
	public UILabel txt_Time;
	public UILabel txt_Score;
	public Transform EnemyTransform;
	public Transform CarTransform;
	public Transform ScoreTransform;
	public UILabel EnemyNumLabel;
	public UILabel CarNumLabel;
	public UILabel ScoreNumLabel;
	public UILabel GoldNumLabel;
	public GameObject HurtEffect;
	public UISlider zoomSlider;
	public UILabel zoomLbl;
	public ETCTouchPad touchPad;
    

    int[] targets;
    int[] huntered;

    /// <summary>
    /// Appended to the counters in Update; a suffix left null for a hidden Level row concatenates
    /// as nothing.
    /// </summary>
    string EnemyNumSuffix;
    string CarNumSuffix;
    string ScoreNumSuffix;

	// Use this for initialization
	void Start () {
		SetUI ();
        UIEventListener.Get(zoomSlider.gameObject).onPress = OnPress;
    }
    void OnPress(GameObject go, bool state) {
        if (state)
        {
                touchPad.activated = false;
            
        }
        else
        {
                touchPad.activated = true;
        }
    }
	// Update is called once per frame
	void Update () {
		txt_Time.text = TimeUtil.FormatSecondToString ((int)GameManager.instance._CurTime,true);
		txt_Score.text = GameManager.instance._CurScore.ToString ();
		
		EnemyNumLabel.text = GameManager.instance.KillEnemyNum+EnemyNumSuffix;
		CarNumLabel.text = GameManager.instance.DestroyCarsNum+CarNumSuffix;
		ScoreNumLabel.text = GameManager.instance._CurScore+ScoreNumSuffix;
	}


	void SetUI(){
			switch (Global.CurrentMode) {
			case GameManager.GameMode.Level:
				// i counts the rows shown so far, so the first visible row sits at y 0, the second
				// at -70 and the third at -140.
				int i=0;
				if (GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].KillEnemy > 0) {
					EnemyTransform.localPosition = -70*i*Vector3.up;
					i++;
					EnemyNumSuffix = "/"+GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].KillEnemy;
				} else {
					EnemyTransform.gameObject.SetActive(false);				
				}
				if (GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].ShootCar > 0) {
					CarTransform.localPosition = -70*i*Vector3.up;
					i++;
					CarNumSuffix = "/"+GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].ShootCar;
				} else {
					CarTransform.gameObject.SetActive(false);				
				}
				if (GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].GetScore > 0) {
					ScoreTransform.localPosition = -70*i*Vector3.up;
					i++;
					ScoreNumSuffix = "/"+GameManager.instance.LevelDatas.Missions [GameManager.instance.curLevel].GetScore;
				} else {
					ScoreTransform.gameObject.SetActive(false);				
				}
				break;
			case GameManager.GameMode.Survival:
                // Survival also hides the parent object of the time label.
                txt_Time.transform.parent.gameObject.SetActive(false);

                InitSAndC();	
				break;
			case GameManager.GameMode.Challenge:
                InitSAndC();
                break;
			}
		// The coin count comes from the PlayerPrefs key Coin, or 0 if it is absent;
		// UpdateTotalCoin rereads the same key.
		GoldNumLabel.text = PlayerPrefs.GetInt ("Coin", 0).ToString ();
		HurtEffect.SetActive (false);
	}


    void InitSAndC()
    {
        // Rows here go enemy at 0, score at -70, car at -140, which is not the Level-mode order of
        // enemy, car, score.
        int i = 0;
        
            EnemyNumSuffix = CarNumSuffix = ScoreNumSuffix = string.Empty;
            EnemyTransform.localPosition = -70*i*Vector3.up;
            i++;
            ScoreTransform.localPosition = -70*i*Vector3.up;
            i++;
            CarTransform.localPosition = -70*i*Vector3.up;
    }

	public void GetHurt(){
		HurtEffect.SetActive (true);
		// A second call within two seconds starts another coroutine, and the earlier one still
		// hides the effect at its own deadline.
		StartCoroutine(HideEffect(2f));
	}

	IEnumerator HideEffect(float time){
		yield return new WaitForSeconds (time);
		HurtEffect.SetActive (false);
	}
	
    /// <summary>
    /// Maps slider 0..1 linearly onto zoom 1..weapon zoom, stores the result in
    /// GameManager.instance.curZoom and returns it. With a zoom of 4, a slider value of 0.5 gives
    /// 2.5, which the label shows as 2x after truncation.
    /// </summary>
    public float SetValue()
    {
        //setValue should go from 1 to current weapon zooom/
        float value = zoomSlider.value*(Global.CurWeapon.zoom-1)+1;
        // The cap applies only when the truncated value exceeds the weapon's zoom.
        if ((int)value > Global.CurWeapon.zoom)
        {
            value = Global.CurWeapon.zoom;
        }
        GameManager.instance.curZoom = value;

        zoomLbl.text = ((int)value).ToString() + "x";
        return value;
    }



	public void UpdateTotalCoin(){
		GoldNumLabel.text = PlayerPrefs.GetInt ("Coin", 0).ToString ();
	}
}
