/*
 * Builds up photo progress while the camera input is held. Each such frame it spends film and
 * sphere-casts 10 units below the player aircraft against two layer masks. It then adds the hit
 * count times the frame time to Base1 or Base2. Each tally is capped at 10, with a matching done
 * message, and UpdateData is broadcast on every active frame.
 */
using UnityEngine;

public class CameraPod : MonoBehaviour {

 	public Transform CameraTransform;
	
	public LayerMask raymask1;
	public LayerMask raymask2;
  
	public Aircraft PlayerAircraft;

	public float Film = 1000;
	public float Base1;
	public float Base2;
	
	Transform MyTransform;
	Interface GCinterface;
	AudioSource SFXCamera;
		
	void Start(){
		GameObject GO = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)GO.GetComponent(typeof(Interface));
		// Casts start from the player aircraft's transform, not from this object.
		MyTransform = GameController.instance.PlayerAircraft.transform;		
		SFXCamera = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
	}
	
	void Update () {
	

		 if (GCinterface.PlayerButtons[1] == true || Input.GetKey(KeyCode.LeftShift) && Film > 0)
		{
			// Film drains at 100 units per second, so the default 1000 lasts 10 seconds of
			// holding.
			Film -= Time.deltaTime*100;
			if (Film < 0){
				Messenger<bool>.Broadcast("UpdateData",true);
				Film = 0;
				return;
			}
			
			Debug.DrawRay(MyTransform.position,MyTransform.up*-10);
			
			RaycastHit[] hits;
			 hits = Physics.SphereCastAll(MyTransform.position, 5f, -MyTransform.up, 10f,(int)raymask1);			
			if(hits.Length > 0){
				// For example, 3 hits in a 0.02 s frame add 0.06. Once the cap is reached,
				// PrimaryDone is sent again on every frame that still has hits.
				Base1 += hits.Length*Time.deltaTime;
				if (Base1 > 10){
					Base1 = 10;
					Messenger.Broadcast("PrimaryDone");
				}				
				if (Debug.isDebugBuild) Debug.Log("Camera taken pictures1 :"+Base1);
			}			
			
			 hits = Physics.SphereCastAll(MyTransform.position, 5f, -MyTransform.up, 10f,(int)raymask2);			
			if(hits.Length > 0){
				Base2 += hits.Length*Time.deltaTime;
				if (Base2 > 10){
					Base2 = 10;
					Messenger.Broadcast("SecondaryDone");
				}				
				
				if (Debug.isDebugBuild) Debug.Log("Camera taken pictures2 :"+Base2);

			}			
  
	SFXCamera.enabled = true;
  Messenger<bool>.Broadcast("UpdateData",true);
        }else{
		SFXCamera.enabled = false;	
	    }			
	
		
	}

}
