/*
 * Pools explosion effects. Start creates NumberOfBoom Boom and NumberOfShard Shard instances
 * parked far away under this object, and the explosion methods reuse the first inactive ones. Each
 * explosion starts one boom with a set lifetime plus a few shards with random spreads; the kinds
 * differ in shard count, upward bias and gravity. When a pool is exhausted the request is dropped
 * and StartBoom or StartShard returns false. Pressing E spawns a test tank explosion in front of
 * the main camera.
 */
using UnityEngine;

public class BangController : MonoBehaviour
{
	private Interface 	GCinterface;

	public int 			NumberOfBoom;
	public Boom 		BoomPrefab;
	public int 			NumberOfShard;
	public Shard 		ShardPrefab;
	public Missile 		MissilePrefab;
	public Missile 		SuperMissilePrefab;
	public Camera 		MissileCamera;
	public GameObject 	ExplosionPrefab;
	
	private Missile[] 	MissileList;
	private Missile[] 	SuperMissileList;
	private Boom[] 		BoomList;
	private Shard[] 	ShardList;
	
		
	
	void 	Start()
	{
		BoomList 			= new Boom[NumberOfBoom];
		
		for (int Loop = 0; Loop < NumberOfBoom; Loop++)
		{
			// Pooled effects wait at (10000, 10000, 10000) and are parented here, with a
			// back-reference so they can reach this controller.
			BoomList[Loop] 					= (Boom)Instantiate(BoomPrefab, new Vector3(10000, 10000, 10000), Quaternion.identity);
			BoomList[Loop].gameObject.transform.parent
											= gameObject.transform;
			BoomList[Loop].Controller		= this;
		}

		ShardList 			= new Shard[NumberOfShard];
		
		for (int Loop = 0; Loop < NumberOfShard; Loop++)
		{
			ShardList[Loop] 				= (Shard)Instantiate(ShardPrefab, new Vector3(10000, 10000, 10000), Quaternion.identity);
			ShardList[Loop].gameObject.transform.parent
											= gameObject.transform;
			ShardList[Loop].Controller		= this;
		}

		
		
		
	}
	//----------------------------------------------------------------
	
	
	int		FindFreeBoom()
	{
		int		loop;

		loop = 0;		
		// Linear scan returning the first inactive entry's index, or -1 when every entry is in
		// use.
		foreach (Boom boom in BoomList)
		{
			if (!boom.Active)
				return loop;
			loop++;
		}
		
		return -1;
	}
	//----------------------------------------------------------------
	
	public bool	StartBoom(Vector3 Pos, float life)
	{
		int		free;
		
		free	= FindFreeBoom();
		// With no free boom the effect is skipped and the caller gets false; no new instance is
		// created.
		if (free < 0)
			return false;
		
		BoomList[free].StartBoom(Pos, life);

		return true;
	}
	//----------------------------------------------------------------
	
	int		FindFreeShard()
	{
		int		loop;

		loop = 0;		
		foreach (Shard shard in ShardList)
		{
			if (!shard.Active)
				return loop;
			loop++;
		}
		
		return -1;
	}
	//----------------------------------------------------------------
	
	public bool	StartShard(Vector3 Pos, Vector3 Vel, bool GravityOn, float life)
	{
		int		free;
		
		free	= FindFreeShard();
		if (free < 0)
			return false;
		
		ShardList[free].StartShard(Pos, Vel, GravityOn, life);

		return true;
	}
	//----------------------------------------------------------------
	
	public void		MissileExplosion(Vector3 pos)
	{
		StartBoom(pos, 0.25f);
	}
	//----------------------------------------------------------------
	
	public void		AircraftExplosion(Vector3 pos)
	{
		StartBoom(pos, 1.5f);

		Vector3		Spread;
		
		// Aircraft debris starts with a small horizontal spread and slight upward drift, no
		// gravity, and lives 2 seconds.
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(0.0f, 0.1f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, false, 2.0f);
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(0.0f, 0.1f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, false, 2.0f);
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(0.0f, 0.1f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, false, 2.0f);

	
	}
	//----------------------------------------------------------------
	
	public void		TankExplosion(Vector3 pos)
	{
		StartBoom(pos, 1.5f);

		Vector3		Spread;

		// Tank debris is thrown upward between 0.15 and 0.2 with gravity on, so it arcs back down
		// within 1.1–2.2 seconds.
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(0.15f, 0.2f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, true, Random.Range(1.1f, 2.2f));
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(0.15f, 0.2f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, true, Random.Range(1.1f, 2.2f));
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(0.15f, 0.2f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, true, Random.Range(1.1f, 2.2f));

	
	}
	//----------------------------------------------------------------
	
	public void		CubeExplosion(Vector3 pos)
	{
		StartBoom(pos, 1.0f);

		Vector3		Spread;

		// Cube debris may also move downward and uses four shards without gravity.
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.2f, 0.2f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, false, Random.Range(1.1f, 2.2f));
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.2f, 0.2f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, false, Random.Range(1.1f, 2.2f));
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.2f, 0.2f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, false, Random.Range(1.1f, 2.2f));
		Spread 		= new Vector3(Random.Range(-0.15f, 0.15f), Random.Range(-0.2f, 0.2f), Random.Range(-0.15f, 0.15f));
		StartShard(pos, Spread, false, Random.Range(1.1f, 2.2f));
	
	}
	//----------------------------------------------------------------

	// Update is called once per frame
	void Update ()
	{
		// Test trigger: a tank explosion 20 units ahead of the main camera and 5 units up.
		if(Input.GetKeyDown(KeyCode.E))
			TankExplosion(Camera.mainCamera.transform.position + Camera.mainCamera.transform.forward * 20 + new Vector3(0, 5, 0));
		
	}
	//----------------------------------------------------------------

	
}
