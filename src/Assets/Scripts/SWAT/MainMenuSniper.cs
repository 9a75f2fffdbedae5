/*
 * Animates a menu sniper. Every ShootTime seconds after the level loads, Update cross-fades to a
 * standing or kneeling attack chosen at random. ShowShootParticle spawns the muzzle effect at
 * ShootParticlePosition and plays the AudioSource. Bolt plays the bolt animation and then fades
 * back to idle.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
	public class MainMenuSniper : MonoBehaviour 
	{
	    public Transform ShootParticle;
	    public Transform ShootParticlePosition;
	    private Animation mAnimation;
	    private string IdleAnimtationStr = "Idle";
	    private string BoltAnimtationStr = "Add";
	    private string StandAttackAnimtationStr = "Attack01";
	    private string KneelAttackAnimtationStr = "Attack02";
	    /// <summary>
	    /// Seconds between attacks; the Inspector keeps it between 5 and 1000.
	    /// </summary>
	    [Range(5, 1000)]
	    public float ShootTime = 10;
	    private float LastShootTime;
	    private AudioSource mAudioSource;
	    void Awake () 
	    {
	        mAnimation = GetComponent<Animation>();
            mAudioSource = GetComponent<AudioSource>();
	        LastShootTime = 0;
	    }
	
	    public void Bolt() 
	    {
	        mAnimation.Play(BoltAnimtationStr);
	        mAnimation.CrossFade(IdleAnimtationStr, 1);
	    }
	
	    void Update () 
	    {
	        // Example: with ShootTime 10 and LastShootTime 0, the first attack starts once more
	        // than 10 seconds have passed since load.
	        if (Time.timeSinceLevelLoad - LastShootTime > ShootTime)
	        {
	            LastShootTime = Time.timeSinceLevelLoad;
	            Shoot();
	        }
	    }
	
	    void Shoot()
	    {
	        // Random.Range with int bounds never returns the upper bound, so 0 or 1 picks the
	        // standing or kneeling attack with equal odds.
	        mAnimation.CrossFade(Random.Range(0, 2) == 0 ? StandAttackAnimtationStr : KneelAttackAnimtationStr, .2f);
	    }
	
	    public void ShowShootParticle()
	    {
            Transform ps = Instantiate(ShootParticle, ShootParticlePosition.position, ShootParticlePosition.rotation);
	        // Parenting the effect and zeroing its local position keeps it on the muzzle as the
	        // model moves.
	        ps.parent = ShootParticlePosition;
	        ps.localPosition = Vector3.zero;
	        mAudioSource.Play();
	    }
	
	    public void HideShootParticle()
	    {
	        
	    }
	}
}
