/*
 * Builds a three-button Game Center screen on Start. Achievements and Leaderboards bars are
 * stacked in the centre and a Back bar sits lower left. Each bar is registered with GuiController
 * under a string name that every later call reuses. A TouchTap listener, added at the end of
 * Start, hit-tests each tap against those names: it opens the achievements view, opens the weekly
 * leaderboard, or asks the parent chain to change to the main menu. Stop exits the same three
 * names and destroys the object, and OnDisable then removes the listener.
 */
using UnityEngine;
public class GameCenter : MonoBehaviour
{
    public Font MenuFont;
    public Font MenuFontX2;

GuiController GC;
Interface GCinterface;

void Start ()
    {
        GameObject gci = GameObject.FindWithTag("GuiController");
		GC = (GuiController)gci.GetComponent(typeof(GuiController));
        gci = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)gci.GetComponent(typeof(Interface));


        // The X2 font is chosen for the iPad and iPhone4 resolutions; every other resolution keeps
        // MenuFont.
        Font f = MenuFont;
        if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad || GCinterface.ScreenResolution == Interface._ScreenResolution.iPhone4)
        {
            f = MenuFontX2;
        }


        // Vertical layout cursor: Achievements targets y = 0.1, then Leaderboards targets 0.1 -
        // 0.18 = -0.08.
        float y = 0.1f;
        string n;

            // Each element is created first and then configured by name. Every call after
            // CreateNew uses the same string, so renaming an element means changing all of these
            // calls plus the matching Exit and CheckForTap calls.
            n = "Achievements";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, true);
            GC.SetImage(n, "BarRight");
            GC.SetPosition(n, new Vector3( 0f, -2f, 0f));
            GC.SetTarget(n, new Vector3(0f , y, 0f));
            GC.SetImageAnchor(n, TextAnchor.MiddleCenter);

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, new Color(0.95f, 0.81f, 0.18f, 1f));
            GC.SetFont(n, f);
            GC.SetText(n, "Achievements");
            GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0.9f));
            GC.SetScale(n, 0.75f, 0.75f);
            y -= 0.18f;


        n = "Leaderboards";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, true);
            GC.SetImage(n, "BarRight");
            GC.SetPosition(n, new Vector3( 0f, -2f, 0f));
            GC.SetTarget(n, new Vector3(0f , y, 0f));
            GC.SetImageAnchor(n, TextAnchor.MiddleCenter);

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, new Color(0.95f, 0.81f, 0.18f, 1f));
            GC.SetFont(n, f);
            GC.SetText(n, "Leaderboards");
            GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0.9f));
            GC.SetScale(n, 0.75f, 0.75f);
            y -= 0.18f;

        
        n = "ggback";
        // Back ignores the cursor and sits at a fixed y = -0.4, starting at x = -2 with a target
        // of x = -0.45.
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
             GC.SetTextColour(n, new Color(0.95f,0.81f,0.18f, 1f));
             GC.SetFont(n, f);
             GC.SetText(n, "Back");
             GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f,0.9f));
             GC.SetScale(n, 0.5f, 0.5f);
             GC.SetTextOffset(n, new Vector2(0.06f, 0f));
            GC.DoubleCollision(n, true);
            

        // Paired with the RemoveListener in OnDisable, which must pass the same TouchTap method.
        Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);

    }


void Stop()
{
    GC.Exit("Achievements");      
    GC.Exit("Leaderboards");    
    GC.Exit("ggback");    
	
        Destroy(this.gameObject);
}

   void OnDisable()
    {
     Messenger<TouchInformation>.RemoveListener("TouchTap",TouchTap);
    }

    
    void TouchTap (TouchInformation TI) {
        // Tap coordinates are truncated to ints before hit-testing, e.g. 120.9 becomes 120. The
        // three checks are independent ifs, so every element is tested on each tap.
        if (GC.CheckForTap("Achievements", (int)TI.Position.x ,(int)TI.Position.y))
        {
            GameCenterBinding.showAchievements();        
        }
        if (GC.CheckForTap("Leaderboards", (int)TI.Position.x, (int)TI.Position.y))
        {
            GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.Week);        
        }
        if (GC.CheckForTap("ggback", (int)TI.Position.x ,(int)TI.Position.y))
        {
            // SendMessageUpwards invokes ChangeScreen on this GameObject and on each of its
            // parents that defines it.
            this.gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.MainMenu);
        }



    }


    void Update()
    {

    }

    
}
