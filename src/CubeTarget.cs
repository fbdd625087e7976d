/*
 * A spinning target cube whose colour moves from green toward red as Energy falls. Missile hits
 * destroy it at once, while cannon hits wear it down. Each explosion spawns an effect and adds to
 * the shared CubesDestroyed count.
 */
using UnityEngine;

public class CubeTarget : MonoBehaviour {

	public float Energy = 1.0f;
	 bool MessageDone = false;

	Aircraft PlayerAircraft;
	GameController GameControl;
	
	void Start () {
		
		GameObject GO = GameObject.FindWithTag("GameController");
		GameControl = (GameController)GO.GetComponent(typeof(GameController));
		
	}
	
	void OnDisable () {
	}
	
	void Update () {
	
	    transform.Rotate(40 * Time.deltaTime, 60 * Time.deltaTime, 20 * Time.deltaTime);	
	int Index = (int)(Time.timeSinceLevelLoad*2);

	if (Energy >0){
	gameObject.renderer.material.color =  new Color(1 - Energy,Energy,0,0.9f);
	}else{
		gameObject.renderer.enabled = false;
		}
		
	}
	
	public static int CubesDestroyed = 0;

	void Explode(){
	GameController.instance.BangControl.CubeExplosion(transform.position);
		
		CubesDestroyed ++;
		Energy = 0;
		Destroy(gameObject);
	}

	public void  MissileHit(){
		// Energy at or below zero means the cube has already exploded, so it is not counted twice.
		if (Energy <= 0){return;}
		Explode();
	}
	
	public void  SuperMissileHit(){
		if (Energy <= 0){return;}
		Explode();
	}

	public void  CannonHit(float ShellPower){
		if (Energy <= 0){return;}
		// ShellPower is not used here, so a full cube needs about 100 cannon hits.
		Energy -= 0.01f;
		if (Energy <= 0){
		Explode();
		}
	}
}
