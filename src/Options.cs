/*
 * Options panel whose music and sound sliders save to PlayerPrefs and take effect at once. Show
 * and hide fading comes from PanelBase, so Awake must find the TweenAlpha before calling
 * base.Awake, which hooks that tween.
 */
using UnityEngine;

public class Options : PanelBase
{
	private UISlider _musicSlider;
	private UISlider _soundSlider;
	private UISprite _backBtn;
    private UISprite _rateBtn;

	private float musicPercent = 0;
	private float soundPercent = 0;

	protected override void Awake ()
	{
		
		_musicSlider = transform.Find ("Contains/Option/Music/Slider").GetComponent<UISlider> ();
		_soundSlider = transform.Find ("Contains/Option/Sound/Slider").GetComponent<UISlider> ();
		_backBtn = transform.Find ("Contains/Btn_Back").GetComponent<UISprite> ();
        _rateBtn = transform.Find("Contains/Btn_Rate").GetComponent<UISprite>();

        _tween = GetComponent<TweenAlpha>();

		// The saved values load before the delegate is attached, so setting them here never
		// reaches OnValueChange.
		_musicSlider.value = PlayerPrefs.GetFloat ("Music", 0.5f);
		_soundSlider.value = PlayerPrefs.GetFloat ("Sound", 0.5f);

        EventDelegate eventDelegate = new EventDelegate(this, "OnValueChange");

        if (this._musicSlider)
        {
            this._musicSlider.onChange.Add(eventDelegate);
        }

        if (this._soundSlider)
        {
            this._soundSlider.onChange.Add(eventDelegate);
        }

        UIEventListener.Get(_backBtn.gameObject).onClick = this.OnBackClick;
        UIEventListener.Get(_rateBtn.gameObject).onClick = this.OnRateClick;

		base.Awake ();

	}

    private void OnRateClick(GameObject go)
    {
        RiseSdk.Instance.Rate();
    }

	private void OnBackClick (GameObject go)
	{
		ShowOrHide ();

	}

	public override void ShowOrHide ()
	{
		base.ShowOrHide ();
	}

    /// <summary>
    /// Both sliders share this handler, so moving either one rewrites both keys. Music goes to the
    /// AudioSource on the object named AudioManager, and sound goes to every UIPlaySound currently
    /// in the scene.
    /// </summary>
    public void OnValueChange()
    {
        musicPercent = _musicSlider.value;
        soundPercent = _soundSlider.value;

        PlayerPrefs.SetFloat("Music", musicPercent);

        PlayerPrefs.SetFloat("Sound", soundPercent);

        GameObject.Find("AudioManager").GetComponent<AudioSource>().volume = musicPercent;

        UIPlaySound[] sources = FindObjectsOfType<UIPlaySound>();
        foreach (UIPlaySound source in sources)
        {
            source.volume = PlayerPrefs.GetFloat("Sound", 1);
        }
     }
}
