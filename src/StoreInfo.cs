/*
 * Builds a one-item store detail screen through GuiController, where each panel or button is
 * created under a string key and then handled by that key. Start finds GuiController, Interface
 * and FEControl by tag, builds the name, description and cost panels and the Back and Buy buttons,
 * and subscribes TouchTap. A tap on Buy starts a purchase and sets Purchasing, which blocks
 * further taps. Update refreshes the texts from the store every frame and polls the purchase until
 * it ends. Stop exits every element and destroys the object.
 */
using UnityEngine;
	
public class StoreInfo : MonoBehaviour
{
	public Font		MenuFont;
	public Font		SmallFont;
	public float	CurrentX;
	public float	WantX;
	public int		StoreIndex;
	public float	XModulo				= 300.0f;
	public bool		EditorMode;
	public int		NumItems;
	
	GuiController	GC;
	float			Min;
	float			Max;
	Vector2			FirstTouch;
	Interface		GCinterface;
	/// <summary>
	/// True from the moment Buy is tapped until Update sees that the store no longer reports an
	/// active purchase.
	/// </summary>
	bool			Purchasing;
	
	FEControl		FE;
	
	void Start()
	{
		GameObject goGC = GameObject.FindWithTag("GuiController");
		GC		= (GuiController)goGC.GetComponent(typeof(GuiController));
		
		goGC		= GameObject.FindWithTag("Interface");
		GCinterface	= (Interface)goGC.GetComponent(typeof(Interface));
		
		goGC	= GameObject.FindWithTag("FEControl");
		FE		= (FEControl)goGC.GetComponent(typeof(FEControl));
		
		Font	FontM	= MenuFont;
		Font	FontS	= SmallFont;
		
		Purchasing		= false;
		
		StoreIndex = 0;
		
		string	s;
		// The panels stack downward in two 0.14 steps each: "Name" sits at y 0.3, "Desc" at 0.02
		// and "Cost" at -0.26.
		float	fy		=  0.3f;
		float	fx		=  0.0f;
		
		s = "Name";
		GC.CreateNew(s);
		GC.Activate(s, true);
		GC.ImageActive(s, true);
		GC.SetImage(s,"white");
		// Each element is placed at y -2 and given its final spot as a separate target.
		GC.SetPosition(s,new Vector3(fx,-2,0.0f));
		GC.SetTarget(s,new Vector3(fx, fy,0.0f));
		GC.SetImageAnchor(s,TextAnchor.MiddleCenter);
		GC.TextActive(s, true);
		GC.TextAlign(s,TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(s,Color.white);
		GC.SetFont(s, FontControl.instance.GetFont(FontS));
		GC.SetImageColour(s, new Color(0.1f,0.1f,0.1f,0.6f));
		GC.SetScale(s,18,2);
		
		fy -= 0.14f;

		fy -= 0.14f;
		
		s = "Desc";
		GC.CreateNew(s);
		GC.Activate(s, true);
		GC.ImageActive(s, true);
		GC.SetImage(s,"white");
		GC.SetPosition(s,new Vector3(fx,-2,0.0f));
		GC.SetTarget(s,new Vector3(fx, fy,0.0f));
		GC.SetImageAnchor(s,TextAnchor.MiddleCenter);
		GC.TextActive(s, true);
		GC.TextAlign(s,TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(s,Color.white);
		GC.SetFont(s, FontControl.instance.GetFont(FontS));
		// The texts set here are rewritten in Update, so they stay current with the store data.
		GC.SetText(s, GCinterface.StoreInterface.RequestDescWithIndex(StoreIndex));
		GC.SetImageColour(s, new Color(0.1f,0.1f,0.1f,0.6f));
		GC.SetScale(s,18,8);
		
		fy -= 0.14f;

		fy -= 0.14f;

		s = "Cost";
		GC.CreateNew(s);
		GC.Activate(s, true);
		GC.ImageActive(s, true);
		GC.SetImage(s,"white");
		GC.SetPosition(s,new Vector3(fx,-2,0.0f));
		GC.SetTarget(s,new Vector3(fx, fy,0.0f));
		GC.SetImageAnchor(s,TextAnchor.MiddleCenter);
		GC.TextActive(s, true);
		GC.TextAlign(s,TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(s,Color.white);
		GC.SetFont(s, FontControl.instance.GetFont(FontS));
		GC.SetText(s, GCinterface.StoreInterface.RequestCostWithIndex(StoreIndex));
		GC.SetImageColour(s, new Color(0.1f,0.1f,0.1f,0.6f));
		GC.SetScale(s,9,2);
		
		fy -= 0.14f;
		
		// The buttons share one row at y -0.4, with Back at x -0.14 and Buy at x 0.14.
		fy = -0.4f;
		fx = -0.14f;
		
		s = "Back";
		GC.CreateNew(s);
		GC.Activate(s, true);
		GC.ImageActive(s, true);
		GC.SetImage(s,"bar");
		GC.SetPosition(s,new Vector3(fx,-2,1.0f));
		GC.SetTarget(s,new Vector3(fx, fy,1.0f));
		GC.SetImageAnchor(s,TextAnchor.MiddleCenter);
		GC.TextActive(s, true);
		GC.TextAlign(s,TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(s,Color.white);
		GC.SetFont(s, FontControl.instance.GetFont(MenuFont));
		GC.SetText(s,"Back");
		GC.SetImageColour(s, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(s,0.2f,0.5f);
		
		// A text-only copy of the "Back" label in translucent black, offset 0.005 right and down
		// and set at z 0 rather than 1.
		s = "BackB";
		GC.CreateNew(s);
		GC.Activate(s, true);
		GC.ImageActive(s, false);
		GC.SetPosition(s,new Vector3(fx,-2,0));
		GC.SetTarget(s,new Vector3(fx + 0.005f, fy - 0.005f ,0));
		GC.TextActive(s, true);
		GC.TextAlign(s,TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(s,new Color(0,0,0,0.8f));
		GC.SetFont(s, FontControl.instance.GetFont(MenuFont));
		GC.SetText(s,"Back");
		
		
		fy = -0.4f;
		fx =  0.14f;
		
		s = "Buy";
		GC.CreateNew(s);
		GC.Activate(s, true);
		GC.ImageActive(s, true);
		GC.SetImage(s,"bar");
		GC.SetPosition(s,new Vector3(fx,-2,1.0f));
		GC.SetTarget(s,new Vector3(fx, fy ,1.0f));
		GC.SetImageAnchor(s,TextAnchor.MiddleCenter);
		GC.TextActive(s, true);
		GC.TextAlign(s,TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(s,Color.white);
		GC.SetFont(s,FontControl.instance.GetFont(MenuFont));
		GC.SetText(s,"Buy");
		GC.SetImageColour(s, new Color(0.7f,0.7f,0.7f,0.0f));
		GC.SetScale(s,0.2f,0.5f);

		s = "BuyB";
		GC.CreateNew(s);
		GC.Activate(s, true);
		GC.ImageActive(s, false);
		GC.SetPosition(s,new Vector3(fx,-2,0));
		GC.SetTarget(s,new Vector3(fx + 0.005f, fy - 0.005f ,0));
		GC.TextActive(s, true);
		GC.TextAlign(s,TextAlignment.Center,TextAnchor.MiddleCenter);
		GC.SetTextColour(s,new Color(0,0,0,0.8f));
		GC.SetFont(s, FontControl.instance.GetFont(MenuFont));
		GC.SetText(s,"Buy");

		
		// OnDisable removes this same handler, so the message name here and there must match.
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
		
		Max	= 0.0f;
		Min	= -600.0f;
	}
	
	void Stop()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("Stop!!!");
		}
		// Releases all seven keys created in Start before the object goes away.
		GC.Exit("Name");
		GC.Exit("Desc");
		GC.Exit("Cost");
		GC.Exit("Back");
		GC.Exit("BackB");
		GC.Exit("Buy");
		GC.Exit("BuyB");
		
		
		Destroy(this.gameObject);
	}
	
	void OnDisable()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("OnDisable");
		}
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
	}
	
	void TouchTap(TouchInformation TI)
	{
		// While a purchase is pending, every tap is dropped, so Back and Buy can't fire again.
		if (Purchasing)
		{
			return;
		}
		// Back is tested before Buy, and the tap position is cut to whole pixels for the hit test.
		if (GC.CheckForTap("Back", (int)TI.Position.x, (int)TI.Position.y))
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("Back");
			}
			this.gameObject.SendMessageUpwards("ChangeScreen", FEControl.Screens.Store);
		}
		
		
		else if (GC.CheckForTap("Buy", (int)TI.Position.x, (int)TI.Position.y))
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("BUY BUY");
			}
			
			GCinterface.AudioControl.PlayBeep5();
			// The editor uses TestBuy with no spinner, and a device calls Buy and shows the
			// spinner. Both paths set Purchasing, so Update watches the result.
			if (Application.isEditor)
			{
				GCinterface.StoreInterface.TestBuy(StoreIndex);
				Purchasing = true;
			}
			else
			{
				GCinterface.StoreInterface.Buy(StoreIndex);
				Interface.instance.StartSpinner();
				Purchasing = true;
			}
		}
	}
	
	void Update()
	{
		string Desc = GCinterface.StoreInterface.RequestDescWithIndex(StoreIndex);
		string Name = GCinterface.StoreInterface.RequestNameWithIndex(StoreIndex);
		
		// A nonzero Purchased count adds a second line to the shown name.
		if(GCinterface.StoreInterface.StoreList[StoreIndex].Purchased > 0)
		{
			Name += "\n(purchased)";
		}
		
		GC.SetText("Name", Name);
		GC.SetText("Desc", Desc);
		GC.SetText("Cost", GCinterface.StoreInterface.RequestCostWithIndex(StoreIndex));
		
		if(Purchasing)
		{
			// The flag clears and the spinner stops whether or not the purchase succeeded. Only a
			// success leaves the screen.
			if(!GCinterface.StoreInterface.BuyActive())
			{
				Purchasing		= false;
				Interface.instance.StopSpinner();
				if(GCinterface.StoreInterface.DidBuy())
				{
					// A successful buy of item 0 sets UpgradePack, stores it in PlayerPrefs as 1,
					// unlocks vehicle entry 10 and saves the aircraft data.
					if(StoreIndex == 0)
					{
					    Interface.UpgradePack	= true;
						PlayerPrefs.SetInt("UpgradePack", 1);
						
						Interface.instance.Aircraft.VehicleData[10].Locked	= false;
						Interface.instance.Aircraft.SaveData();
					}
						
					this.gameObject.SendMessageUpwards("ChangeScreen", FEControl.Screens.Store);
				}
			}
		}
	}
}
