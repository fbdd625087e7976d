/*
 * Builds the vehicle-selection screen for the mission in Interface.MissionNumber, which
 * SelectMission's Continue tap sets. Start creates the same title, Back and Continue elements as
 * the mission screen, then puts one model per listed aircraft under Handle, ModuloX apart,
 * skipping locked aircraft marked HiddenIfLocked. Dragging moves WantX, release snaps it, and
 * Update eases CurrentX, shifts Handle, picks the selected vehicle, shows its name and spins the
 * models. Continue records the aircraft and asks for the briefing; Back returns to the campaign
 * map or mission list depending on Interface.CampaignMode.
 */
using UnityEngine;

public class SelectVehicle : MonoBehaviour {

	public Transform Box;
	public Transform Handle;
	public Font MenuFont;
	public Font MenuFontX2;	
	public Vector3 Rotation = new Vector3(360f,360f,360f);
	public Color BestColor;	
	
	public TextMesh[] BoxText;
	
	public GameObject[] AircraftModel;
	/// <summary>
	/// Parallel to AircraftModel: slot i holds the vehicle whose model is AircraftModel[i], used to
	/// look up names and lock state.
	/// </summary>
	public AircraftData.Vehicle[] AircraftModelNumbers;
	public Camera BoxCamera;
	
	/// <summary>
	/// Distance between models along x; slot i is centred when CurrentX equals i*ModuloX.
	/// </summary>
	public float ModuloX = 0.8f;
	
	/// <summary>
	/// Largest WantX a drag may reach, set by InitAircraft to the last shown model's position.
	/// </summary>
	public float MaxX = 0f;
	
	public float WantX = 0;
	public float CurrentX = 0;
	
	public int SelectedVehicle = 0;
	public int OldSelectedVehicle = 0;
	
	/// <summary>
	/// Number of models shown, counted from InitAircraft's successes.
	/// </summary>
	public int NumVechicles = 0;
	
	public GameObject SelectVehicleLock;
	
	private GuiController GC;
	private FEControl FE;
	
	
	private float MultiplayerY = 0;
	private float MultiplayerX = 0;
	private float UpgradesY = 0;
	private bool GGIconDisplay = false;
	
	private Interface GCinterface;
	
		private Vector2 FirstTouch;
	/// <summary>
	/// TouchNumber of the finger being followed; -1 after release, which also selects the slower
	/// easing in Update.
	/// </summary>
	private int Finger = 0;
	
	private void Start () {
	
		//GC controller
		GameObject GO = GameObject.FindWithTag("GuiController");
		GC = (GuiController)GO.GetComponent(typeof(GuiController));
		
		GO = GameObject.FindWithTag("FEControl");
		FE = (FEControl)GO.GetComponent(typeof(FEControl));
		
		GO = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)GO.GetComponent(typeof(Interface));
	
		//title
		string NameOfGUIelement = "Title";
		float YPos;
		float TargetX;
		
		YPos = -0.45f;
		TargetX = - 0.49f;
		
		YPos = 0.4f;
		TargetX = - 0.4f;
		
		NameOfGUIelement = "Title";
		
		GC.CreateNew(NameOfGUIelement);
		GC.Activate(NameOfGUIelement,true);
		GC.ImageActive(NameOfGUIelement,true);
		GC.SetImage(NameOfGUIelement,"bar");
		GC.SetPosition(NameOfGUIelement,new Vector3 (-2f,YPos,1f));
		GC.SetTarget(NameOfGUIelement,new Vector3 (TargetX,YPos,1f));	
		GC.SetImageAnchor(NameOfGUIelement,TextAnchor.UpperLeft);		
		
		GC.TextActive(NameOfGUIelement,true);
		GC.TextAlign(NameOfGUIelement, TextAlignment.Center,TextAnchor.UpperLeft);
		GC.SetTextColour(NameOfGUIelement,Color.white);
		
		GC.SetFont(NameOfGUIelement,FontControl.instance.GetFont(MenuFont));
		GC.SetText(NameOfGUIelement,"Select Model");
		GC.SetImageColour(NameOfGUIelement,new Color(0.7f, 0.7f, 0.7f,0f));
		GC.SetScale(NameOfGUIelement,0.2f,0.5f);
		
		
		//back
		YPos = -0.4f;
		TargetX = -0.14f;
		
		NameOfGUIelement = "Back";
		
		GC.CreateNew(NameOfGUIelement);
		GC.Activate(NameOfGUIelement,true);
		GC.ImageActive(NameOfGUIelement,true);
		GC.SetImage(NameOfGUIelement,"bar");
		GC.SetPosition(NameOfGUIelement,new Vector3 (TargetX,-2f,1f));
		GC.SetTarget(NameOfGUIelement,new Vector3 (TargetX,YPos,1f));	
		GC.SetImageAnchor(NameOfGUIelement,TextAnchor.MiddleCenter);		
		
		GC.TextActive(NameOfGUIelement,true);
		GC.TextAlign(NameOfGUIelement, TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(NameOfGUIelement,Color.white);
		
		GC.SetFont(NameOfGUIelement,FontControl.instance.GetFont(MenuFont));
		GC.SetText(NameOfGUIelement,"Back");
		GC.SetImageColour(NameOfGUIelement,new Color(0.7f, 0.7f, 0.7f,0f));
		
		GC.SetScale(NameOfGUIelement,0.2f,0.5f);
					
		//back little
		NameOfGUIelement = "BackB";
		
		// BackB and FlyB are text-only copies with black 0.8-alpha text at z 0, targeted 0.005
		// right of and below their main buttons.
		GC.CreateNew(NameOfGUIelement);
		GC.Activate(NameOfGUIelement,true);
		GC.ImageActive(NameOfGUIelement,false);
		GC.SetPosition(NameOfGUIelement,new Vector3 (TargetX,-2f,0f));
		GC.SetTarget(NameOfGUIelement,new Vector3 (TargetX + 0.005f,YPos - 0.005f,0f));	
		
		GC.TextActive(NameOfGUIelement,true);
		GC.TextAlign(NameOfGUIelement, TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(NameOfGUIelement,new Color(0f, 0f, 0f,0.8f));
		
		GC.SetFont(NameOfGUIelement,FontControl.instance.GetFont(MenuFont));
		GC.SetText(NameOfGUIelement,"Back");
			
		//fly button
		TargetX += 0.26f + 0.26f;
		
		// Continue sits at -0.14 + 0.52 = 0.38.
		NameOfGUIelement = "Fly";
		
		GC.CreateNew(NameOfGUIelement);
		GC.Activate(NameOfGUIelement,true);
		GC.ImageActive(NameOfGUIelement,true);
		GC.SetImage(NameOfGUIelement,"bar");
		GC.SetPosition(NameOfGUIelement,new Vector3 (TargetX,-2f,1f));
		GC.SetTarget(NameOfGUIelement,new Vector3 (TargetX,YPos,1f));		
		GC.SetImageAnchor(NameOfGUIelement,TextAnchor.MiddleCenter);		
		
		GC.TextActive(NameOfGUIelement,true);
		GC.TextAlign(NameOfGUIelement, TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(NameOfGUIelement,Color.white);
		
		GC.SetFont(NameOfGUIelement,FontControl.instance.GetFont(MenuFont));
		GC.SetText(NameOfGUIelement,"Continue");
		GC.SetImageColour(NameOfGUIelement,new Color(0.7f, 0.7f, 0.7f,0f));
		
		GC.SetScale(NameOfGUIelement,0.2f,0.5f);
		
		//fly little button
		NameOfGUIelement = "FlyB";
		
		GC.CreateNew(NameOfGUIelement);
		GC.Activate(NameOfGUIelement,true);
		GC.ImageActive(NameOfGUIelement,false);
		GC.SetPosition(NameOfGUIelement,new Vector3 (TargetX,-2f,0f));
		GC.SetTarget(NameOfGUIelement,new Vector3 (TargetX + 0.005f,YPos - 0.005f,0f));	
		
		GC.TextActive(NameOfGUIelement,true);
		GC.TextAlign(NameOfGUIelement, TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(NameOfGUIelement,new Color(0f, 0f, 0f,0.8f));
		
		GC.SetFont(NameOfGUIelement,FontControl.instance.GetFont(MenuFont));
		GC.SetText(NameOfGUIelement,"Continue");
		
		TargetX += 0.26f;
		
		// Counts the aircraft to show with the same rule InitAircraft uses to skip, so the arrays
		// below are sized exactly: a vehicle is shown unless it is both Locked and HiddenIfLocked.
		int n = 0;
		foreach(AircraftData.Vehicle _vehicle in GCinterface.Levels.MissionData[Interface.MissionNumber].Aircraft) {
			if (!GCinterface.Aircraft.VehicleData[(int)_vehicle].Locked || !GCinterface.Aircraft.VehicleData[(int)_vehicle].HiddenIfLocked)
				n++;
		}
				
				
		//setup models
		AircraftModel = new GameObject[n];	
		AircraftModelNumbers = new AircraftData.Vehicle[n];
		
		int ind = 0;
		foreach(AircraftData.Vehicle _vehicle in GCinterface.Levels.MissionData[Interface.MissionNumber].Aircraft) {
			// ind advances only when a model was made, so shown vehicles get consecutive slots
			// with no gaps.
			if (InitAircraft(_vehicle,ind))
				ind++;				
		}

		NumVechicles = ind;
		
		Messenger<TouchInformation>.AddListener("TouchTap" ,new Callback<TouchInformation>(TouchTap));
		Messenger<TouchInformation>.AddListener("TouchHeld" ,new Callback<TouchInformation>(TouchHeld));
		Messenger<TouchInformation>.AddListener("TouchRelease" ,new Callback<TouchInformation>(TouchRelease));
		
		
		OldSelectedVehicle = SelectedVehicle;
		
		
	}
	
	private void Stop () {
		
		GC.Exit("Title");
		GC.Exit("Fly");
		GC.Exit("FlyB");
		GC.Exit("Back");
		GC.Exit("BackB");
		
		
		StopCoroutine("WireFade");
		Destroy(gameObject);
	}

	private void OnDisable ()
	{
	//unregister messages
		Messenger<TouchInformation>.RemoveListener("TouchTap" ,new Callback<TouchInformation>(TouchTap));
		Messenger<TouchInformation>.RemoveListener("TouchHeld" ,new Callback<TouchInformation>(TouchHeld));
		Messenger<TouchInformation>.RemoveListener("TouchRelease" ,new Callback<TouchInformation>(TouchRelease));
	}

	private void TouchTap (TouchInformation TI){
		// Fly is checked before Back; a tap on neither starts a drag with that finger.
		if (GC.CheckForTap("Fly",(int)TI.Position.x,(int)TI.Position.y))
		{
			//select plane
			if (!GCinterface.Aircraft.VehicleData[(int)AircraftModelNumbers[SelectedVehicle]].Locked)
			{
				gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.Briefing);
				// Stores the vehicle's index into VehicleData, not its slot.
				Interface.AircraftNumberIndex = (int)AircraftModelNumbers[SelectedVehicle];
			}
		}		
		else if (GC.CheckForTap("Back",(int)TI.Position.x,(int)TI.Position.y))
		{	
				if (Interface.CampaignMode) {
					gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.CampaignMap);
				}
				else {
					gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.SelectMission);
				}
		}
		else
		{
			if (GC.CheckForTap("Logo",(int)TI.Position.x,(int)TI.Position.y))
			{	
			
			}		
			Finger = TI.TouchNumber;
			FirstTouch = TI.Position;
		}
	}
	
	private void TouchHeld (TouchInformation TI){
		if (Finger == TI.TouchNumber) {
			Vector2 Diff = TI.Position - FirstTouch;		
			// The drag is scaled by 0.002 and inverted: moving 100 touch units right lowers WantX
			// by 0.2, a quarter of the 0.8 spacing, and the result stays within 0..MaxX.
			// FirstTouch is reset so each event adds only the new movement.
			WantX -= Diff.x * 0.002f;		
			WantX = Mathf.Clamp(WantX,0,MaxX);		
			FirstTouch = TI.Position;
		}
	}
	
	private void TouchRelease (TouchInformation TI){
		if (Finger == TI.TouchNumber) {
			Finger = -1;
			// Snaps to the slot Update last computed.
			WantX = SelectedVehicle*ModuloX;
		}
	}
	
	
	
	private void Update () {
		
		// Easing rate is 2 after release and 50 while dragging.
		if (Finger == -1) {
			CurrentX = Mathf.Lerp(CurrentX,WantX,Time.deltaTime * 2f);
		}
		else {
			CurrentX = Mathf.Lerp(CurrentX,WantX,Time.deltaTime * 50f);
		}
		
		// Handle moves opposite to CurrentX, so model i, spawned at x i*ModuloX, is shifted back
		// by i*ModuloX when CurrentX reaches that value.
		Handle.localPosition = new Vector3 (-CurrentX,0,0);
		
		// Rounds to the nearest slot: with ModuloX 0.8, CurrentX 1.0 gives 1.4 / 0.8 = 1.75,
		// truncated to 1; CurrentX 1.3 gives 2.125, so 2.
		SelectedVehicle = (int)((CurrentX + (ModuloX/2f))/ModuloX);
		
		SelectedVehicle = Mathf.Clamp(SelectedVehicle,0,NumVechicles);
		
		foreach (TextMesh _text in BoxText)
		{
				// Every BoxText shows the selected vehicle's name, rewritten each frame.
				_text.text = GCinterface.Aircraft.VehicleData[(int)AircraftModelNumbers[SelectedVehicle]].Name;
		}
		
		foreach (GameObject _model in AircraftModel)
		{	
			// Each model turns 10 degrees per second about its own y axis.
			_model.transform.Rotate(0f,Time.deltaTime *10f,0f);
		}
		

		// The strip runs to positive X, so the snapped position is SelectedVehicle*ModuloX and
		// abs is the distance from it; the beep sounds once the strip is within 2 of a new model.
		float Diff = SelectedVehicle * ModuloX;
		
		float abs = Mathf.Abs(Diff - CurrentX);
		
		if (SelectedVehicle != OldSelectedVehicle && abs < 2f)
		{
			Interface.instance.AudioControl.PlayBeep5();
			OldSelectedVehicle = SelectedVehicle;
		}
		
		
	}
	
	
	/// <summary>
	/// Returns false without touching the arrays for a locked, hidden-if-locked vehicle; otherwise
	/// fills slot num and returns true.
	/// </summary>
	private bool InitAircraft(AircraftData.Vehicle _vehicle, int num)
	{
		//do not show hidden if locked
		if (GCinterface.Aircraft.VehicleData[(int)_vehicle].Locked && GCinterface.Aircraft.VehicleData[(int)_vehicle].HiddenIfLocked)
				return false;
		
		
		AircraftModelNumbers[num] = _vehicle;
		
		GameObject _model;
		
		// The model is spawned at x num*ModuloX, z 0.85, tilted -33 degrees about x, then scaled
		// by FrontendScale and parented to Handle so it moves with the strip.
		_model = (GameObject)Instantiate(GCinterface.Aircraft.VehicleData[(int)_vehicle].Model, new Vector3((num*ModuloX),0f,0.85f), Quaternion.Euler(-33, 0, 0));
		float scale = GCinterface.Aircraft.VehicleData[(int)_vehicle].FrontendScale;
		_model.transform.localScale = new Vector3(scale,scale,scale);
		_model.transform.parent = Handle;
		// Moves the model and all its children to the RenderToTexture layer.
		SetLayerRecursively(_model,LayerMask.NameToLayer("RenderToTexture"));
			
		
		AircraftModel[num] = _model;	
		// Overwritten for each shown vehicle, so the last one sets the drag limit: three models
		// with spacing 0.8 give MaxX 1.6.
		MaxX = num * ModuloX;
		
		if (GCinterface.Aircraft.VehicleData[(int)_vehicle].Locked) {
			GameObject _modeS;
			// Locked vehicles also get a SelectVehicleLock marker at the same x and z 0.5,
			// parented to Handle.
			_modeS = (GameObject)Instantiate(SelectVehicleLock, new Vector3((num*ModuloX),0f,0.5f), Quaternion.Euler(0, 0, 0));
			_modeS.transform.parent = Handle;
		}
		
		
		return true;
	}
	
	
	
	
	
	    /// <summary>
	    /// Sets the layer depth-first: the object itself, then each child's subtree in turn.
	    /// </summary>
	    private void SetLayerRecursively(GameObject obj, int newLayer)
    {   
       //set own layer
       obj.layer = newLayer;
         
        //do children
        foreach (Transform child in obj.transform)
        {
           SetLayerRecursively(child.gameObject, newLayer);
        }
    }
		
}
