/*
 * Swings a door about its local Y axis between the DoorOpenY and DoorClosedY angles. Toggle checks
 * GameController's MyKeys bitmask for every key in UnlockKeys. If all are held, it flips DoorState
 * and restarts StateTime, and Update then eases the angle over 4 seconds. If keys are missing, a
 * held/needed count shows on the HUD for 2 seconds instead.
 */
using UnityEngine;


public class DoorLock : MonoBehaviour { 
	

	Transform MyTransform;
	float CurrentY;
	float StateTime;
	
	public _DoorStates DoorState;
	public enum _DoorStates{Open,Closed};
	public float DoorOpenY;
	public float DoorClosedY;
	
	public GameController._Keys[] UnlockKeys;
	
	GameController GameControl;

	void Start () {
		GameObject GO = GameObject.FindWithTag("GameController");
		GameControl = (GameController)GO.GetComponent(typeof(GameController));
		
		MyTransform = gameObject.transform;
		
		if (DoorState == _DoorStates.Open){
			CurrentY = DoorOpenY;
		}else{
		    CurrentY = DoorClosedY;
		}
		// A StateTime of 1 means the door is at rest, so Update does nothing until the first
		// successful Toggle.
		StateTime = 1;
		
		MyTransform.localRotation = Quaternion.Euler(new Vector3(0,CurrentY,0));
	}
	
	void Update () {
		
		if (StateTime < 1){
			
			switch (DoorState){
				case _DoorStates.Open: 
				
				StateTime += Time.deltaTime*0.25f;
				// LerpAngle takes the shorter way round, so going from 350 to 10 turns 20 degrees,
				// not 340.
				CurrentY = Mathf.LerpAngle(DoorClosedY,DoorOpenY,StateTime);

				break;
				
				case _DoorStates.Closed: 
				
				StateTime += Time.deltaTime*0.25f;
				CurrentY = Mathf.LerpAngle(DoorOpenY,DoorClosedY,StateTime);

				break;
				
			}
			MyTransform.localRotation = Quaternion.Euler(new Vector3(0,CurrentY,0));
				
			
		}
		
	}
	
	void ClearHUD(){
				Messenger<string>.Broadcast("HudMessage",string.Empty);
	}
	
	public void Toggle(){
		if (Debug.isDebugBuild) Debug.Log("Door Toggle");

		// Toggles are ignored until a swing is 90% done, which takes about 3.6 s.
		if (StateTime < 0.9f){
			return;
		}
		bool Unlocked = true;
		int NumberOfKeys = 0;
		
		foreach  (GameController._Keys key in UnlockKeys){			
			// Each key is a bit flag. The door opens only if every listed bit is set, and
			// NumberOfKeys counts how many of them are held.
			if ((GameControl.MyKeys & (int)key) == 0){
				Unlocked = false;
			}else{
			NumberOfKeys ++;
			}
		}
		
		if (Unlocked == false){
			
			
			Messenger<string>.Broadcast("HudMessage","Collect keys\n"+NumberOfKeys+"/"+UnlockKeys.Length);	
			Invoke("ClearHUD",2);
			return;
		}
	
		
		switch (DoorState){
			case _DoorStates.Open: 
			DoorState = _DoorStates.Closed;
			break;
			case _DoorStates.Closed: 
			DoorState = _DoorStates.Open;
			break;			
		}
		StateTime = 0;
	}
	
}
