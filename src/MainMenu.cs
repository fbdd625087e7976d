/*
 * Builds the main menu on Start: a title image plus Start and Options buttons. Each button is a
 * labelled bar plus a second image-less element with translucent black text at a small offset.
 * TouchTap, registered at the end of Start, hit-tests taps in a fixed order and returns after the
 * first match, so a tap triggers at most one action. A match either unlocks every mission or asks
 * the parent chain to switch screens. Stop exits the created elements and destroys the object,
 * after which OnDisable removes the listener.
 */
using UnityEngine;
public class MainMenu : MonoBehaviour
{
    public Font MenuFont;
    public Color BestColor;



    GuiController GC;
    FEControl FE;

    float MultiplayerY=0f;
    float MultiplayerX=0f;
    float UpgradesY = 0f;

    bool GGIconDisplay=false;
    Interface GCinterface;
    
    void Start ()
    {
        GameObject gci = GameObject.FindWithTag("GuiController");
		GC = (GuiController)gci.GetComponent(typeof(GuiController));
        gci = GameObject.FindWithTag("FEControl");
		FE = (FEControl)gci.GetComponent(typeof(FEControl));
        gci = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)gci.GetComponent(typeof(Interface));

        
        
        // The title uses an UpperLeft image anchor, unlike the MiddleCenter buttons, and has its
        // text switched off.
        GC.CreateNew("Title");
            GC.Activate("Title", true);
            GC.ImageActive("Title", true);
            GC.SetImage("Title", "title");
            GC.SetPosition("Title", new Vector3(-2f, 0.4f, 0f));
            GC.SetTarget("Title", new Vector3(-0.45f, 0.45f, 0f));
            GC.SetScale("Title", 0.5f, 0.5f);
            GC.SetImageAnchor("Title", TextAnchor.UpperLeft);
 
            GC.TextActive("Title", false);


        string n;

        // Only the second pair of assignments counts. The buttons sit at y = -0.4, and x starts at
        // -0.14 and advances 0.26 per button, giving Start at -0.14 and Options at 0.12.
        float y = -0.45f;
        float x = -0.49f;
        y = -0.4f;
        x = -0.14f;
//Start
            n = "Quick";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, true);
            GC.SetImage(n, "bar");
            GC.SetPosition(n, new Vector3(x, -2f, 1f));
            GC.SetTarget(n, new Vector3(x, y, 1f));
            GC.SetImageAnchor(n, TextAnchor.MiddleCenter);

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, Color.white);
            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            GC.SetText(n, "Start");
           GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
            GC.SetScale(n, 0.2f, 0.5f);

            // QuickB repeats Start's text in translucent black at a +0.005 x, -0.005 y offset; any
            // change to one label's text has to be made to both.
            n = "QuickB";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, false);
            GC.SetPosition(n, new Vector3(x, -2f, 0f));
            GC.SetTarget(n, new Vector3(x + 0.005f, y - 0.005f, 0f));

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, new Color(0, 0, 0, 0.8f));
            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            GC.SetText(n, "Start");
            x += 0.26f;

        //Opionas
            n = "Options";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, true);
            GC.SetImage(n, "bar");
            GC.SetPosition(n, new Vector3(x, -2f, 1f));
            GC.SetTarget(n, new Vector3(x, y, 1f));
            GC.SetImageAnchor(n, TextAnchor.MiddleCenter);

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, Color.white);

            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            GC.SetText(n, "Options");
           GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
            GC.SetScale(n, 0.2f, 0.5f);

            n = "OptionsB";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, false);
            GC.SetPosition(n, new Vector3(x, -2f, 0f));
            GC.SetTarget(n, new Vector3(x + 0.005f, y - 0.005f, 0f));

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, new Color(0,0,0, 0.8f));
            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            GC.SetText(n, "Options");
            x += 0.26f;
      
        GGIconDisplay=false;

        // Removed again in OnDisable using the same method.
        Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
        
    }




    /// <summary>
    /// Exits every element Start created, using the same names, then destroys the object, which
    /// runs OnDisable.
    /// </summary>
    void Stop()
    {
       	  StopCoroutine("LapRecords");
        GC.Exit("Title");
        GC.Exit("Quick");
        GC.Exit("QuickB");
        GC.Exit("Options");

        GC.Exit("OptionsB");
      
        Destroy(this.gameObject);
    }
    void OnDisable()
    {
     Messenger<TouchInformation>.RemoveListener("TouchTap",TouchTap);
    }
    /// <summary>
    /// Each check gets the tap position truncated to ints, e.g. (200.6, 80.2) becomes (200, 80).
    /// The order of the checks decides which action wins.
    /// </summary>
    void TouchTap (TouchInformation TI) {

        
        // Tapping the title sets Unlocked on every entry of GCinterface.Levels.MissionData and
        // returns without checking the buttons.
        if (GC.CheckForTap("Title", (int)TI.Position.x ,(int)TI.Position.y))
        {
            foreach (_LevelData  lvl in GCinterface.Levels.MissionData)
            {
                lvl.Unlocked = true;
            }
            return;
        }


        if (GC.CheckForTap("Quick", (int)TI.Position.x ,(int)TI.Position.y))
        {
            // CampaignMode is a static flag set before ChangeScreen is sent; the Campaign branch
            // below sets it to true instead.
            Interface.CampaignMode = false;
            this.gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.SelectMission);
            return;
        }

        if (GC.CheckForTap("Campaign", (int)TI.Position.x ,(int)TI.Position.y))
        {
          
            Interface.CampaignMode = true;
			this.gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.Campaign);
            return;
        }

        if (GC.CheckForTap("Logo", (int)TI.Position.x ,(int)TI.Position.y))
        {
        }

        if (GC.CheckForTap("Options", (int)TI.Position.x ,(int)TI.Position.y))
        {
            this.gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.Options);
            return;
        }
        if (GC.CheckForTap("Store", (int)TI.Position.x ,(int)TI.Position.y))
        {
            this.gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.Store);
            return;
        }
	
        
    }

    void Update()
    {
     
     
    }
 

   
}
