/*
 * Registers its object with TargetController while enabled and reports when its marker should
 * show. That happens only while the player is within TargetRange and a camera sees the renderer.
 * The first OnEnable runs before Start and skips registration because StartDone is false, so Start
 * calls it itself.
 */
using UnityEngine;

public class TargetUpdater : MonoBehaviour 
{
	
	public int MyTargetID;
	public float DistanceFromPlayer;
	public float TargetRange = 70.0f;
	public static int FrameNumber = 0;
	bool active;
	bool InView;
	bool StartDone;
	bool Visible;
	Transform MyTransform;
	int FrameCheckNumber;

	// Use this for initialization
	void Start() 
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("start Target");
		}
		
		active = false;
		InView = false;
		StartDone = true;
		OnEnable();

		// Takes the next slot in a round robin that spreads distance checks over frames.
		FrameCheckNumber = FrameNumber;
		FrameNumber++;

		MyTransform = gameObject.transform;
	}

	void Update()
	{
		// With three updaters started, FrameNumber is 3, and the one in slot 1 checks on frames 1,
		// 4, 7 and so on.
		int CheckFrame = Time.frameCount % FrameNumber;

		if(FrameCheckNumber == CheckFrame)
		{
			UpdateDist();
		}
	}

	void UpdateDist()
	{
		DistanceFromPlayer = Vector3.Distance(MyTransform.position, GameController.instance.PlayerAircraft.GetPosition());
		
			if(DistanceFromPlayer < TargetRange)
			{
				// Coming into view while already in range shows the marker only at the next check.
				if(!Visible && InView)
				{
					Visible = true;
					TargetController.TargetVisible(MyTargetID, true);
				}
			}
			else
			{
				if(Visible)
				{
					Visible = false;
					TargetController.TargetVisible(MyTargetID, false);
				}
			}
	}

	public bool InUpdateRange()
	{
		// Adds a 10-unit margin, so with the default range of 70 it is true below 80.
		if(DistanceFromPlayer < TargetRange + 10.0f)
		{
			return true;
		}
		return false;
	}

	void OnEnable()
	{
		if(StartDone)
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("enable Target");
			}
			
			MyTargetID = TargetController.AddTarget(gameObject.transform, gameObject.name);
			active = true;
		}
	}

	void OnDisable()
	{
		if(Debug.isDebugBuild)
		{
			Debug.Log("Delete Target");
		}

		if(active)
		{
			TargetController.DeleteTarget(MyTargetID);
			active = false;
			// The entry is gone, so a re-enable registers a hidden one to be shown again.
			Visible = false;
		}
	}

	void OnBecameVisible()
	{
		if(active)
		{
			InView = true;
		}
	}

	void OnBecameInvisible()
	{
		if(active)
		{
			InView = false;
		}
	}

}
