/*
 * Fires an enemy machine gun while WeaponFree is set. This object, which carries the trail, slides
 * between StartPosition and EndPosition. Each frame it sphere-casts forward and sends CannonHit
 * with ShellPower to whatever it hits. A coroutine started in Start decides WeaponFree. For normal
 * aircraft it probes ahead while the AI pilot is in Attack. With AlwaysAttack it fires in bursts
 * whenever the player is within 10 units. Update does nothing while the TargetUpdater's
 * InUpdateRange returns false.
 */
using UnityEngine;
using System.Collections;

public class EnemyAircraftMachineGun : MonoBehaviour { 
	
	
 	public Transform StartPosition;
 	public Transform EndPosition;
	public float TTime = 0;
	public float ShellPower = 0.001f;
	public float HitRadius = 1;
	
	Transform MyTransform;

	public LayerMask raymask;

	RaycastHit hit;
	
	public AircraftAiPilot Aircraft;
	
	public bool WeaponFree;
	public bool AlwaysAttack = false;
	
	Interface GCinterface;


	
	TrailRenderer Trail;
	AudioSource SFXMachineGun;
	
	TargetUpdater TargetUpd;
	
	void Start(){
		
		GameObject GO = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)GO.GetComponent(typeof(Interface));

		Trail = (TrailRenderer)gameObject.GetComponent(typeof(TrailRenderer));
		SFXMachineGun = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
		
		MyTransform = transform;
		
		WeaponFree = false;
		
		if (AlwaysAttack){
			// A random delay of up to 0.1 s staggers each gun's checks.
			StartCoroutine(BossAttackCheck(Random.value*0.1f));
		}else{
			StartCoroutine(AttackCheck(Random.value*0.1f));
		}
		
		StartPosition.LookAt(EndPosition);
		
		// The TargetUpdater is found among the parent's children, so this object needs a parent
		// that has one.
		TargetUpd = (TargetUpdater) gameObject.transform.parent.gameObject.GetComponentInChildren(typeof(TargetUpdater));
		
		if ((StartPosition == null) || (EndPosition == null) || (Aircraft == null)){
		if (Debug.isDebugBuild) Debug.Log("EnemyAircraftMachineGun vars Not Set "+ gameObject.name);
		Debug.Break();
		}
	}
	
	
	void Update () {
	
	  if (!TargetUpd.InUpdateRange()) {
	   return;
	  } 
		
	  	if (WeaponFree == true){
			Trail.enabled = true;
			SFXMachineGun.enabled = true;
			
		    Debug.DrawRay(StartPosition.position,StartPosition.forward*10);

			if (Physics.SphereCast(StartPosition.position,HitRadius,StartPosition.forward, out hit, 10,raymask))    {
				if (Debug.isDebugBuild) Debug.Log("Sending cannonhit to object "+ hit.transform.gameObject.name);
				hit.transform.gameObject.SendMessage("CannonHit",ShellPower);				
			}
   	          
			// TTime advances 6 cycles per second and wraps from 1 back to 0. Each wrap snaps the
			// muzzle back to StartPosition.
			TTime += 6 * Time.deltaTime;
			
			TTime = Mathf.Repeat(TTime, 1);
			MyTransform.localPosition = Vector3.Lerp (StartPosition.localPosition, EndPosition.localPosition,TTime);  
        }else{
			Trail.enabled = false;
			SFXMachineGun.enabled = false;
			
			
		}
	
	
	
	}
	
	IEnumerator BossAttackCheck(float waitTime){
		
		yield return new WaitForSeconds(waitTime);
		while(true){
			float Dist =Vector3.Distance(GameController.instance.PlayerAircraft.GetPosition(),MyTransform.position);
		if (Debug.isDebugBuild) Debug.Log("Dist "+Dist);
			if (Dist < 10){
			   WeaponFree = true;
			}else{
				WeaponFree = false;
			}		
		
			// Firing lasts ten times the start delay, then WeaponFree drops for one delay. For
			// example, a delay of 0.05 gives 0.5 s bursts with 0.05 s gaps.
			yield return new WaitForSeconds(waitTime*10);

				WeaponFree = false;

			yield return new WaitForSeconds(waitTime);			
		}	
	}
	
	IEnumerator AttackCheck(float waitTime){		
		yield return new WaitForSeconds(waitTime);
		while(true){
			if (Aircraft.State == AircraftAiPilot.states.Attack)   {
				
			    Debug.DrawRay(StartPosition.position,StartPosition.forward*15);
	
				// This probe is wider and longer than the damage cast in Update, at radius 4 over
				// 15 units. It is rechecked every 0.5 s while attacking and every 1 s otherwise.
				if (Physics.SphereCast(StartPosition.position,4,StartPosition.forward, out hit, 15,raymask))    {
					WeaponFree = true;
				}else{
					WeaponFree = false;
				}
			
				yield return new WaitForSeconds(0.5f);					
			
			}else{
			   yield return new WaitForSeconds(1);					
			}

		}	
	}

}
