/*
 * Waits for the "TapHit" message, then each frame lifts the water toward MaxWaterLevel. Splash,
 * bubbles and the tap stay on while it rises. Within one unit of the top it deals SuperTank a
 * large cannon hit on every frame, and within 0.2 the effects turn off.
 */
using UnityEngine;

public class TubWater : MonoBehaviour {

	public bool HighWater;
	public float MaxWaterLevel = 41.2f;
	public ParticleEmitter Splash;
	public ParticleEmitter Bubbles;
	public GameObject Tap;

	public EnemyTank SuperTank;

	Transform MyTransform;
	GameController GameControl;

	// Use this for initialization
	void Start() 
	{
		GameObject _GC = GameObject.FindWithTag("GameController");
		GameControl = (GameController)_GC.GetComponent(typeof(GameController));

		MyTransform = gameObject.transform;
		HighWater = false;

		Splash.emit = false;
		Bubbles.emit = false;
		Tap.active = false; 
	}

	// Added on each enable, as OnDisable removes it.
	void OnEnable()
	{
		Messenger.AddListener("TapHit", TapHit);
	}

	void OnDisable()
	{
		Messenger.RemoveListener("TapHit", TapHit);
	}

	void Update()
	{
		if(HighWater)
		{
			Vector3 MyPos = MyTransform.position;
			MyPos.y = MaxWaterLevel;
			
			// Each frame closes the gap by the fraction deltaTime*0.5, so it shrinks by about
			// e^(-0.5t). Going from 5 units below to the 0.2 cutoff takes about 6.4 seconds.
			MyTransform.position = Vector3.Lerp(MyTransform.position,MyPos,Time.deltaTime * 0.5f);


			if(MyTransform.position.y >= MaxWaterLevel -1.0f)
			{
				SuperTank.CannonHit(10000.0f);
			}


			if(MyTransform.position.y >= MaxWaterLevel -0.2f)
			{
				if(Debug.isDebugBuild)
				{
					Debug.Log("Water OFF");
				}
				
				Splash.emit = false;
				Bubbles.emit = false; 
				Tap.active = false;
			}
			else
			{
				if(Debug.isDebugBuild)
				{
					Debug.Log("Water ON");
				}
				
				Splash.emit = true;
				Bubbles.emit = true; 
				Tap.active = true;
			}
		}
	}

	void TapHit()
	{
			HighWater = true;
	}
}
