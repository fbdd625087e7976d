/*
 * Tests whether the player aircraft is inside a box of ZoneSize and exposes the result in
 * PlayerDetected. It also gives a ring of points around the zone for a spline and draws the box as
 * editor gizmos.
 */
using UnityEngine;
using System.Collections.Generic;

public class Zone : MonoBehaviour 
{
	public bool PlayerDetected;
	public Vector3 ZoneSize = Vector3.one;
	public Color ZoneColor = new Color(1.0f,0.0f,0.0f,0.3f);
	Interface GCinterface;
	Transform MyTransform;
	GameController GameControl;
	Bounds BoundBox;
	
	void Awake()
	{
		MyTransform = transform;
		GameObject _GC = GameObject.FindWithTag("GameController");
		GameControl = (GameController)_GC.GetComponent(typeof(GameController));
		// The box is centred where the object is at Awake, so later moves do not shift it.
		BoundBox = new Bounds(transform.position,ZoneSize);
		PlayerDetected = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With no aircraft, PlayerDetected keeps its last value.
		if(GameControl.PlayerAircraft != null)
		{
			if(BoundBox.Contains(GameControl.PlayerAircraft.GetPosition()))
			{
				PlayerDetected = true;
			}
			else
			{
				PlayerDetected = false;
			}
			
		}
	}

	/// <summary>
	/// Returns seven points at the box's side midpoints on the current position's plane: +x, +z, -x
	/// and -z, then the first three again. For a size of (10,1,4) at the origin that gives (5,0,0),
	/// (0,0,2), (-5,0,0), (0,0,-2), (5,0,0), (0,0,2), (-5,0,0).
	/// </summary>
	public Vector3[] BuildSplinePoints()
	{
		List<Vector3> SplinePoints = new List<Vector3>();
		SplinePoints.Add(MyTransform.position + (new Vector3((ZoneSize.x / 2.0f),0.0f,0.0f)));
		SplinePoints.Add(MyTransform.position + (new Vector3(0.0f,0.0f,(ZoneSize.z / 2.0f))));
		SplinePoints.Add(MyTransform.position + (new Vector3(-(ZoneSize.x / 2.0f),0.0f,0.0f)));
		SplinePoints.Add(MyTransform.position + (new Vector3(0.0f,0.0f,-(ZoneSize.z / 2.0f))));
		SplinePoints.Add(MyTransform.position + (new Vector3((ZoneSize.x / 2.0f),0.0f,0.0f)));
		SplinePoints.Add(MyTransform.position + (new Vector3(0.0f,0.0f,(ZoneSize.z / 2.0f))));
		SplinePoints.Add(MyTransform.position + (new Vector3(-(ZoneSize.x / 2.0f),0.0f,0.0f)));

		Vector3[] Nodes = new Vector3[SplinePoints.Count];
		int count = 0;
		foreach(Vector3 TempVec in SplinePoints)
		{
			Nodes[count] = TempVec;
			count++;
		}

		return Nodes;
	}

	/// <summary>
	/// While selected the filled ZoneColor box is drawn as well as the white outline from
	/// OnDrawGizmos.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		Gizmos.color = ZoneColor;
		Gizmos.DrawCube(gameObject.transform.position, ZoneSize);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(gameObject.transform.position, ZoneSize);
	}

}//end of class
