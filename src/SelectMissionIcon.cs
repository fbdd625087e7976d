/*
 * Shows one mission in the selection carousel and enlarges it while selected. SetMission fills in
 * the picture, name, score, stars and lock state from MissionData and names the object
 * "<order>Level" for placement. Start records the base scale; each "SelectedMission" broadcast
 * sets a target of 1.1 times that scale or the base scale, which Update eases toward.
 */
using UnityEngine;

public class SelectMissionIcon : MonoBehaviour {

	public Sprite sprite;
	
	public Renderer Ren;
	public TextMesh Desc;
	public TextMesh Num;	
	public TextMesh Score;
	public PackedSprite Lock;
	
	public PackedSprite[] Stars;
	
	public int Number = 0;
	
	public bool Locked = false;
	
	public Sprite icon;
	
	private Interface GCinterface;
	
	
	private bool Selected = false;
	
	private float SetScale = 0;
	private float Scale = 0;
	private float WantScale = 0;
	
	private void Start () {
	
		Messenger<int>.AddListener("SelectedMission" ,new Callback<int>(SelectedMission));
		gameObject.SendMessage("ResScale");
	
		// Read after the ResScale message so the base scale includes any change that handler
		// makes.
		SetScale = Scale= WantScale = gameObject.transform.localScale.x;
	}
	
	
	private void OnDisable ()
	{
		Messenger<int>.RemoveListener("SelectedMission" ,new Callback<int>(SelectedMission));
	}
	
	private void Update () {
		
		Scale = Mathf.Lerp(Scale,WantScale,Time.deltaTime * 5f);
		
		gameObject.transform.localScale = new Vector3(Scale,Scale,Scale);
	
	}
	
	public void SetMission(int Index, int order){
		Number = Index;
		GCinterface = (Interface)GameObject.FindWithTag("Interface").GetComponent(typeof(Interface));
		gameObject.name = order + "Level";
		
		Desc.text = GCinterface.Levels.MissionData[Index].Name;
		Ren.material.mainTexture = (Texture)Resources.Load("MissionPictures/" + GCinterface.Levels.MissionData[Index].Picture);
		
		for (int i = 0; i < Stars.Length; i++) {
			// The first BestStars stars play "on" and the rest "off"; for a locked mission all of
			// them are hidden below.
			if (i < GCinterface.Levels.MissionData[Index].BestStars) {
				if (Debug.isDebugBuild)
					Debug.Log("On"+i);
			
				Stars[i].DoAnim("on");
			}
			else {
				Stars[i].DoAnim("off");
			}
		}			
		
		Score.text = "Score "+GCinterface.Levels.MissionData[Index].BestScore;
		if (GCinterface.Levels.MissionData[Index].Unlocked) {
			//unlocked
			Lock.Hide(true);
			Locked = false;			
		}
		else {
			//locked
			Locked = true;
			icon.SetColor(new Color(0.2f,0.2f,0.2f,0.5f));			
			Desc.text = string.Empty;
			Score.text = string.Empty;			
			for (int i = 0; i < Stars.Length; i++) {
				Stars[i].Hide(true);
			}
		}
	}
	
	public void SelectedMission(int _selected) {
		Selected = false;	
		// Number is the mission index given to SetMission, compared against the broadcast value.
		if (_selected == Number)
		{
			Selected = true;
			WantScale = SetScale * 1.1f;
		}	
		else {
			WantScale = SetScale;
		}
	}
	
}
