/*
 * A trigger zone that sends "CheckPoint", with this zone's CheckpointNumber, to any collider that
 * enters it.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

 	GameController GameControl;
	public int CheckpointNumber = -1;

	void Start () {
		
		GameObject GO = GameObject.FindWithTag("GameController");
		GameControl = (GameController)GO.GetComponent(typeof(GameController));
		
	}
	
	void Update () {
	}
	
	void OnTriggerEnter(Collider other){
		Debug.Log("CheckPoint Trigger " + other.name);
		other.gameObject.SendMessage("CheckPoint",CheckpointNumber);
	}
}
