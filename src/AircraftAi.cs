/*
 * Flies an enemy aircraft by building up pitch, roll and heading rates each frame and moving a
 * CharacterController along its forward axis. Steering arrives as Left, Right, Up and Down
 * messages that nudge those rates. The flight code then damps the rates, levels the wings and
 * limits roll and pitch. Damage comes in through CannonHit and MissileHit. A kill switches
 * FlightMode to GoingDown, which scores it, triggers an explosion and runs a diving, spinning path
 * until the craft hits something or three seconds pass. Hold mode does nothing until RemoveHold is
 * called, and RaceWinning or RaceLosing rescale Thrust from the value captured in Start.
 */
using UnityEngine;

public class AircraftAI : MonoBehaviour
{
	public enum _aiFlightModes {Normal, GoingDown, Hold}

	public int 					DestroyScore				= 200;
	public ParticleEmitter 		Smoke;
	public bool					MissileArmor;	

	public float	PitchDamping		= 4.0f;
	public float	RollDamping			= 6.0f;
	public float	HeadingDamping		= 2.0f;
	public float	RollAutoLevel		= 0.9f;
	public float	PitchAutoLevel		= 0.2f;

	public float	MaxRoll				= 60.0f;
	public float	MaxPitch			= 40.0f;

	public float	Energy				= 1.0f;
	public float	ArmourFactor		= 1.0f;

	public float	HeadingSpeed		= 2.0f;

	public float	Thrust				= 0.5f;
	/// <summary>
	/// Filled from Thrust in Start, so any value set in the inspector is overwritten; the race
	/// methods scale from it so repeated calls do not compound.
	/// </summary>
	public float	OrigionalThrust		= 0.0f;

	public _aiFlightModes	FlightMode			= _aiFlightModes.Normal;



	private float			DieTime				= 0.0f;
	private CharacterController	CController;
	private Interface 		GCinterface;
	private GameController	GameControl;



	private Transform		MyTransform;

	private Vector3			Orientation;
	private float			WingAngle;
	private float			PitchAngle;
	/// <summary>
	/// Pitch, Roll and Heading are per-frame rotation amounts in degrees, not angles; they decay
	/// toward zero through the damping lerps.
	/// </summary>
	private float			Pitch				= 0.0f;
	private float			Roll				= 0.0f;
	private float			Heading				= 0.0f;

	private Vector3			Velocity		= new Vector3(0f, 0f, 0f);
	private int				CurrentPod		= 0;

	private CollisionFlags 	CollFlags 		= CollisionFlags.None; // used with Controller.Move


	/// <summary>
	/// Set once the dive has pitched past 70 degrees; from then on wing levelling stops and a
	/// constant spin is added.
	/// </summary>
	private bool			GoingDownSpin	= false;
	
	private TargetUpdater	TargetUpd;

	void 	Start()
	{
		MyTransform 				= transform;
		CController 				= GetComponent<CharacterController>();
		// Get the big boss
		GameObject gameobj 			= GameObject.FindWithTag("GameController");
		GameControl 				= (GameController)gameobj.GetComponent(typeof(GameController));
		// Get the character controller
		CController 				= (CharacterController)gameObject.GetComponent(typeof(CharacterController));

		Pitch 						= 0.0f;
		Roll						= 0.0f;
		Heading						= 0.0f;
		CurrentPod					= 0;
		CollFlags					= CollisionFlags.None;
		
		// A craft placed in Hold keeps it so Update leaves it still until RemoveHold; any other
		// mode restarts as Normal.
		if (FlightMode != _aiFlightModes.Hold)
			FlightMode					= _aiFlightModes.Normal;
				
		DieTime						= 0.0f;
		OrigionalThrust 			= Thrust;

		TargetUpd					= (TargetUpdater)gameObject.GetComponentInChildren(typeof(TargetUpdater));
	}
	//----------------------------------------------------------------

	public Vector3 GetPosition()
	{
		return MyTransform.position;
	}
	//----------------------------------------------------------------

	public void Fire()
	{
	}
	//----------------------------------------------------------------
	
	void 	Update()
	{
		// Hold has no case, so a held aircraft neither moves nor rotates.
		switch (FlightMode)
		{
			case _aiFlightModes.Normal:
					NormalFlight();
					break;
			
			case _aiFlightModes.GoingDown:
					GoingDown();
					break;
		}
		
	}
	//----------------------------------------------------------------

	void	NormalFlight()
	{
		// Outside the updater's range the aircraft is frozen: no rotation, no movement and no
		// damping that frame.
		if(!TargetUpd.InUpdateRange())
			return;	

		Orientation 				= MyTransform.localRotation.eulerAngles;
		// Euler angles come in [0, 360); this folds them to [-90, 90], for example 100 becomes 80,
		// 200 becomes -20 and 300 becomes -60.
		WingAngle					= Orientation.z;
		if (WingAngle >= 90 && WingAngle <= 270)
			WingAngle				= 180.0f - WingAngle;
		else
			if (WingAngle >= 180)
				WingAngle 				-= 360.0f;

		PitchAngle					= Orientation.x;
		if (PitchAngle >= 90 && PitchAngle <= 270)
			PitchAngle				= 180.0f - PitchAngle;
		else
			if (PitchAngle >= 180)
				PitchAngle 				-= 360.0f;

		// Banking produces a yaw around world Y proportional to bank angle, so a level craft does
		// not turn.
		Heading						= -(WingAngle * HeadingSpeed * Time.deltaTime);
		

		if (Mathf.Abs(WingAngle) > MaxRoll)
		{
			// Beyond MaxRoll the roll rate is scaled by 1 / overshoot, clamped to at most 1; with
			// MaxRoll 60 and a bank of 70 the overshoot is 10, so Roll is multiplied by 0.1, while
			// overshoots up to 1 degree leave it unchanged.
			float	RollAdjust		 = Mathf.Abs(WingAngle) - MaxRoll;
			// 0 - 20
			RollAdjust				 = Mathf.Clamp(RollAdjust, 0, 20);
			RollAdjust				 = 1.0f / RollAdjust;
			RollAdjust				 = Mathf.Clamp01(RollAdjust);
			Roll					*= RollAdjust;
		}

		if (Mathf.Abs(PitchAngle) > MaxPitch)
		{
			float	PitchAdjust		 = Mathf.Abs(PitchAngle) - MaxPitch;
			// 0 - 20
			PitchAdjust				 = Mathf.Clamp(PitchAdjust, 0, 20);
			PitchAdjust				 = 1.0f / PitchAdjust;
			PitchAdjust				 = Mathf.Clamp01(PitchAdjust);
			Pitch					*= PitchAdjust;
		}

		// too far back
		if (Mathf.Abs(PitchAngle) > MaxPitch + 5)
			Pitch					 = 0;
	
		// Auto-level pushes the rates against the current bank and pitch, scaled by time, so the
		// craft drifts back toward level flight.
		Roll 						-= WingAngle * RollAutoLevel * Time.deltaTime;
		Pitch 						-= PitchAngle * PitchAutoLevel * Time.deltaTime;

		// Pitch and roll are applied in local space and heading in world space, so turning stays
		// about the vertical however the craft is banked.
		MyTransform.Rotate(Pitch, 0, 0);
		MyTransform.Rotate(0, 0, Roll);
		MyTransform.Rotate(0, Heading, 0, Space.World);
			
		// lerp the pitch and roll to 0

		Pitch						= Mathf.Lerp(Pitch, 0, Time.deltaTime * PitchDamping);
		Roll						= Mathf.Lerp(Roll, 0, Time.deltaTime * RollDamping);
		Heading						= Mathf.Lerp(Heading, 0, Time.deltaTime * HeadingDamping);
	
				
		// For x between 0 and 90 degrees extra forward thrust is added in proportion, for example
		// 45 degrees adds another half of Thrust.
		if (Orientation.x >= 0 && Orientation.x < 90)
			Velocity 					+= MyTransform.forward * (Orientation.x / 90) * Thrust; // Slow down due to pitch
		
		
		Velocity 					+= MyTransform.forward * Thrust; // add thrust

		CollFlags 					= CController.Move(Velocity * Time.deltaTime);
		
		// The per-frame 0.8 decay makes velocity settle at four times Thrust along forward, since
		// v = 0.8 × (v + Thrust) gives v = 4 × Thrust.
		Velocity 					= Velocity * 0.8f;
	
	}
	//----------------------------------------------------------------

	void	GoingDown()
	{
		// The craft is removed three seconds after going down even if it never collides.
		DieTime 	+= Time.deltaTime;
		if (DieTime > 3.0f)
			Destroy(gameObject);
		
		// Were going in for the crash
		// So pitch forward up to 90 degrees
		// And keep spinning till we hit
		

		Orientation 				= MyTransform.localRotation.eulerAngles;
		WingAngle					= Orientation.z;
		if (WingAngle >= 90 && WingAngle <= 270)
			WingAngle				= 180.0f - WingAngle;
		else
			if (WingAngle >= 180)
				WingAngle 				-= 360.0f;

		PitchAngle					= Orientation.x;
		if (PitchAngle >= 90 && PitchAngle <= 270)
			PitchAngle				= 180.0f - PitchAngle;
		else
			if (PitchAngle >= 180)
				PitchAngle 				-= 360.0f;

		Heading						= -(WingAngle * 2.0f * Time.deltaTime);

		if (Mathf.Abs(WingAngle) > MaxRoll)
		{
			float	RollAdjust		 = Mathf.Abs(WingAngle) - MaxRoll;
			// 0 - 20
			RollAdjust				 = Mathf.Clamp(RollAdjust, 0, 20);
			RollAdjust				 = 1.0f / RollAdjust;
			RollAdjust				 = Mathf.Clamp01(RollAdjust);
			Roll					*= RollAdjust;
		}

		if (Mathf.Abs(PitchAngle) > MaxPitch)
		{
			float	PitchAdjust		 = Mathf.Abs(PitchAngle) - MaxPitch;
			// 0 - 20
			PitchAdjust				 = Mathf.Clamp(PitchAdjust, 0, 20);
			PitchAdjust				 = 1.0f / PitchAdjust;
			PitchAdjust				 = Mathf.Clamp01(PitchAdjust);
			Pitch					*= PitchAdjust;
		}

		// too far back
		if (Mathf.Abs(PitchAngle) > MaxPitch + 5)
			Pitch					 = 0;

		// Once spinning, wing levelling stops so the added roll is not cancelled.
		if (!GoingDownSpin)
			Roll 						-= WingAngle * RollAutoLevel * Time.deltaTime;
		Pitch 						-= PitchAngle * PitchAutoLevel * Time.deltaTime;

		MyTransform.Rotate(Pitch, 0, 0);
		MyTransform.Rotate(0, 0, Roll);
		MyTransform.Rotate(0, Heading, 0, Space.World);

		// Gravity-like pull, applied per frame and then shrunk by the 0.8 decay along with the
		// rest of the velocity.
		Velocity.y -= 0.2f;
			
		// The dive only starts once the wings are within 5 degrees of level; the nose is pushed
		// over at 30 degrees per second until past 70.
		if (Mathf.Abs(WingAngle) < 5 && !GoingDownSpin)
		{
			Pitch += 30.0f * Time.deltaTime;
			if (PitchAngle > 70.0f)
				GoingDownSpin 		= true;
		}
		
		if (GoingDownSpin)
		{
			Pitch += 30.0f * Time.deltaTime;
			MyTransform.Rotate(0, 0, 90.0f * Time.deltaTime);
		}
		
			
		// lerp the pitch and roll to 0

		Pitch						= Mathf.Lerp(Pitch, 0, Time.deltaTime * PitchDamping);
		Roll						= Mathf.Lerp(Roll, 0, Time.deltaTime * RollDamping);
		Heading						= Mathf.Lerp(Heading, 0, Time.deltaTime * HeadingDamping);
	
				
		if (Orientation.x >= 0 && Orientation.x < 90)
			Velocity 					+= MyTransform.forward * (Orientation.x / 90) * Thrust; // Slow down due to pitch
		
		
		Velocity 					+= MyTransform.forward * Thrust; // add thrust

		CollFlags 					= CController.Move(Velocity * Time.deltaTime);
		
		Velocity 					= Velocity * 0.8f;
	
	}
	//----------------------------------------------------------------


	void	OnControllerColliderHit(ControllerColliderHit hit) 
	{
		// Any controller contact while going down removes the craft; contacts in other modes are
		// ignored.
		if (FlightMode == _aiFlightModes.GoingDown)
			Destroy(gameObject);

	}
	//----------------------------------------------------------------

	void 	RemoveHold()
	{
		FlightMode = _aiFlightModes.Normal;
	}
	//----------------------------------------------------------------
	void 	RaceWinning()
	{
		// When ahead in a race the craft slows to 75–95 percent of its starting thrust; RaceLosing
		// speeds it up to 100–135 percent.
		Thrust = OrigionalThrust * Random.Range(0.75f, 0.95f);
	}
	//----------------------------------------------------------------
	void	RaceLosing()
	{
		Thrust = OrigionalThrust * Random.Range(1.0f, 1.35f);
	}

	//----------------------------------------------------------------
	void	Left(float _Roll)
	{
		// Steering input is ignored while going down so the crash path cannot be steered.
		if (FlightMode == _aiFlightModes.GoingDown)
			return;

		Roll 		+= _Roll;
	}
	//----------------------------------------------------------------
	
	void	Right(float _Roll)
	{
		if (FlightMode == _aiFlightModes.GoingDown)
			return;

		Roll 		-= _Roll;
	}
	//----------------------------------------------------------------
	
	void	Up(float _Pitch)
	{
		if (FlightMode == _aiFlightModes.GoingDown)
			return;

		// Up lowers Pitch and Down raises it, matching the sign used by MyTransform.Rotate(Pitch,
		// 0, 0).
		Pitch 		-= _Pitch;
	}
	//----------------------------------------------------------------
	
	void	Down(float _Pitch)
	{
		if (FlightMode == _aiFlightModes.GoingDown)
			return;

		Pitch 		+= _Pitch;
	}
	//----------------------------------------------------------------
	
	
	public void		MissileHit()
	{
		if (FlightMode == _aiFlightModes.GoingDown)
		return;
		
		
		// An armoured craft treats a missile as a heavy cannon hit of power 4, so it only goes
		// down when that drains Energy.
		if (MissileArmor)
		{
			// Use Missiles to bring down thier protection
			CannonHit(4.0f);
			return;
		}
		
		Interface.instance.Stats.PlanesDestroyed++;
		
		GameController.instance.BangControl.AircraftExplosion(MyTransform.position);
		// Doubling roll auto-level and raising MaxPitch to 75 lets the dive level the wings faster
		// and pitch further down.
		RollAutoLevel 	= 	RollAutoLevel * 2.0f;
		MaxPitch 		=	75.0f;
		FlightMode 		= 	_aiFlightModes.GoingDown;

		GameController.instance.ScoreInterface.AddScore(DestroyScore);

		if (Debug.isDebugBuild)
			Debug.Log("Missile Hit ENEMY");
	}
	//----------------------------------------------------------------
		
	public void		SuperMissileHit()
	{
		MissileHit();
	}
	//----------------------------------------------------------------

	public void		CannonHit(float ShellPower)
	{
		if (FlightMode == _aiFlightModes.GoingDown)
			return;

		// With Energy 1 and ArmourFactor 0.25 each missile on an armoured craft removes 1, so the
		// first one brings it down; with factor 0.1 it takes three.
		Energy -= ShellPower * ArmourFactor;
		
		
		
		if (Energy <= 0.0f)
		{
			// Armour is cleared before the message so MissileHit takes the shoot-down branch
			// instead of calling CannonHit again. SendMessage also reaches the MissileHit of any
			// other component on this object.
			MissileArmor = false;
			SendMessage("MissileHit");
		}
		
		UpdateSmoke();
	
	}
	//----------------------------------------------------------------
	void	UpdateSmoke()
	{
		float		Dam;
		
		// Smoke only appears past half damage; damage from 0.5 to 1 is remapped to 0 to 1, so
		// Energy 0.25 gives 0.5 and a minimum size of 0.125. Mathf.Lerp clamps, so negative Energy
		// gives the maximum, and nothing here switches emission off.
		Dam	= 1.0f - Energy;
		if (Dam > 0.5f)
		{
			Dam 		-= 0.5f;
			Dam				*= 2.0f;
			Smoke.emit		= true;
			Smoke.minSize 	= Mathf.Lerp(0.05f, 0.2f, Dam);
			Smoke.maxSize	= Mathf.Lerp(0.08f, 0.4f, Dam);
			Smoke.minEnergy	= Mathf.Lerp(0.4f, 1.0f, Dam);
			Smoke.maxEnergy	= Mathf.Lerp(0.7f, 1.2f, Dam);
			Smoke.minEmission = Mathf.Lerp(20.0f, 35.0f, Dam);
			Smoke.maxEmission = Mathf.Lerp(24.0f, 40.0f, Dam);
		}
	}
	//----------------------------------------------------------------
}
