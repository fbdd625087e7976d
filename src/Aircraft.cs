using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Aircraft : MonoBehaviour 
{
	//The public variables should be self explanatory, but the numbers don't mean a heck of a lot to
	//anyone not used to dealing with 3D normals a (dot product ...) if you want to know more
	//check out : http://forum.unity3d.com/viewtopic.php?t=27907

    public Transform CockpitCam;
    public Transform CockpitLookAt;
    public Transform FollowCamera;
    
    private bool _PausePlayer = false;
    
    private	GameController	GameControl;
	public Transform MyTransform;
	private Vector3 Orientation;
    public CharacterController CController;
    public float WingAngle = 0;
    public float PitchAngle = 0;

    private float Pitch = 0;    //Pitch(+) Dive(-)
    private float Roll = 0;     //Roll(+) Right(-)
    private float Heading = 0;  //Roll converted to Turn
    private Vector3 Velocity = Vector3.zero;

    public float ArmourFactor = 0.5f;
    public float Health = 1f;

    public int Missiles = 5;
    public int MaxMissiles = 5;
    public int Cannon = 500;
    public int MaxCannon = 500;

    public float PitchDamping = 4;
    public float RollDamping = 4;
    public float HeadingDamping = 2;
    public float RollAutoLevel = 0.2f;      //Return to Wings Level
    public float PitchAutoLevel = 0.2f;     //Return to Level
    public float MaxRoll = 60;               //Max allowable Roll Angle
    public float MaxPitch = 40;              //Max allowable Pitch
    public float HeadingSpeed = 2.0f;        //Heading change due to roll - arcade mode style
    public float Thrust = 0.5f;     //Acceleration

	//Missile Impact Factors
	public Transform[] MissilePods;         //Missile Launch Points
	private int CurrentPod = 0;             //Import to alternate Missiles from each side
    private CollisionFlags CollFlags = 0;     // CollisionFlags.None; replaced by zero with Unity upgrade so don't understand why!
    
    //Update Interface
    private Interface GCinterface;
    
    private	float CurrentThrust = 0;        //0 - 2.0 Thrust setting
    private	float WantThrust = 0;        //0 - 2.0 Thrust setting
    
    //Landing
    public	Quaternion BounceRotationFrom;            //When we bounce off something this is where we came from
    public	Quaternion BounceRotation;                //and this where we are going to 'damp' to while we are bouncing
    public	float RotateToBounceTime = 0;     //How far we are into our damping
    public	bool OnRunWay = false;            //Only enable landing on an actual runway
    
    //Is this where we are doing more that just turning up engines?
    //***********
    public _AirplaneStaes State = _AirplaneStaes.Flying;

    public enum _AirplaneStaes 
    {
        Flying,                 //We are just having fun                                         
        Landing,                //Coming in to land - by manual override or hitting the ground
        Landeded,               //Sitting on the ground
        Takeoff,                //Leaving the ground
        Bounce,                 //Just toughed down but not gone intyo landed yet
    }
    //***********
    
	
    private AudioSource	Engine;
	private float	EnginePitch = 0;
	private float	EnginePitchWant = 0;
    
    private bool	Dead = false;
	public ParticleEmitter Smoke;

    private void Start()
	{
		Engine = (AudioSource) gameObject.GetComponent(typeof(AudioSource));
		MyTransform = transform;
        CController = GetComponent<CharacterController>();
		
		GameObject	findMyType = (GameObject)GameObject.FindWithTag("GameController");
		GameControl = (GameController) findMyType.GetComponent(typeof(GameController));
		
		findMyType = (GameObject)GameObject.FindWithTag("Interface");
		GCinterface = (Interface) findMyType.GetComponent(typeof(Interface));
		
		Pitch = 0;
		Roll = 0;
		Heading = 0;
		CurrentPod = 0;
		CollFlags = 0;
      	
		//Listen for pause and unpause requests from the director
      	Messenger.AddListener("PlayerPause",new Callback(PlayerPause));
      	Messenger.AddListener("PlayerUnPause",new Callback(PlayerUnPause));
		
		//Have to manually lock the thrust button on
		GCinterface.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Thrust, true);
		
		Health = 1.0f;
		EnginePitch = 0;
		EnginePitchWant = 0.1f;
		
		// Upgrade values are truncated to int: 500 cannon becomes 625, 5 missiles become 6.
		if(Interface.UpgradePack)
        {
			if(Debug.isDebugBuild ) Debug.Log("UpgradePack");
			MaxCannon = (int)(MaxCannon *1.25f);
			MaxMissiles = (int)(MaxMissiles *1.25f);
			ArmourFactor *= 0.9f;
			Thrust *= 1.05f;
		}
		//Arcade Mode makes the player harder to control
		if(Interface.Mode == (int)Interface._PlayerMode.arcade)
        {
			HeadingSpeed *= 0.5f;
			// Floors keep arcade mode controllable even when inspector values are low.
			if(HeadingSpeed < 0.6f)	HeadingSpeed = 0.6f;
			RollAutoLevel *= 1.1f;
			PitchAutoLevel *= 1.1f;
			Thrust *= 0.8f;
			if(Thrust < 0.3f)	Thrust = 0.3f;
			// Doubling happens after the upgrade, so both together give 12 missiles from 5.
			MaxMissiles *= 2;
		}
		
		
		Cannon = MaxCannon;
		Missiles = MaxMissiles;
	}
    
    private void OnDisable ()
    {
      	// Removal uses new delegates to the same methods, which match the ones added in Start by
      	// target and method.
      	Messenger.RemoveListener("PlayerPause",new Callback(PlayerPause));
      	Messenger.RemoveListener("PlayerUnPause",new Callback(PlayerUnPause));
    }

    private void PlayerPause()
    {
    	_PausePlayer = true;
    }
    
    private void PlayerUnPause()
    {
    	_PausePlayer = false;
    }
    
	//Return our current position
	public Vector3 GetPosition()
    {
		return MyTransform.position;
	}
	
	//Calculate our future in the next _t seconds
	public Vector3 GetFuturePosition(float _t)
    {
		return (MyTransform.position + (MyTransform.forward * _t));
	}
	
	//Fire our missiles - this is used by player and AI controller
	private void Fire()
    {
		//If we have missiles available and they have a target that has not already been destroyed then pass the info
		//to the missile manager adn see if it can make a missile out of it. If so decrease the available counter and
		//then notify UI aboul the change
		if(Missiles > 0)
        {
			// The pod still advances even when StartMissile refuses, so the next attempt uses the
			// other side.
			if(GameControl.MissileControl.StartMissile(MissilePods[CurrentPod], GameControl.CurrentMissileLock, Velocity))
				Missiles --;
				
			CurrentPod ++;
		
			// Wraps CurrentPod to alternate launch points; an empty MissilePods array would fail
			// on the index above.
			if(CurrentPod >= MissilePods.Length)
				CurrentPod = 0;
			
			Messenger<bool>.Broadcast("UpdateData", true);
		}
	}
	
    private void Update()
    {
    	//Game paused from the director
		if (_PausePlayer == true)
			return;
			
		if(Time.timeScale == 0)	//Game Paused
			return;
		
		Orientation = MyTransform.localRotation.eulerAngles;
		
		//adjust our engine noise to our thrust
		EnginePitch = Mathf.Lerp(EnginePitch, EnginePitchWant, Time.deltaTime);
		Engine.pitch = EnginePitch;
		
		switch(State)
		{
			case _AirplaneStaes.Flying:		FlyingState();		break;
			case _AirplaneStaes.Landing:		LandingState();		break;
			case _AirplaneStaes.Landeded:	LandededState();	break;
			case _AirplaneStaes.Takeoff:		TakeoffState();		break;
			case _AirplaneStaes.Bounce:		BounceState();		break;
		}
		
		//smooth out our thrust as we don't want a jerky feel
		CurrentThrust = Mathf.Lerp(CurrentThrust, WantThrust, Time.deltaTime);
    }
    
    private void CalcWingAndPitchAngles()
    {
		// when pitch > 90 the result would land in the wrong quadrant -> e.g. pitch of 135 -> calculates as -45
		// these two if statements fix it :
		//Calculate a normalised Pitch and Wing angle
		WingAngle = Orientation.z;
		// Orientation.z is 0..360 from eulerAngles; this folds it into -90..90 with sign kept,
		// e.g. 30 stays 30, 200 becomes -20, 350 becomes -10.
		if(WingAngle >= 90f && WingAngle <= 270f)
			WingAngle = 180f - WingAngle;
		if(WingAngle >= 180f)
			WingAngle -= 360f;
			
		PitchAngle = Orientation.x;
		// Same folding for pitch: eulerAngles.x of 330 (nose up) becomes -30, 20 (nose down) stays
		// 20, so negative PitchAngle means nose up.
		if(PitchAngle >= 90f && PitchAngle <= 270f)
			PitchAngle = 180f - PitchAngle;
		if(PitchAngle >= 180f)
			PitchAngle -= 360f;
    }
    
    //Takeoff to FlyState
    private void TakeoffState()
    {
    	CalcWingAndPitchAngles();
        
        Pitch -= (0.5f*Time.deltaTime);		//drag fromm the runway
		//It we have speed we can start to 'fly'
		WantThrust = Thrust;
		// Turn rate grows as thrust falls: with HeadingSpeed 2, thrust 0 gives 4 per degree of
		// bank, thrust 1 gives 2, and thrust above 1 shrinks it below HeadingSpeed.
		Heading = -(WingAngle * (HeadingSpeed + ( HeadingSpeed * (1 - CurrentThrust)))) * Time.deltaTime;	//change Heading due to roll
		if(Mathf.Abs(WingAngle) > MaxRoll)
        {
			// Past MaxRoll the roll rate is scaled by 1/overshoot, clamped to at most 1: 1 degree
			// over keeps full rate, 5 over keeps a fifth, 20 or more over keeps a twentieth.
			float Bias = Mathf.Abs(WingAngle) - MaxRoll;
			Bias = Mathf.Clamp( Bias, 0, 20);
			Bias = 1.0f/Bias;
			Bias = Mathf.Clamp01(Bias);
			Roll *= Bias;
		}
		if(Mathf.Abs(PitchAngle) > MaxPitch)
        {
			float Bias = Mathf.Abs(PitchAngle) - MaxPitch;
			Bias = Mathf.Clamp( Bias, 0, 20);
			Bias = 1.0f/Bias;
			Bias = Mathf.Clamp01(Bias);
			Pitch *= Bias;
		}
		// Beyond MaxPitch + 5 all pitch input for this frame is dropped, so only the auto-level
		// term below can move the nose.
		if(Mathf.Abs(PitchAngle) > (MaxPitch + 5))
			Pitch = 0;
		
		// Auto-level pulls against the current bank and pitch every frame, proportional to the
		// angle, so releasing input drifts back to wings level.
		Roll -= WingAngle * RollAutoLevel * Time.deltaTime;			//Make sure we don't roll too far
		Pitch -= PitchAngle * PitchAutoLevel * Time.deltaTime;		//Make sure we don't pitch too far
		// Pitch and roll rotate in local space before heading turns about world up; changing this
		// order changes how bank turns into yaw.
		MyTransform.Rotate(Pitch, 0, 0);							//Rotate the Aircraft
		MyTransform.Rotate(0, 0, Roll);
		MyTransform.Rotate(0, Heading, 0, Space.World);
		
		//We also want the Airplane to return to a wings level attitude and no pitch when we turn/dive off
		Pitch = Mathf.Lerp(Pitch, 0.0f, Time.deltaTime * PitchDamping);
		Roll = Mathf.Lerp(Roll, 0.0f, Time.deltaTime * RollDamping);				//Reduce our roll back to Zero
		Heading = Mathf.Lerp(Heading, 0.0f, Time.deltaTime * HeadingDamping);	//Reduce our roll back to Zero
			
		//If we are pitch up a bit then calculate a bit of drag
		if(Orientation.x >= 0 && Orientation.x < 90)
			Velocity += MyTransform.forward * (Orientation.x/90.0f) * CurrentThrust;

    	Velocity += MyTransform.forward * CurrentThrust;
      	CollFlags = CController.Move(Velocity * Time.deltaTime);
      	// Velocity keeps 80% each frame, so with constant thrust T it settles near T / 0.2 = 5T
      	// per frame, which ties top speed to frame rate.
      	Velocity *= 0.8f;		//Tiny bit of resistance
      	
		// Leaves takeoff only once speed exceeds 0.8 and the last Move reported no ground contact.
		if(Velocity.magnitude > 0.8f && (CollFlags & CollisionFlags.Below) == 0 )
        {
			State = _AirplaneStaes.Flying;
			GCinterface.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Cannon, true);
			GCinterface.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Missile, true);
			Messenger<string>.Broadcast("HudMessage", string.Empty);
			Messenger.Broadcast("PlayerStateFlying");
		}
    }
    
    //This is when we are sitting on the runway
    private void LandededState()
    {
    	//Step One - wait for TakeOff request, either via keyboard or Virtul Button
    	if(GCinterface.PlayerButtons[2])
        {
    		Messenger<string>.Broadcast("HudMessage", "TakeOff");
			State = _AirplaneStaes.Takeoff;
			WantThrust = Thrust;
			EnginePitchWant = 1.0f;
    	}
    	// On the ground PlayerRoll only steers the heading; Roll and Pitch are not changed here.
    	if(GCinterface.PlayerRoll < 0)
			Heading -= 0.5f * Time.deltaTime;
    	if(GCinterface.PlayerRoll > 0)
			Heading += 0.5f * Time.deltaTime;

		if(Input.GetKeyDown (KeyCode.Space))
        {
			Messenger<string>.Broadcast("HudMessage", "TakeOff");
			State = _AirplaneStaes.Takeoff;
			WantThrust = Thrust;
			EnginePitchWant = 1.0f;
		}
		
		if( Input.GetKey (KeyCode.LeftArrow))	Heading -= 0.5f * Time.deltaTime;
		if( Input.GetKey (KeyCode.RightArrow))	Heading += 0.5f * Time.deltaTime;
		
		//we can go round in circles on the spot
        CalcWingAndPitchAngles();
        
        // Thrust is held at zero every frame while landed; a takeoff request above sets WantThrust
        // but this overrides it until the state switch takes effect next frame.
        CurrentThrust = 0;
		WantThrust = 0;
		MyTransform.Rotate(0, Heading, 0, Space.World);
		Heading = Mathf.Lerp(Heading, 0.0f, Time.deltaTime * HeadingDamping);	//Reduce our roll back to Zero
    }
    
    
    private void LandingState()
    {
    	CalcWingAndPitchAngles();
    	
		//change Heading due to roll
		Heading = -(WingAngle * (HeadingSpeed + ( HeadingSpeed * (1 - CurrentThrust)))) * Time.deltaTime;
		
		
		Roll -= WingAngle * RollAutoLevel * Time.deltaTime;			//Make sure we don't roll too far
		Pitch -= PitchAngle * PitchAutoLevel * Time.deltaTime;		//Make sure we don't pitch too far
		
		MyTransform.Rotate(Pitch, 0, 0);							//Rotate the Aircraft
		MyTransform.Rotate(0, 0, Roll);
		MyTransform.Rotate(0, Heading, 0, Space.World);
      	
		//We also want the Airplane to return to a wings level attitude and no pitch when we turn/dive off
		Pitch = Mathf.Lerp(Pitch, 0.0f, Time.deltaTime * PitchDamping);
		Roll = Mathf.Lerp(Roll, 0.0f, Time.deltaTime * RollDamping);				//Reduce our roll back to Zero
		Heading = Mathf.Lerp(Heading, 0.0f, Time.deltaTime * HeadingDamping);	//Reduce our roll back to Zero
      
      	// Landing applies no thrust, only the velocity carried in, which decays by 5% per frame.
      	CollFlags = CController.Move(Velocity * Time.deltaTime);
      	
      	//Decelerate at quite a rate as we have landed on the runway
      	Velocity *= 0.95f;
      	
      	// Stopping is checked before ground contact, so if both happen in one frame the Flying
      	// switch below wins.
      	if(Velocity.magnitude < 0.05f)
        {
			State = _AirplaneStaes.Landeded;
			Messenger<string>.Broadcast("HudMessage","Ready For TakeOff");
			Messenger.Broadcast("PlayerStateLanded");
			EnginePitchWant = 0.1f;
		}
		
      	// Losing ground contact during roll-out returns to Flying and re-enables the weapons
      	// disabled on touchdown.
      	if((CollFlags & CollisionFlags.Below) == 0 )
        {
			State = _AirplaneStaes.Flying;
			GCinterface.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Cannon, true);
			GCinterface.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Missile, true);
			Messenger<string>.Broadcast("HudMessage", string.Empty);
		}
    }
    
    //This is the main flight mechaninc code
	private void FlyingState()
	{
      
    	//Keyboard Instant controls if the Virtual pad is switched off
	    if(Input.GetKeyDown (KeyCode.Space) )
    		Fire();
		    
		if(Input.GetKey (KeyCode.LeftArrow))	Roll += 30 * Time.deltaTime;	//Turn Left
		if(Input.GetKey (KeyCode.RightArrow))	Roll -= 30 * Time.deltaTime;	//Turn Right
		
		if(Input.GetKey (KeyCode.DownArrow))	Pitch -= 20 * Time.deltaTime;		//Pitch Down
		if(Input.GetKey (KeyCode.UpArrow))		Pitch += 20 * Time.deltaTime;	//Pitch Up
		
		
    	//Joypad Controls
    	if(GCinterface.PlayerButtons[0])
            Fire();

    	if(GCinterface.PlayerButtons[2])
        {
			// Thrust button gives 2.5 times base thrust; with Thrust 0.5 that is 1.25, and
			// CurrentThrust follows it over time via the lerp in Update.
			EnginePitchWant = 1.5f;				//Whizz up the engine pitch for a more high speed feel
			WantThrust = Thrust * 2.5f;			//Lets move this sucker!
		}
    	else
        {
			EnginePitchWant = 1.0f;				//Engine Normal
			WantThrust = Thrust;				//less Thrust, so we slow down
		}

    	if(GCinterface.PlayerRoll < 0)
			Roll += GCinterface.PlayerRoll * GCinterface.PlayerRoll * 12f * Time.deltaTime;	//Turn Left
    	if(GCinterface.PlayerRoll > 0)
			Roll -= GCinterface.PlayerRoll * GCinterface.PlayerRoll * 12f * Time.deltaTime;	//Turn Right
		
    	if(GCinterface.PlayerPitch < 0)	//down
			Pitch -= GCinterface.PlayerPitch * GCinterface.PlayerPitch * 10f * Time.deltaTime;
    	if(GCinterface.PlayerPitch > 0)	//up
			Pitch += GCinterface.PlayerPitch * GCinterface.PlayerPitch * 10f * Time.deltaTime;
		        
        CalcWingAndPitchAngles();
      	
		//change Heading due to roll
		Heading = -(WingAngle * (HeadingSpeed + ( HeadingSpeed * (1 - CurrentThrust)))) * Time.deltaTime;
		
		//attempt to limit the roll	  
		if(Mathf.Abs(WingAngle) > MaxRoll)
        {
			float Bias = Mathf.Abs(WingAngle) - MaxRoll;
			Bias = Mathf.Clamp( Bias, 0, 20);
			Bias = 1.0f/Bias;
			Bias = Mathf.Clamp01(Bias);
			Roll *= Bias;
		}
		
		//and the pitch
        if(Mathf.Abs(PitchAngle) > MaxPitch)
        {
			float Bias = Mathf.Abs(PitchAngle) - MaxPitch;
			Bias = Mathf.Clamp( Bias, 0, 20);
			Bias = 1.0f/Bias;
			Bias = Mathf.Clamp01(Bias);
			Pitch *= Bias;
		}
	    
	    //So max Pitch is 45 degrees
		if(Mathf.Abs(PitchAngle) > (MaxPitch + 5))
			Pitch = 0;
		
      	Roll -= WingAngle * RollAutoLevel * Time.deltaTime;			//Make sure we don't roll too far
      	Pitch -= PitchAngle * PitchAutoLevel * Time.deltaTime;		//Make sure we don't pitch too far
		
		MyTransform.Rotate(Pitch, 0, 0);							//Rotate the Aircraft
      	MyTransform.Rotate(0, 0, Roll);
		MyTransform.Rotate(0, Heading, 0, Space.World);
		
		//We also want the Airplane to return to a wings level attitude and no pitch when we turn/dive off
      	Pitch = Mathf.Lerp(Pitch, 0.0f, Time.deltaTime * PitchDamping);
      	Roll = Mathf.Lerp(Roll, 0.0f, Time.deltaTime * RollDamping);				//Reduce our roll back to Zero
      	Heading = Mathf.Lerp(Heading, 0.0f, Time.deltaTime * HeadingDamping);	//Reduce our roll back to Zero
		
		//If we are pitch up a bit then calculate a bit of drag
		if(Orientation.x >= 0 && Orientation.x < 90)
			Velocity += MyTransform.forward * (Orientation.x/90.0f) * CurrentThrust;

    	Velocity += MyTransform.forward * CurrentThrust;
      	CollFlags = CController.Move(Velocity * Time.deltaTime);
      	Velocity *= 0.8f;		//Tiny bit of resistance
	}
	
	//We are bruous, so lets do a spot of damping
	//It uses Lerping to get from where we were to where we want to be
    private void BounceState()
    {
    	CalcWingAndPitchAngles();
    	
		// Bounce uses a fixed heading factor of 2 instead of the thrust-dependent formula used in
		// flight.
		Heading = -(WingAngle * (2)) * Time.deltaTime;	//change Heading due to roll
		
		if(Mathf.Abs(WingAngle) > MaxRoll)
        {
			float Bias = Mathf.Abs(WingAngle) - MaxRoll;
			Bias = Mathf.Clamp( Bias, 0, 20);
			Bias = 1.0f/Bias;
			Bias = Mathf.Clamp01(Bias);
			Roll *= Bias;
		}
		
		if(Mathf.Abs(PitchAngle) > MaxPitch)
        {
			float Bias = Mathf.Abs(PitchAngle) - MaxPitch;
			Bias = Mathf.Clamp( Bias, 0, 20);
			Bias = 1.0f/Bias;
			Bias = Mathf.Clamp01(Bias);
			Pitch *= Bias;
		}
		
		if(Mathf.Abs(PitchAngle) > (MaxPitch + 5))
			Pitch = 0;
		
		Roll -= WingAngle * RollAutoLevel * Time.deltaTime;			//Make sure we don't roll too far
		Pitch -= PitchAngle * PitchAutoLevel * Time.deltaTime;		//Make sure we don't pitch too far
		MyTransform.Rotate(0, 0, Roll);
		MyTransform.Rotate(0, Heading, 0, Space.World);
		// Overwrites the rotation just applied with a lerp from the impact attitude to the
		// reflected direction; RotateToBounceTime rising by 3 per second ends the bounce after
		// about a third of a second.
		MyTransform.rotation = Quaternion.Lerp(BounceRotationFrom, BounceRotation, RotateToBounceTime);
		RotateToBounceTime += Time.deltaTime * 3f;
		if(RotateToBounceTime > 1.0f)
			State = _AirplaneStaes.Flying;
		
		//We also want the Airplane to return to a wings level attitude and no pitch when we turn/dive off
		Pitch = Mathf.Lerp(Pitch, 0.0f, Time.deltaTime * PitchDamping);
		Roll = Mathf.Lerp(Roll, 0.0f, Time.deltaTime * RollDamping);				//Reduce our roll back to Zero
		Heading = Mathf.Lerp(Heading, 0.0f, Time.deltaTime * HeadingDamping);	//Reduce our roll back to Zero
		
		//Drag if pitched up
		if(Orientation.x >= 0 && Orientation.x < 90)
			Velocity += MyTransform.forward * (Orientation.x/90.0f) * CurrentThrust;

    	Velocity += MyTransform.forward * CurrentThrust;
      	CollFlags = CController.Move(Velocity * Time.deltaTime);
      	Velocity *= 0.8f;		//Tiny bit of resistance
	}

	//bounce off what we hit, except landing
    private void OnControllerColliderHit (ControllerColliderHit hit)
    {
		switch(State)
		{
			case _AirplaneStaes.Flying:			//We are flying and we hit something
				// CollFlags comes from the Move made this frame, so a hit can fall under more than
				// one of these checks.
				if((CollFlags & CollisionFlags.Sides) != 0)
                {
					Vector3 Bounce = Vector3.Reflect( Velocity, hit.normal);
					Debug.DrawLine(hit.point, Bounce * 10);
					
					State = _AirplaneStaes.Bounce;
					RotateToBounceTime = 0;
					BounceRotationFrom = MyTransform.rotation;
					BounceRotation = Quaternion.LookRotation(Bounce);
					
					Health -= 0.1f;
					CheckHealth();
				}
				// A ceiling hit only cancels downward pitch input and costs health; the return
				// skips the ground check.
				if((CollFlags & CollisionFlags.Above) != 0)
                {
					Vector3 Bounce = Vector3.Reflect( Velocity, hit.normal);
					Debug.DrawLine(hit.point, Bounce * 10);
					
					if(Pitch < 0)
                        Pitch = 0;
					
					Health -= 0.1f;
					CheckHealth();
					return;
				}
				if((CollFlags & CollisionFlags.Below) != 0)
                {
					// Landing needs pitch and bank both under 10 degrees, ground the only contact,
					// and OnRunWay set; anything else is a ground bounce.
					if(Mathf.Abs(PitchAngle) < 10 && Mathf.Abs(WingAngle) < 10 && CollFlags == CollisionFlags.Below && OnRunWay)
                    {
						State = _AirplaneStaes.Landing;
						Messenger<string>.Broadcast("HudMessage", "Landing");
						GCinterface.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Cannon, false);
						GCinterface.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Missile, false);
					}
					else
                    {
						Vector3 Bounce = Vector3.Reflect( Velocity, hit.normal);
						Debug.DrawLine(hit.point, Bounce * 10);
						
						Velocity = Bounce;
						// Vertical part of the rebound is cut to 10% so the aircraft skims off the
						// ground instead of being thrown upward.
						Velocity.y *= 0.1f;
						MyTransform.rotation = Quaternion.LookRotation(Bounce);
						
						Health -= 0.1f;
						CheckHealth();
					}
				}
			break;
		}
	}
    
    //Do we have any damage???
    private void CheckHealth()
    {
    	// After death further hits skip smoke, music and coroutine, so the death sequence runs
    	// once.
    	if(Dead)
			return;
    
    	UpdateSmoke();
    	
    	// Health is clamped to zero at death; elsewhere it can go negative briefly only within
    	// this check.
    	if(Health <= 0)
        {
    		Health = 0;
			Dead = true;
			
			Messenger.Broadcast("PlayerDead");

			StartCoroutine ("ImDead");
			
    		Interface.instance.MusicController.StartMusic(Music._MusicTracks.Dead, 4);
   		 	// Fades the engine audio volume to 0 over 2 seconds.
   		 	iTween.AudioTo(Engine.gameObject, 0, EnginePitch, 2f);

		}
    	Messenger<bool>.Broadcast("UpdateData", true);
    }
    
    private IEnumerator ImDead()
    {

		Messenger<bool>.Broadcast("EnableJoyPad", false);
		
		Interface.instance.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Missile, false);
		Interface.instance.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Cannon, false);
		Interface.instance.EnablePlayerButtons((Interface._PlayerButtons)Interface._PlayerButtons.Thrust, false);
		
		//Mini Explosions as we die
		for( int i = 0; i<10; i++)
		{
			GameController.instance.BangControl.CubeExplosion(MyTransform.position + (MyTransform.forward * 2));
			yield return new WaitForSeconds(0.4f);
		}
		
		Messenger<bool>.Broadcast("StartBriefing", false);
	}

    private void UpdateSmoke()
    {
    	// Smoke only starts once damage exceeds 0.85, i.e. Health below 0.15; it is never switched
    	// off by this method, even after BoostHealth.
    	float temp = (1f - Health);
		if(temp > 0.85f)
        {
			// Maps damage 0.85..1.0 onto 0.25..1.0 for the lerps, e.g. Health 0.1 gives damage 0.9
			// and factor 0.5.
			temp -= 0.8f;
			temp *= 5;
			Smoke.emit = true;
			Smoke.minSize = Mathf.Lerp(0.05f, 0.1f, temp);
			Smoke.maxSize = Mathf.Lerp(0.1f, 0.15f, temp);
			Smoke.minEmission = Mathf.Lerp(5, 25, temp);
			Smoke.maxEmission = Mathf.Lerp(9, 35, temp);
		}
    }

	//The player has been hit by a cannon shell
	public void CannonHit(float ShellPower)
    {
		if(Debug.isDebugBuild ) Debug.Log("player hit");
		// ArmourFactor scales incoming damage: at 0.5 a shell of power 0.2 removes 0.1 health.
		Health -= (ShellPower * ArmourFactor);
		CheckHealth();
	}

	public void BoostHealth(float boost)
    {
		Debug.Log("HealthBoost " + Health);
		// Clamp01 caps health at 1; CheckHealth still runs so the UI updates.
		Health = Mathf.Clamp01(Health + boost);
		Debug.Log("HealthBoost new " + Health);
		CheckHealth();
	}
	
	//Messages sent by virtual pad
    private void Left(float _Roll)
    {
		Roll += _Roll;
	}
	
    private void Right(float _Roll)
    {
		Roll -= _Roll;
	}
	
    private void Up(float _Pitch)
    {
		Pitch -= _Pitch;
	}
	
    private void Down(float _Pitch)
    {
		Pitch += _Pitch;
	}
	
}
