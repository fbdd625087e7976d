/*
 * Keeps a marker sprite over the target transform each LateUpdate, in screen coordinates measured
 * from the screen centre, and hides it when the target is behind the camera. The position, with z
 * set to 0, is published in ScreenPosition. Flash makes the marker alternate green and yellow, but
 * it is cleared at the end of every LateUpdate, so another script must set it each frame to keep
 * it flashing.
 */
using UnityEngine;

public class Target : MonoBehaviour 
{
	public Transform target;
	public Vector3 ScreenPosition;
	public bool Flash = false;

	Transform MyTransform;
	PackedSprite Sprite;
	Interface GCinterface;
	GameController GameControl;
	Camera MainCamera;

	void Start() 
    {
		GameObject GCI = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)GCI.GetComponent(typeof(Interface));
		GameObject GCG = GameObject.FindWithTag("GameController");
		GameControl = (GameController)GCG.GetComponent(typeof(GameController));
		
		MyTransform = transform;
		Sprite = GetComponent<PackedSprite>();
		
		Sprite.SetColor(new Color(0,1,0,0.5f));
		
		MainCamera = Camera.main;
	}
	
	void LateUpdate()
    {

		//convert to sprite coords
		Vector3 screenpos = MainCamera.WorldToScreenPoint(target.position);
		
		screenpos.x -= Screen.width / 2.0f;
		screenpos.y -= Screen.height / 2.0f;

        // A negative z places the target behind the camera.
        if (screenpos.z < 0.0f)
        {
            Sprite.Hide(true);
        }
        else
        {
            Sprite.Hide(false);
        }

		//force depth
		screenpos.z = MyTransform.position.z;
		MyTransform.position = screenpos;
		
		// ScreenPosition keeps x and y relative to the screen centre with z set to 0, while the
		// transform keeps the sprite's depth.
		screenpos.z = 0;
		ScreenPosition = screenpos;
		
		if(Flash)
		{
			// The count rises ten times per second from level load, and its low bit picks the
			// colour, so each colour lasts 0.1 seconds. At 0.25 seconds the count is 2, which is
			// even, so the marker shows green.
			int Count = (int)(Time.timeSinceLevelLoad * 10.0f);
			if((Count & 1)==0)
				Sprite.SetColor(new Color(0,1,0,1.0f));
			else
				Sprite.SetColor(new Color(1,1,0,1.0f));
		}
		else
			Sprite.SetColor(new Color(0,1,0,0.5f));
		
		
		Flash = false;
		
	}
}
