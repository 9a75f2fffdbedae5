/*
 * Keeps one music player alive across scenes. The first AudioManager to wake becomes Instance and
 * survives scene loads, and any later copy destroys its own object. Play loads the clip from
 * Audio/ in Resources, starts it at the saved Music volume, and ignores a request for the track
 * that is already current. Stop clears that name, so the same track can start again.
 */
using UnityEngine;

/// <summary>  
/// Music  
/// </summary>  
public class AudioManager : MonoBehaviour 
{  
    private AudioSource audioMgr;
    private string curMusicName = string.Empty; 
    private AudioClip ac;
    #region singleton  

    private static AudioManager instance = null;
    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            audioMgr = this.GetComponent<AudioSource>(); 
        }
        DontDestroyOnLoad(this.gameObject);
    }
    #endregion

    public void Play(string fileName)  
    {
        if (!fileName.Equals(curMusicName))
        {
            ac = Resources.Load("Audio/" + fileName) as AudioClip;
            audioMgr.clip = ac;
            audioMgr.Play();
            // The volume is 1 when no Music preference is saved, and it is read again for each new
            // track.
            audioMgr.volume = PlayerPrefs.GetFloat("Music", 1);
            curMusicName = fileName;
            
        }
    }
    public void Stop()
    {
        audioMgr.Stop();
        curMusicName = string.Empty;
    }
}
