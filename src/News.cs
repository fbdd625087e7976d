/*
 * Shows one centred text screen. Start finds the tagged GuiController and Interface objects,
 * builds a single GUI item named "Text" from the NewsTextAndroid asset, and subscribes to taps.
 * Any tap asks an ancestor to return to the main menu. Stop exits the item and destroys this
 * object.
 */
using UnityEngine;

public class News : MonoBehaviour
{
	public Font MenuFont;

	public TextAsset NewsText;
	public TextAsset NewsTextAndroid;

	private GuiController GC;
	private Interface GCinterface;

	void Start()
	{
		GameObject GCObj = GameObject.FindWithTag ("GuiController");
		GC = (GuiController)GCObj.GetComponent (typeof(GuiController));
		GCObj = GameObject.FindWithTag ("Interface");
		GCinterface = (Interface)GCObj.GetComponent (typeof(Interface));

		float offset = 0.18f;

		// TEXT
		//
		string objName = "Text";
		GC.CreateNew(objName);
		GC.Activate(objName, true);
		GC.ImageActive(objName, false);
		GC.SetPosition(objName, new Vector3(0.0f, -2.0f, 0.0f));
		GC.SetTarget(objName, new Vector3(0.0f, 0.0f, 0.0f));
		GC.TextActive(objName, true);
		GC.TextAlign(objName, TextAlignment.Center, TextAnchor.MiddleCenter);
		GC.SetTextColour (objName, new Color (0.95f, 0.81f, 0.18f, 1.0f));
		GC.SetFont(objName, FontControl.instance.GetFont(MenuFont));
		GC.SetText (objName, NewsTextAndroid.text);
	
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
	}

	void Stop()
	{
		GC.Exit("Text");
		Destroy(this.gameObject);
	}

	void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
	}

	void TouchTap(TouchInformation TI)
	{
		// No hit test is made, so a tap anywhere dismisses the screen. SendMessageUpwards calls
		// ChangeScreen on components of this object and of each of its ancestors.
		gameObject.SendMessageUpwards ("ChangeScreen", FEControl.Screens.MainMenu);
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
