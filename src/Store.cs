/*
 * Builds the store list as GuiController elements, then turns taps on them into screen changes.
 * Start creates the title, one bar per store item and a Back bar, and only then listens for
 * TouchTap. NumItems ties Start, Stop and TouchTap to the same StoreItem names. Stop sends every
 * element back to where it was put and destroys this object, which ends the listening in
 * OnDisable.
 */
using UnityEngine;

/// <summary>
/// Store list screen: a title, one button per item of the store with its name, and Back. A tap on
/// an item keeps its index in FEControl.StoreViewIndex and opens StoreInfo.
/// </summary>
public class Store : MonoBehaviour
{
	public Font MenuFont;

	private GuiController GC;
	private FEControl FE;
	private Interface GCinterface;
	/// <summary>
	/// The count the items were created with; Stop and TouchTap loop to it, so they reach exactly
	/// StoreItem0 to StoreItem(NumItems-1).
	/// </summary>
	private int NumItems;

	void Start()
	{
		GameObject go = GameObject.FindWithTag("GuiController");
		GC = (GuiController)go.GetComponent(typeof(GuiController));
		go = GameObject.FindWithTag("FEControl");
		FE = (FEControl)go.GetComponent(typeof(FEControl));
		go = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)go.GetComponent(typeof(Interface));

		Font f = FontControl.instance.GetFont(MenuFont);

		string n = "StoreTitle";
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, false);
		// The title is put off screen at the left, so it glides in to the centre, and Exit glides
		// it back out there.
		GC.SetPosition(n, new Vector3(-2f, 0.4f, 0f));
		GC.SetTarget(n, new Vector3(0f, 0.4f, 0f));
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, Color.white);
		GC.SetFont(n, f);
		GC.SetText(n, "Store");

		// The items slide in from below, 0.18 apart from y 0.2 down.
		NumItems = GCinterface.StoreInterface.StoreList.Length;
		float y = 0.2f;
		// With three items the targets are y 0.2, 0.02 and -0.16, each rising from y -2.
		for (int i = 0; i < NumItems; i++)
		{
			n = "StoreItem" + i;
			GC.CreateNew(n);
			GC.Activate(n, true);
			GC.ImageActive(n, true);
			GC.SetImage(n, "BarRight");
			GC.SetPosition(n, new Vector3(0f, -2f, 0f));
			GC.SetTarget(n, new Vector3(0f, y, 0f));
			GC.SetImageAnchor(n, TextAnchor.MiddleCenter);
			GC.TextActive(n, true);
			GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
			GC.SetTextColour(n, new Color(0.95f, 0.81f, 0.18f, 1f));
			GC.SetFont(n, f);
			GC.SetText(n, GCinterface.StoreInterface.RequestNameWithIndex(i));
			GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0.9f));
			GC.SetScale(n, 0.75f, 0.75f);
			y -= 0.18f;
		}

		n = "stback";
		y = -0.4f;
		GC.CreateNew(n);
		GC.Activate(n, true);
		GC.ImageActive(n, true);
		GC.SetImage(n, "BarLeft");
		GC.SetPosition(n, new Vector3(-2f, y, 0f));
		GC.SetTarget(n, new Vector3(-0.45f, y, 0f));
		GC.SetImageAnchor(n, TextAnchor.MiddleCenter);
		GC.TextActive(n, true);
		GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour(n, new Color(0.95f, 0.81f, 0.18f, 1f));
		GC.SetFont(n, f);
		GC.SetText(n, "Back");
		GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0.9f));
		GC.SetScale(n, 0.5f, 0.5f);
		GC.SetTextOffset(n, new Vector2(0.06f, 0f));
		// Back's tap area is twice its image's width and height about the same centre.
		GC.DoubleCollision(n, true);

		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
	}

	void Stop()
	{
		GC.Exit("StoreTitle");
		for (int i = 0; i < NumItems; i++)
		{
			GC.Exit("StoreItem" + i);
		}
		GC.Exit("stback");

		// The elements are children of the GuiController, so they finish their exit glide after
		// this object is gone.
		Destroy(this.gameObject);
	}

	void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
	}

	void TouchTap(TouchInformation TI)
	{
		// Items are tested before Back and the first hit returns, so a tap changes the screen at
		// most once.
		for (int i = 0; i < NumItems; i++)
		{
			if (GC.CheckForTap("StoreItem" + i, (int)TI.Position.x, (int)TI.Position.y))
			{
				FE.StoreViewIndex = i;
				this.gameObject.SendMessageUpwards("ChangeScreen", FEControl.Screens.StoreInfo);
				return;
			}
		}
		if (GC.CheckForTap("stback", (int)TI.Position.x, (int)TI.Position.y))
		{
			this.gameObject.SendMessageUpwards("ChangeScreen", FEControl.Screens.MainMenu);
		}
	}
}
