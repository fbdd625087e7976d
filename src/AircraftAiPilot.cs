/*
 * Chooses where an enemy aircraft should fly and steers it there by sending Up, Down, Left and
 * Right messages to its own GameObject, which the flight component turns into motion. Start builds
 * a waypoint loop, either from user transforms or by sampling a spline from PatrolZone. Update
 * then runs Patrol, Attack or Race unless Hold is set. Patrol switches to Attack when the patrol
 * zone detects the player on an intercept mission, and Attack falls back to Patrol once the attack
 * zone loses the player. In air-race mode Hold is released by the AirRaceGo event.
 */
using UnityEngine;

public class AircraftAiPilot : MonoBehaviour
{
	public enum	states		{Patrol, Attack, GoingDown, Dying, Race}
	public enum	aimission	{Intercept, Scramble}

	public bool				UseDefinedWaypoints;
	public Transform[] 		UserWaypoints;
	
	public bool				Hold;
	
	public Zone				PatrolZone;
	public Zone				AttackZone;
	

	public CRSpline			PatrolSpline;
	public int				CurrentWaypoint;
	public states			State;
	public aimission		Mission;

	private Vector3[] 		PatrolWaypoints;
		
	private Transform 		MyTransform;
	private GameController	GameControl;

	public float			DistanceToTarget	= 0.0f;
	public float			BreakOffTime		= 0.0f;
	public float			AttackOffTime		= 0.0f;

	
	void 	OnDrawGizmos()
	{
		if (!UseDefinedWaypoints)
			return;
		
		if (UserWaypoints.Length == 0)
			return;
				
		foreach (Transform Waypoint in UserWaypoints)
		{
			Gizmos.DrawWireSphere(Waypoint.position, 0.4f);
		}	

	}
	//----------------------------------------------------------------
	
	void 	Start()
	{
		MyTransform 		= transform;
		// Get the big boss
		GameObject gameobj 	= GameObject.FindWithTag("GameController");
		GameControl 		= (GameController)gameobj.GetComponent(typeof(GameController));
			
		if (UseDefinedWaypoints)
		{
			int 		Num 					= UserWaypoints.Length;
			PatrolWaypoints 					= new Vector3[Num];
		
			for (int Loop = 0; Loop < Num; Loop++)
				PatrolWaypoints[Loop] 			= UserWaypoints[Loop].position;
		}
		else
		{
			// Ten samples at t = 0, 0.1 … 0.9 give the loop; t = 1 is not sampled, and
			// GotoNextWaypoint wraps from the last sample back to the first.
			PatrolSpline 				= new CRSpline(PatrolZone.BuildSplinePoints());
			int 		Num				= 10;
			PatrolWaypoints				= new Vector3[Num];
			
			for (int loop = 0; loop < Num; loop++)
			{
				float t 				= (float)loop / (float)Num;
				Vector3 pos 			= PatrolSpline.Interp(t);
					
				PatrolWaypoints[loop] 	= pos; 
			}	
		}	

		CurrentWaypoint 				= 0;
		
		// The listener is added only in race mode, and OnDisable removes it under the same test.
		if (GameController.instance.AirRaceMode)
			Messenger.AddListener("AirRaceGo",AirRaceGo);
		
	}
	//----------------------------------------------------------------
	
	void OnDisable()
	{
		if (GameController.instance.AirRaceMode)
			Messenger.RemoveListener("AirRaceGo",AirRaceGo);
	}
	//----------------------------------------------------------------
	
	void AirRaceGo()
	{
		Hold 					= false;
		// Passes the release on to the flight component so its own Hold mode ends too.
		SendMessage("RemoveHold");
	}
	//----------------------------------------------------------------
		
	void 	Update()
	{
		if (Hold)
			return;
		
		switch (State)
		{
			case states.Patrol:
					Patrol();
					break;
	
			case states.Attack:
					Attack();
					break;
			
			case states.GoingDown:
					GoingDown();
					break;
		
			case states.Race:
					Race();
					break;
			
		}

	
	}
	//----------------------------------------------------------------

	void		Race()
	{
		Vector3		TargetVec;
	
	
		TargetVec 		= PatrolWaypoints[CurrentWaypoint];	
		FlyToTarget(TargetVec);
		
		DistanceToTarget		= Vector3.Distance(MyTransform.position, TargetVec);
	
		// A waypoint counts as reached within 4 units, after which the loop advances.
		if (DistanceToTarget < 4.0f)
			GotoNextWaypoint();
	}		

	void		Patrol()
	{
		Vector3		TargetVec;
	
	
		TargetVec 		= PatrolWaypoints[CurrentWaypoint];	
		FlyToTarget(TargetVec);
		
		DistanceToTarget		= Vector3.Distance(MyTransform.position, TargetVec);
	
		if (DistanceToTarget < 4.0f)
			GotoNextWaypoint();
			
	
		if (Mission == aimission.Intercept && PatrolZone.PlayerDetected)
			State = states.Attack;
	}
	//----------------------------------------------------------------
	
	void		Attack()
	{
		Vector3		TargetVec = GameControl.PlayerAircraft.GetFuturePosition(2.0f);

		// Both timers start at 0, so the first Attack frame pushes AttackOffTime below zero and
		// opens with a break-off of 2–4 seconds toward a random waypoint. The int overload of
		// Random.Range excludes its maximum.
		if (AttackOffTime >= 0.0f)
		{
			AttackOffTime -= Time.deltaTime;
			if (AttackOffTime < 0.0f)
			{
				BreakOffTime 		= Random.Range(2, 5);
				CurrentWaypoint		= Random.Range(0, PatrolWaypoints.Length);
			}
		}		
		
		
		
		// While breaking off, the waypoint replaces the player as the target; when the break-off
		// ends, the next attack run lasts 10–14 seconds.
		if (BreakOffTime >= 0.0f)
		{
			BreakOffTime 	-= Time.deltaTime;
			TargetVec 		= PatrolWaypoints[CurrentWaypoint];
			if (BreakOffTime < 0.0f)
				AttackOffTime 	= Random.Range(10, 15);
		}
			
		

		FlyToTarget(TargetVec);

		if (!AttackZone.PlayerDetected)
			State = states.Patrol;


	}
	//----------------------------------------------------------------

	void		GoingDown()
	{
	
	}
	//----------------------------------------------------------------
	
	void	FlyToTarget(Vector3 TargetWaypoint)
	{
		Vector3			TargetVec;
		float			Angle;
		float			YawFactor;
		float			Up;


		TargetVec 	= TargetWaypoint - MyTransform.position;
		// Climb or dive is requested only when the height difference exceeds 0.2, with a rate of
		// 1.5 times that difference per second.
		Up			= Mathf.Abs(TargetVec.y);
		if (TargetVec.y > 0.2f)
			SendMessage("Up",Up * 1.5f * Time.deltaTime);
		if (TargetVec.y < -0.2f)
			SendMessage("Down",Up * 1.5f * Time.deltaTime);
		
		
		Debug.DrawRay(MyTransform.position, TargetVec, Color.green);
		Angle			= Vector3.Angle(TargetVec, MyTransform.forward);
		// The Y of forward × target is positive when the target lies to the right, which sends
		// Right; turns within 5 degrees are left alone.
		YawFactor 		= Vector3.Cross(MyTransform.forward, TargetVec).y;
		
		if (Angle > 5.0f)
		{
			if (YawFactor < 0.0f)
				SendMessage("Left",Angle * 0.6f * Time.deltaTime);
			
			if (YawFactor > 0.0f)
				SendMessage("Right",Angle * 0.6f * Time.deltaTime);
			
		}
	}
	//----------------------------------------------------------------
		
	float	AngleChange(Vector3 p1, Vector3 p2)
	{
		// Returns a 0–360 bearing from +Z; for example a direction of (-1, 0, 0) gives 360 − 90 =
		// 270.
		Vector3		Dir 	= p2 - p1;
		
		if (Dir.x > 0.0f)
			return Vector3.Angle(Vector3.forward, Dir);
		else
			return 360.0f - Vector3.Angle(Vector3.forward, Dir);
	}
	//----------------------------------------------------------------
			
	void	GotoNextWaypoint()
	{
		CurrentWaypoint++;
		if (CurrentWaypoint >= PatrolWaypoints.Length)
			CurrentWaypoint = 0;
	}
	//----------------------------------------------------------------
	
	void	OnDrawGizmosSelected()
	{
	
		if (PatrolWaypoints != null)
		{
		
		int		Loop 		= 0;		
			foreach (Vector3 P in PatrolWaypoints)
			{
				if (Loop == CurrentWaypoint)
					Gizmos.color = Color.red;
				else
					Gizmos.color = Color.white;
		
				Gizmos.DrawSphere(P, 0.5f);
				
				Loop++;
		
			}
		}
	}
	//----------------------------------------------------------------
	
	public void		MissileHit()
	{
		if (Debug.isDebugBuild)
			Debug.Log("Missile Hit GoingDown");
	}
	//----------------------------------------------------------------
		
	public void		SuperMissileHit()
	{
		if (Debug.isDebugBuild)
			Debug.Log("Missile Hit GoingDown");
	}
}
