/*
 * Passes player actions to the GunHanddle on the same object and plays a short camera shake.
 * Update does nothing until Global.isShake is set. It then bobs the FPS camera upward from
 * GameManager.instance.localCameraPositionTemp with a shrinking offset, and after five ticks it
 * clears the flag and restores the infrared view unless the gun is zoomed. Shoot and double zoom
 * are ignored while time is frozen. Footstep and zoom sounds are limited by time since the level
 * loaded.
 */
using Assets.SWAT.GamePlay.CharacterRobot;
using Assets.SWAT.Scripts.FPS.Npc;
using UnityEngine;

namespace Assets.Scripts.FPS
{
	public class SWAT_PlayerControler : MonoBehaviour {

		private GunHanddle gunHanddle;

		private int zoom;

		private AudioSource mAudioSource;

		public AudioClip FootStepAudioClip;
		public AudioClip ZoomAudioClip;
		
		/// <summary>
		/// Minimum seconds between footstep sounds, compared against Time.timeSinceLevelLoad.
		/// </summary>
		private float FootStepInterval = 0.33f;
		private float ZoomInterval = 1f;

		/// <summary>
		/// Load time of the last played sound. At 0, the first step plays once more than 0.33 s
		/// have passed since the level loaded.
		/// </summary>
		private float PlayFootStepTime;
		private float PlayZoomTime;
		
		/// <summary>
		/// The character of player.
		/// </summary>
		public CharacterController cc;
		[HideInInspector]
		public Vector3 direction;
		[HideInInspector]
		public Vector3 rotationDif;
		private Vector3 localCameraRotationOffset = Vector3.zero;

	    private Vector3 delta = Vector3.zero;
        /// <summary>
        /// Shake ticks so far; the shake ends when this reaches 5.
        /// </summary>
        private int timer = 0;
	    /// <summary>
	    /// Shake ticks per second. At 5 each tick lasts 0.2 s, so a shake takes about one second.
	    /// </summary>
	    private float fps = 5;
	    private float frameTime = 0.0F;
        /// <summary>
        /// Current upward shake offset in local units. Each tick keeps 20% of it: 0.5, then 0.1,
        /// then 0.02, then 0.004.
        /// </summary>
        private float shakeDelta = 0.5f;
        

	    private void Awake()
	    {
	        gunHanddle = GetComponent<GunHanddle>();

	        mAudioSource = GetComponent<AudioSource>();
	        
	        PlayFootStepTime = 0;

            cc = GetComponent<CharacterController>();

	    }

        public void CameraForceRotation(Vector3 axis)
        {
            localCameraRotationOffset = axis;
        }

	    void Update()
	    {
	        if (!Global.isShake)
	        {
	            return;
	        }

	        if (timer >= 5)
	        {
	            // Resets every counter so the next shake starts again from a 0.5 offset.
	            Global.isShake = false;
	            timer = 0;
	            fps = 5;
	            frameTime = 0F;
                shakeDelta = 0.5f;
                if (!gunHanddle.CurrentGun.Zooming)
                {
                    gunHanddle.Infrared();
                }
            }
            else
	        {
                frameTime += Time.deltaTime;
                
                // A tick ends once frameTime passes 1/fps, here 0.2 s.
                if (frameTime > 1F / fps) {
                    timer++;
                    frameTime = 0F;
	                shakeDelta = Mathf.Lerp(shakeDelta, 0, 0.8f);
	            }

	            // Within a tick the camera slides from its base position up to base plus
	            // shakeDelta as frameTime runs from 0 to 0.2 s, then drops back when frameTime
	            // resets, giving a decaying sawtooth.
	            GameManager.instance.FPSCamera.transform.localPosition = Vector3.Lerp(
                        GameManager.instance.localCameraPositionTemp,
                        GameManager.instance.localCameraPositionTemp + shakeDelta * Vector3.up,
                        (frameTime) / (1F/fps));
	        }
	    }

	    public void HideGun(bool visible)
		{
			if ( GameManager.instance.GunView)
				GameManager.instance.GunView.GetComponent<Camera>().enabled = visible;
		}

		/// <summary>
		/// Shoot.
		/// </summary>
		public void Shoot()
		{
		    // A frozen game, paused or showing a panel, ignores shots, and gunshooted is not
		    // raised.
		    if(Time.timeScale == 0)
		    {
		        return;
            }

			if (gunHanddle)
			{
			    gunHanddle.Shoot();
			}

		    // Raised even without a GunHanddle. GameManager clears it at game start and on revive.
		    Global.gunshooted = true;
		}

		public void Zoom_Double()
		{
		    if (Time.timeScale == 0)
		    {
		        return;
            }

		    gunHanddle.Zoom();
		}

		public void Zoom()
		{
		    // While frozen, the zoom goes to factor 1. Otherwise the value from GamePlane.SetValue
		    // is applied only when it is positive.
		    if (Time.timeScale == 0)
		    {
                gunHanddle.Zoom(1);
            }
            else
            {
                float fovcost = GameManager.instance.GamePlane.SetValue();
                if (fovcost > 0)
                {
                    gunHanddle.Zoom(fovcost);
                }
            }
        }

		/// <summary>
		/// Plaies the foot step sound.
		/// </summary>
		public void PlayFootStepSound()
        {
            // Plays only if more than FootStepInterval has passed since the last step, so rapid
            // calls collapse into one sound.
            if (Time.timeSinceLevelLoad > PlayFootStepTime + FootStepInterval)
			{
				PlayFootStepTime = Time.timeSinceLevelLoad;
				// Volume comes from the saved "Sound" preference, defaulting to full volume.
				GetComponent<AudioSource>().PlayOneShot(FootStepAudioClip, PlayerPrefs.GetFloat("Sound", 1));
			}
		}

		public void PlayZoomSound()
		{
			// Same rule as footsteps, with at most one zoom sound per second.
			if (Time.timeSinceLevelLoad > PlayZoomTime + ZoomInterval)
			{
				PlayZoomTime = Time.timeSinceLevelLoad;
			    GetComponent<AudioSource>().PlayOneShot(ZoomAudioClip, PlayerPrefs.GetFloat("Sound", 1));
			}
		}

		public void SwitchGun()
		{
			gunHanddle.SwitchGun();
		}
        
        public void InfraredTarget()
        {
            gunHanddle.InfraredTarget();
        }
    }
}
