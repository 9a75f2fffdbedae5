// Stand-in for NGUI: only the members this project calls.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1f;
    public Color color = Color.white;
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            if (mValue != value)
            {
                mValue = value;
                EventDelegate.Execute(onChange);
            }
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 0.3f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float mFactor;
    private bool mForward = true;

    public void PlayForward()
    {
        mForward = true;
        enabled = true;
    }

    public void PlayReverse()
    {
        mForward = false;
        enabled = true;
    }

    void Update()
    {
        float step = Time.unscaledDeltaTime / duration;
        mFactor = Mathf.Clamp01(mForward ? mFactor + step : mFactor - step);
        OnUpdate(mFactor);
        if (mFactor == (mForward ? 1f : 0f))
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 0f;
    public float to = 1f;
    public float value;

    protected override void OnUpdate(float factor)
    {
        // This stub only stores the interpolated value; NGUI's TweenAlpha applies it to the alpha
        // of the widget or panel it sits on.
        value = Mathf.Lerp(from, to, factor);
    }
}

public class EventDelegate
{
    private MonoBehaviour mTarget;
    private string mMethodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public void Execute()
    {
        // Private methods of base classes are only found on the type that declares them.
        for (System.Type type = mTarget.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public
                | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(mTarget, null);
                return;
            }
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Execute();
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    // NGUI's touch messages.
    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

public class UIPlaySound : MonoBehaviour
{
    public float volume = 1f;
}

public static class NGUITools
{
    private static AudioSource mSource;

    public static AudioSource PlaySound(AudioClip clip)
    {
        if (mSource == null)
        {
            mSource = new GameObject("NGUITools Sound").AddComponent<AudioSource>();
        }
        // Every clip plays at full volume here; NGUI's PlaySound scales it by the global sound
        // volume and plays nothing when that volume is near zero.
        mSource.PlayOneShot(clip);
        return mSource;
    }
}
