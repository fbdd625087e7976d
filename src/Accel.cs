using UnityEngine;
	
public class Accel : MonoBehaviour
{
	public bool			Pitch;
	public bool			Roll;
	public Vector2		deadZone								= Vector2.zero;
	Interface			GCinterface;
	
	
	// Use this for initialization
	void Start ()
	{
		//Assume some dead zone here just for example
		deadZone.x = 0.4f;
		deadZone.y = 0.4f;
		
		GameObject goGC = GameObject.FindWithTag("Interface");
		GCinterface		= (Interface)goGC.GetComponent(typeof(Interface));
	}
	
	void OnDisable()
	{
	}
	
	/// <summary>
	/// Turns the calibrated accelerometer into pitch and roll in -1..1, with a dead zone per axis.
	/// </summary>
	void Update()
	{
		
		Vector3 dir = Input.acceleration;
		// Rotates readings so the calibrated rest pose maps to (0,0,-1), making that pose read as
		// zero tilt.
		Quaternion rotationQuaternion	= Quaternion.FromToRotation(Interface.Calibration, new Vector3(0,0,-1));
        dir		= rotationQuaternion * dir;
		
		// Forward tilt moves into z and y is cleared, so only x (side) and z (forward) drive
		// control.
		dir.z = dir.y;
		dir.y = 0.0f;
		
		if (dir.sqrMagnitude > 1) dir.Normalize();
		float nonLinearFactor = 0.5f;
		float fSensitivity = 1.0f;
		// Square root boosts small tilts: 0.25 becomes 0.5, then times 1.8 is 0.9.
		dir.x = Mathf.Sign(dir.x) * Mathf.Pow(Mathf.Abs(dir.x), nonLinearFactor);
		dir.y = Mathf.Sign(dir.y) * Mathf.Pow(Mathf.Abs(dir.y), nonLinearFactor);
		dir.z = Mathf.Sign(dir.z) * Mathf.Pow(Mathf.Abs(dir.z), nonLinearFactor);
		dir *= fSensitivity;
		
		float tiltAroundZ	= dir.x * 1.8f;
		float tiltAroundX	= -dir.z * 1.8f;
		
		tiltAroundZ		= Mathf.Clamp(tiltAroundZ, -1.0f, 1.0f);
		tiltAroundX		= Mathf.Clamp(tiltAroundX, -1.0f, 1.0f);
		
		float absoluteX		= Mathf.Abs(tiltAroundZ);
 		float absoluteY		= Mathf.Abs(tiltAroundX);
		
 		if (absoluteX < deadZone.x)
 		{
 			//this vector field lies within the deadzone, so clear this axis
 			tiltAroundZ = 0;
		}
 		else
 		{
 			//use the 'shifted' vector field
 			tiltAroundZ = Mathf.Sign(tiltAroundZ) * ((absoluteX - deadZone.x) / (1.0f - deadZone.x));
		}

		
 		if (absoluteY < deadZone.y)
 		{
 			//this vector field lies within the deadzone, so clear this axis
 			tiltAroundX = 0;
		}
 		else
 		{
 			//use the 'shifted' vector field
 			tiltAroundX = Mathf.Sign(tiltAroundX) * ((absoluteY - deadZone.y) / (1.0f - deadZone.y));
		}

		
		if (Pitch)
		{
			// Landscape right flips the device, so both axes are negated to keep the same feel.
			if (iPhoneSettings.screenOrientation == iPhoneScreenOrientation.LandscapeLeft)
			{
				GCinterface.PlayerPitch		= tiltAroundZ;
			}
			else
			{
				GCinterface.PlayerPitch		= -tiltAroundZ;
			}
		}
		
		if (Roll)
		{	
			if (iPhoneSettings.screenOrientation == iPhoneScreenOrientation.LandscapeLeft)
			{
				GCinterface.PlayerRoll		= tiltAroundX;
			}
			else
			{
				GCinterface.PlayerRoll		= -tiltAroundX;
			}
		}
	}
}
