/*
 * Builds the mission-selection screen and runs its swipe carousel. Start creates the title, Back
 * and Continue GUI elements through GuiController. It spawns one SelectMissionIcon per entry in
 * Interface.Levels.MissionData under MenuSlider, unlocked missions first and then locked ones, and
 * lines them up ModuloX apart. Touch messages drive the carousel: a tap away from the buttons
 * picks the finger to follow, holds move WantX, and release snaps WantX to the nearest slot.
 * Update eases CurrentX toward WantX, moves the slider, derives the slot under the centre and
 * broadcasts it so the icons can react.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectMission : MonoBehaviour {

	public Transform MenuSlider;
	public Font MenuFont;
	public Font MenuFontX2;

	/// <summary>
	/// WantX is the slider position the carousel is heading for, and CurrentX is the eased position
	/// applied to MenuSlider each frame; slot i is centred at -i*ModuloX, so within the drag limits
	/// both are zero or negative.
	/// </summary>
	public float WantX = 0;
	public float CurrentX = 0;
	
	/// <summary>
	/// Spacing between icons; Start multiplies it by Interface.XRatio once, and every later
	/// placement, clamp and snap uses the scaled value.
	/// </summary>
	public float ModuloX = 200f;
	
	/// <summary>
	/// Slot index (position in the carousel, not in MissionData) nearest the centre, recomputed
	/// every Update; OldSelectedMission trails it so the slot-change beep plays once per change.
	/// </summary>
	public int SelectedMission = 0;
	public int OldSelectedMission = 0;
	
	
	/// <summary>
	/// Drag limits for WantX: MaxX is the first slot and MinX the last, both set at the end of
	/// Start.
	/// </summary>
	public float MinX = 0;
	public float MaxX = 0;

	public SelectMissionIcon MissionIconPrefab;
	
	private GuiController GC;
	private Interface GCinterface;

	private Vector2 FirstTouch;
	/// <summary>
	/// TouchNumber of the finger being followed; -1 after release means no drag and also switches
	/// Update to the slower easing. It starts at 0, so finger 0 is followed before any tap.
	/// </summary>
	private int Finger = 0;

	private void Start () {
	
		//GC controller
		GameObject GO = GameObject.FindWithTag("GuiController");
		GC = (GuiController)GO.GetComponent(typeof(GuiController));
		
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
		GC.SetText(NameOfGUIelement,"Select Mission");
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
		
		// BackB is a text-only copy of Back with black 0.8-alpha text at z 0, targeted 0.005 right
		// of and below Back; Stop exits it along with the others.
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
		
		// Continue sits two 0.26 steps right of Back: -0.14 + 0.52 = 0.38.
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

		// These three handlers are removed with matching delegates in OnDisable.
		Messenger<TouchInformation>.AddListener("TouchTap" ,new Callback<TouchInformation>(TouchTap));
		Messenger<TouchInformation>.AddListener("TouchHeld" ,new Callback<TouchInformation>(TouchHeld));
		Messenger<TouchInformation>.AddListener("TouchRelease" ,new Callback<TouchInformation>(TouchRelease));
		

		//add in level icons in level order
		int num = 0;
		// Both arrays are indexed by slot. MissionIndexs maps a slot to the entry's position in
		// MissionData; for data [A unlocked, B locked, C unlocked] the slots are A, C, B and
		// MissionIndexs is [0, 2, 1].
		MissionIcons = new SelectMissionIcon[GCinterface.Levels.MissionData.Length];
		MissionIndexs = new int[GCinterface.Levels.MissionData.Length];
		int count = 0;
		
		//unlocked first
		foreach (_LevelData L in GCinterface.Levels.MissionData)
		{
			if (L.Unlocked)
			{
				MissionIndexs[num] = count;
				SelectMissionIcon newSelectMissionIcon = (SelectMissionIcon)Instantiate(MissionIconPrefab);
				newSelectMissionIcon.gameObject.transform.parent = MenuSlider;
				// L.Number is what the icon uses to look up MissionData; num becomes its slot and
				// its name prefix, which the placement loop below relies on.
				newSelectMissionIcon.SetMission(L.Number,num);
				MissionIcons[num] = newSelectMissionIcon;			
				num++;
			}
			count++;
		}
		
		//then locked
		 count = 0;
		// Second pass: count restarts at 0 so it again tracks MissionData positions, while num
		// carries on from the last unlocked slot so locked missions fill the remaining slots.
		foreach (_LevelData L in GCinterface.Levels.MissionData)
		{
			if (!L.Unlocked)
			{
				MissionIndexs[num] = count;
				SelectMissionIcon newSelectMissionIcon = (SelectMissionIcon)Instantiate(MissionIconPrefab);
				newSelectMissionIcon.gameObject.transform.parent = MenuSlider;
				newSelectMissionIcon.SetMission(L.Number,num);
				MissionIcons[num] = newSelectMissionIcon;			
				num++;
			}
			count++;
		}
		
		
		// Scaling has to happen before placement and before MinX is set, since both are multiples
		// of ModuloX.
		ModuloX *= Interface.XRatio;
		
		// Only descendants whose names end in "Level" are placed, in the order GetTransforms
		// returns them, at world x n*ModuloX. With ModuloX 200 and four icons they land at 0, 200,
		// 400 and 600, giving MinX -600.
		Transform[] HPs = GetTransforms(MenuSlider.gameObject);
		
		int n = 0;
		for(var i = 0; i < HPs.Length; i++) {
			if (HPs[i].name.EndsWith("Level"))
			{
				HPs[i].position = new Vector3(n*ModuloX, 0, 0);
				n++;
			}			
		}
		
		MinX = -((n-1)*ModuloX);
		MaxX = 0;
		OldSelectedMission = SelectedMission;
		
		
	}
	
	/// <summary>
	/// Exits all five GUI elements created in Start, then destroys this object.
	/// </summary>
	private void Stop () {
		GC.Exit("Title");
		GC.Exit("Back");
		GC.Exit("BackB");
		GC.Exit("Fly");
		GC.Exit("FlyB");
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
		// Fly is checked before Back, and any other tap starts a drag. Continue does nothing while
		// the centred slot's icon is locked; otherwise it stores that slot's MissionData position
		// in Interface.MissionNumber and requests the vehicle screen.
		if (GC.CheckForTap("Fly",(int)TI.Position.x,(int)TI.Position.y))
		{
			if (!MissionIcons[SelectedMission].Locked)
			{
				Interface.MissionNumber = MissionIndexs[SelectedMission];
				gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.SelectVehicle);
			}
		}
		else if (GC.CheckForTap("Back",(int)TI.Position.x,(int)TI.Position.y))
		{	
			gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.MainMenu);			
		}
		else
		{
			Finger = TI.TouchNumber;
			FirstTouch = TI.Position;
		}
	}
	
	private void TouchHeld (TouchInformation TI){
		if (Finger == TI.TouchNumber) {
			// FirstTouch is reset after each move, so Diff is only the movement since the last
			// held event and the slider follows the finger one unit per touch unit, kept within
			// MinX..MaxX.
			Vector2 Diff = TI.Position - FirstTouch;		
			WantX += Diff.x;		
			WantX = Mathf.Clamp(WantX,MinX,MaxX);		
			FirstTouch = TI.Position;
		}
	}
	
	private void TouchRelease (TouchInformation TI){
		if (Finger == TI.TouchNumber) {
			Finger = -1;
			// Snaps the target to the slot last computed by Update, so the carousel settles on the
			// icon nearest the centre.
			WantX = -(SelectedMission*ModuloX);
		}
	}
	
	private void Update () {
		
		// Easing rate is 10 after release and 50 while a finger is followed, so the slider tracks
		// a drag tightly but glides when snapping.
		if (Finger == -1) {
			CurrentX = Mathf.Lerp(CurrentX,WantX,Time.deltaTime * 10f);
		}
		else {
			CurrentX = Mathf.Lerp(CurrentX,WantX,Time.deltaTime * 50f);
		}
		
		MenuSlider.localPosition = new Vector3 (CurrentX,0,10f); //orthograpic camere z depth
		
		// Rounds to the nearest slot because the int cast truncates toward zero. With ModuloX 200,
		// CurrentX -250 gives -350/200 = -1.75, truncated to -1, so slot 1; CurrentX -310 gives
		// -2.05, so slot 2.
		SelectedMission = - (int)((CurrentX - (ModuloX/2f))/ModuloX);
		
		float Diff = -(SelectedMission * ModuloX);
		
		// abs is how far the slider is from the exact centre of the selected slot.
		float abs = Mathf.Abs(Diff - CurrentX);
		
			// Within 50 the slot index is broadcast so the matching icon grows; farther out -1 is
			// broadcast, and every icon whose Number differs eases back to its base scale.
			if (abs < 50f) {
				Messenger<int>.Broadcast("SelectedMission",SelectedMission);
			}
			else {
				Messenger<int>.Broadcast("SelectedMission",-1);
			}
		
		
		// The beep plays once per slot change, only after the slider is within 10 of the new slot;
		// for a locked mission PlayBeep5 gets 0.8f.
		if (SelectedMission != OldSelectedMission && abs < 10f)
		{
			if (MissionIcons[SelectedMission].Locked)
			{
				Interface.instance.AudioControl.PlayBeep5(0.8f);			
			}
			else
			{
				Interface.instance.AudioControl.PlayBeep5();
			}
			OldSelectedMission = SelectedMission;
		}
	
	}
	
	
	
	/// <summary>
	/// Returns every Transform below Root, excluding Root's own, sorted by name with string
	/// comparison.
	/// </summary>
	private Transform[] GetTransforms(GameObject Root)
	{
	
	    List<Component> AllRoot = new List<Component> (Root.GetComponentsInChildren(typeof(Transform)));
	
		List<Transform> myList2 = AllRoot.ConvertAll(delegate(Component c) { return (Transform)c; } );
	   
		myList2.Remove(Root.transform);

		myList2.Sort(delegate (Transform a,Transform b) { return a.name.CompareTo(b.name); });

	
		return myList2.ToArray();
	}
	
	/// <summary>
	/// Slot-to-MissionData position map filled in Start and read when Continue is tapped.
	/// </summary>
	public int[] MissionIndexs;
	/// <summary>
	/// Slot-to-icon array; TouchTap and Update read the Locked flag of the selected slot's icon.
	/// </summary>
	private SelectMissionIcon[] MissionIcons;

}
