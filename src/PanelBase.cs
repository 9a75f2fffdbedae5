/*
 * Base for panels shown and hidden by a tween. ShowOrHide toggles isShow, and OnFinished
 * deactivates the object only once a reverse play has ended.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour
{

	protected bool isShow;
	protected UITweener _tween;
	/// <summary>
	/// Subclasses must assign _tween before calling this.
	/// </summary>
	protected virtual void Awake ()
	{
		isShow = false;

		EventDelegate eventDelegate = new EventDelegate (this, "OnFinished");
		_tween.onFinished.Add (eventDelegate);
		gameObject.SetActive (isShow);
	}

	public virtual void ShowOrHide ()
	{
		if (!isShow) {
			gameObject.SetActive (!isShow);
			_tween.PlayForward ();
		} else {
			_tween.PlayReverse ();
		}
		isShow = !isShow;
	}



	void OnFinished ()
	{
		if (!isShow) {
			gameObject.SetActive (false);
		}
	}


}
