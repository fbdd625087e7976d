/*
 * Runs the end-of-mission screen when "StartBriefing" arrives. It stops player input, writes the
 * run's score and stars into the current mission's data, and starts one of two coroutines. On
 * success the coroutine reports the score, fades to black, counts the score up and shows the star
 * rating. It then unlocks and animates reward aircraft and missions, and saves. On failure it
 * types out a short status text. Both coroutines then wait for a tap, which sets Skip, before
 * setting GameController's LoadFrontEnd flag.
 */
using UnityEngine;
using System.Collections;


public class Debriefing : MonoBehaviour {
	
	
	public GUITexture[] Stars;

	public string Message = string.Empty; 
	
	public float LevelScore;
	public float CurrentLevelScore;
	
	public float CurrentLevelTime;
	public float FinishPause = 5;
	
	public int CurrentLevelStars;
	
	public GameObject Aircraft;
	public GameObject Level;
	
	
	GUIText Text;
	
	int Position = 0;
	
	string TempMessage;
	
	/// <summary>
	/// Any tap sets this, and both coroutines poll it at the end. StartBriefing clears it, so taps
	/// made before the briefing don't skip ahead.
	/// </summary>
	bool Skip = false;
	
	void Awake () {
		Text = (GUIText)gameObject.GetComponent(typeof(GUIText));
		
		Text.text = string.Empty;
		
		Messenger<bool>.AddListener( "StartBriefing", new Callback<bool>(StartBriefing));
		
		CurrentLevelTime = 0;
	}
	
	void Start(){
		Messenger<TouchInformation>.AddListener("TouchTap",new Callback<TouchInformation>(TouchTap));
		Skip = false;	
	    }
	
	void OnDisable () {
		
		Messenger<bool>.RemoveListener( "StartBriefing", new Callback<bool>(StartBriefing));
		Messenger<TouchInformation>.RemoveListener("TouchTap",new Callback<TouchInformation>(TouchTap));
	}
	
	void TouchTap(TouchInformation TI){
		Skip = true;
	}
	
 void StartBriefing(bool _Done){
		CurrentLevelStars = Interface.Stars;
		CurrentLevelScore = GameController.instance.ScoreInterface.MyScore;
		Skip = false;
		Messenger<bool>.Broadcast("UpdateData",false); 
		Messenger<bool>.Broadcast("EnableJoyPad",false);
		Interface.instance.EnablePlayerButtons(Interface._PlayerButtons.Missile,false);
		Interface.instance.EnablePlayerButtons(Interface._PlayerButtons.Cannon,false);
		Interface.instance.EnablePlayerButtons(Interface._PlayerButtons.Thrust,false);

		
		Messenger.Broadcast("PlayerPause");  
		 
		if (_Done){
			Interface.instance.MusicController.StartMusic(Music._MusicTracks.WellDone,4);		
			StartCoroutine("MessageDisplay");
		}else{
			StartCoroutine("MessageDisplayFail");
		}
		
		// Stars start inactive and fully transparent. MessageDisplay later activates them and
		// fades them in.
		Text.active = true;
		foreach (GUITexture gt in Stars){
			gt.active = false;
			gt.color = new Color(0,0,0,0);
		}
		// Current results are written here, before any animation. Only the success coroutine calls
		// SaveData.
		Interface.instance.Levels.MissionData[Interface.MissionNumber].CurrentScore = (int)CurrentLevelScore;
		Interface.instance.Levels.MissionData[Interface.MissionNumber].Stars = CurrentLevelStars;
		
		// The score is truncated to an int before it is compared and stored.
		if (Interface.instance.Levels.MissionData[Interface.MissionNumber].BestScore < (int)CurrentLevelScore){
		Interface.instance.Levels.MissionData[Interface.MissionNumber].BestScore = (int)CurrentLevelScore;
		}
		// BestStars only rises, like BestScore.
		if (Interface.instance.Levels.MissionData[Interface.MissionNumber].BestStars < CurrentLevelStars){
		Interface.instance.Levels.MissionData[Interface.MissionNumber].BestStars = CurrentLevelStars;
		}
		
	}
	
	void Update(){
		if (Input.GetKeyDown(KeyCode.Q)){
			// Pressing Q runs the success debriefing without a real mission end.
			StartBriefing(true);
		}
	
	}
	
	System.Collections.IEnumerator MessageDisplay() {
		GameCenterInterface.instance.ReportScore(Interface.MissionNumber,CurrentLevelScore);
		
		Messenger<bool>.Broadcast("PauseButtonEnable",false);
		Messenger<bool>.Broadcast("BlackOutEnable",true);
			yield return new WaitForSeconds(1);	  
		
		
		Message = "Well done Pilot!\n\n";
	    Text.text = Message;
			yield return new WaitForSeconds(1);	 
		
		
		// LevelScore keeps the final total, and CurrentLevelScore is reused as the displayed
		// count.
		LevelScore = CurrentLevelScore;
		
		CurrentLevelScore = 0;
		// Counts up in steps of 500, waiting at least one frame per step. For example, a total of
		// 1200 shows 0, 500 and 1000, and then the exact 1200 is set after the loop.
		while (CurrentLevelScore < LevelScore)
		{
			Text.text = Message + string.Format("Total Score {0}", CurrentLevelScore);
			CurrentLevelScore += 500;			
			yield return new WaitForSeconds(0.01f);
		}
		CurrentLevelScore = LevelScore;
		
		Message = Message + string.Format("Total Score {0}\n\n", CurrentLevelScore);
		Text.text = Message;
			yield return new WaitForSeconds(1);	 
		
		Message = Message + "Your Mission Rating\n";
		Text.text = Message;
			yield return new WaitForSeconds(1);	 
		
		int i = 0;
		
		// The first CurrentLevelStars textures fade to gray and the rest to a dim translucent
		// colour. Each fade lasts 0.8 s longer than the one before, so star index 2 takes 1.7 s
		// and the stars finish one after another.
		foreach (GUITexture gt in Stars){
			if (i < CurrentLevelStars){
			iTween.ColorTo(gt.gameObject, Color.gray,0.1f+(i*0.8f));
			gt.active = true;
			}else{
			iTween.ColorTo(gt.gameObject, new Color(0.1f,0.1f,0.1f,0.2f),0.1f+(i*0.8f));
			gt.active = true;
			}
			i ++;
		}
		
		yield return new WaitForSeconds(4);	 
		
		foreach (GUITexture gt in Stars){
			iTween.ColorTo(gt.gameObject, new Color(0,0,0,0),0.5f);
		}
		// Message is replaced here, so reward lines appear under this header alone.
		Message = "Rewards!\n\n";
		// Only aircraft that are still locked get unlocked and shown, so replaying a mission shows
		// no repeat rewards.
		foreach (AircraftData.Vehicle bla in Interface.instance.Levels.MissionData[Interface.MissionNumber].UnlockAircraft){
			if (Interface.instance.Aircraft.VehicleData[(int)bla].Locked){
				Interface.instance.Aircraft.VehicleData[(int)bla].Locked = false;
				Aircraft.active = true;
				
				Text.text = Message + Interface.instance.Aircraft.VehicleData[(int)bla].Name;
				Aircraft.guiTexture.texture = (Texture)Resources.Load("aircraftpictures/"+Interface.instance.Aircraft.VehicleData[(int)bla].picturename);
				// Each picture starts off to the right at x 1.5, slides to 0 over 1 s, holds, then
				// slides out to -1.5. That takes 3 s per reward.
				Aircraft.transform.localPosition = new Vector3(1.5f,-0.3f,0);
				
				Hashtable iTweenArgs = new Hashtable();
				iTweenArgs.Clear();
				iTweenArgs.Add("time",1f);
				iTweenArgs.Add("islocal",true);
				iTweenArgs.Add("position",new Vector3(0,-0.3f,0));

				iTween.MoveTo(Aircraft, iTweenArgs);
			    yield return new WaitForSeconds(2);	 
				
				iTweenArgs.Clear();
				iTweenArgs.Add("time",1f);
				iTweenArgs.Add("islocal",true);
				iTweenArgs.Add("position",new Vector3(-1.5f,-0.3f,0));

				iTween.MoveTo(Aircraft, iTweenArgs);
			    yield return new WaitForSeconds(1);	
			}
		}			
			
			// Missions this one unlocks follow the same slide-in, slide-out pattern, and those
			// already unlocked are skipped.
			foreach (int level in Interface.instance.Levels.MissionData[Interface.MissionNumber].UnlockLevels){
				if (Interface.instance.Levels.MissionData[level].Unlocked == false){
				Interface.instance.Levels.MissionData[level].Unlocked = true;				
				Text.text = Message + "Unlocking "+Interface.instance.Levels.MissionData[level].Name;
				Level.guiTexture.texture = (Texture)Resources.Load("MissionPictures/"+Interface.instance.Levels.MissionData[level].Picture);
				Level.transform.localPosition = new Vector3(1.5f,-0.4f,0);
				Level.active = true;
				
				Hashtable iTweenArgs = new Hashtable();
				
				iTweenArgs.Clear();
				iTweenArgs.Add("time",1f);
				iTweenArgs.Add("islocal",true);
				iTweenArgs.Add("position",new Vector3(0,-0.4f,0));

				iTween.MoveTo(Level, iTweenArgs);
			    yield return new WaitForSeconds(2);	 
				
				iTweenArgs.Clear();
				iTweenArgs.Add("time",1f);
				iTweenArgs.Add("islocal",true);
				iTweenArgs.Add("position",new Vector3(-1.5f,-0.4f,0));

				iTween.MoveTo(Level, iTweenArgs);
				yield return new WaitForSeconds(1);	
				}
			}
			
			// Both tables are saved once, after all unlocks, so the new unlocks and results
			// persist together.
			Interface.instance.Levels.SaveData();
			Interface.instance.Aircraft.SaveData();
     

		// Waits for a tap, checking every 0.1 s.
		while (Skip == false){
			yield return new WaitForSeconds(0.1f);	
		}		
	Text.text = "Loading";
	// Loading the front end is left to GameController, which reads this flag.
	GameController.instance.LoadFrontEnd = true;		
	}
	
	/// <summary>
	/// The failure path uses the same pause and blackout, then builds its text one part per second.
	/// It reports no score and unlocks nothing.
	/// </summary>
	System.Collections.IEnumerator MessageDisplayFail() {
		Messenger<bool>.Broadcast("PauseButtonEnable",false);
		Messenger<bool>.Broadcast("BlackOutEnable",true);
			yield return new WaitForSeconds(1);	  
	    
		
		Message = "Mission Over!\n\n";
	    Text.text = Message;
			yield return new WaitForSeconds(1);	 
	    
		Message = Message + "Status";
	    Text.text = Message;
			yield return new WaitForSeconds(1);	 
		Message = Message + " : Failure!\n\n\n";
	    Text.text = Message;
			yield return new WaitForSeconds(1);	 
		
		Message = Message + "Pilot";
		Text.text = Message;
			yield return new WaitForSeconds(1);	 
		Message = Message + " : Deceased!\n";
		Text.text = Message;
	 
     

		while (Skip == false){
			yield return new WaitForSeconds(0.1f);	
		}		
	Text.text = "Loading";
	// Gives the "Loading" text a moment on screen before the front end is requested.
	yield return new WaitForSeconds(0.1f);	 
	GameController.instance.LoadFrontEnd = true;		
	}
	
	
	

}
