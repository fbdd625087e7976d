/*
 * Fades this sprite in or out whenever "BlackOutEnable" arrives. Each message restarts a blend
 * between transparent black and BackColor, and a finished fade-out hides the sprite.
 */
using UnityEngine;

public class BlackOut : MonoBehaviour { 

	public Color BackColor;
	
	PackedSprite Background;
	float FadeTime;
	bool BlackOutOn;
	
	
	void Start(){
	    Background = (PackedSprite)gameObject.GetComponent(typeof(PackedSprite));
		Messenger<bool>.AddListener( "BlackOutEnable", new Callback<bool>(BlackOutEnable));
	}

	void OnDisable(){
		Messenger<bool>.RemoveListener( "BlackOutEnable", new Callback<bool>(BlackOutEnable));
	}
	
	void BlackOutEnable(bool _enable){
		BlackOutOn = _enable;
		FadeTime = 0;
		Background.Hide(false);
	}
	
	void Update () {
	
		// A FadeTime of 1 or more means the fade is done. Update then idles until the next message
		// resets it to 0.
		if (FadeTime >= 1.0f){
			return;
		}
		
		// This is a fixed step per frame, not scaled by time, so a fade takes about 40 frames
		// whatever the frame rate.
		FadeTime += 0.025f;
		
		if (FadeTime >= 1.0f && BlackOutOn == false){
			Background.Hide(true);
		}
		
		Color Col = Color.blue;
		
		if (BlackOutOn == true)
		{
          Col = Color.Lerp(new Color(0,0,0,0),BackColor,FadeTime);
 		}
		else
		{
          Col = Color.Lerp(BackColor,new Color(0,0,0,0), FadeTime);
 	    }		
		
		Background.SetColor(Col);
	}
}
