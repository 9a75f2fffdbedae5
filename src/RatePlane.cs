/*
 * Buttons of the rating prompt. Good, Bad and Submit set the Rate flag, which StartHunt deletes on
 * each wake. Good calls the SDK's Rate, and Bad only plays the tween. Good, Close and Submit hand
 * control back through GameManager.RateCallback.
 */
using UnityEngine;
using System.Collections;
public class RatePlane : MonoBehaviour {
    public TweenAlpha tween;
    public void OnBadClick()
    {
        PlayerPrefs.SetInt("Rate", 1);
        tween.PlayForward();
    }

    public void OnGoodClick()
    {
        PlayerPrefs.SetInt("Rate", 1);
        RiseSdk.Instance.Rate();
        GameManager.instance.RateCallback();
    }

    public void OnCloseClick()
    {
        GameManager.instance.RateCallback();
    }

    public void TweenFinish()
    {

    }

    IEnumerator RateCallback()
    {
        yield return new WaitForSeconds(0.3f);
        GameManager.instance.RateCallback();
    }

    public void OnSubmitClick()
    {
        PlayerPrefs.SetInt("Rate", 1);
        GameManager.instance.RateCallback();
    }
}
