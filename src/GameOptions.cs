/*
 * Builds the options screen on Start: a control-scheme toggle, a calibration button, a flight-mode
 * toggle, two debug-only achievement cheat buttons and Back. Most of these are a label plus a
 * second image-less element carrying the same text. TouchTap, registered at the end of Start,
 * hit-tests each tap against these names. It cycles Interface.ControlMode, toggles Interface.Mode,
 * or starts the Calibrate coroutine, which counts down, samples the accelerometer and saves the
 * result. SetControlType and SetControlMode rewrite both copies of a label and persist the choice
 * to PlayerPrefs. Stop exits the elements, cancels an active calibration and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GameOptions : MonoBehaviour
{
    public Font MenuFont;
    public Font MenuFontX2;
    public Font WWWFont;

GuiController GC;
Interface GCinterface;

/// <summary>
/// True while the Calibrate coroutine runs. It blocks a second start from TouchTap and tells Stop
/// and SetControlType whether there is a coroutine to cancel.
/// </summary>
bool Calbrating;

void Start ()
    {
        GameObject gci = GameObject.FindWithTag("GuiController");
		GC = (GuiController)gci.GetComponent(typeof(GuiController));
        gci = GameObject.FindWithTag("Interface");
		GCinterface = (Interface)gci.GetComponent(typeof(Interface));


        Font f = MenuFont;
        Font w = WWWFont;
        if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad || GCinterface.ScreenResolution == Interface._ScreenResolution.iPhone4)
        {
            f = MenuFontX2;
            w = MenuFont;
        }


        // Layout cursor: Control sits at y = 0.2, Cal at 0.1 and Mode at 0.0. A 0.17 step then
        // gives -0.17 for the first cheat button and -0.27 for the second in debug builds.
        float x = 0f;
        float y = 0.2f;
        x = 0f;
        string n;

        
            // Control gets no text here; SetControlType fills it from Interface.ControlMode once
            // all elements exist.
            n = "Control";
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
           GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
            GC.SetScale(n, 0.2f, 0.5f);

            // Companion element for Control: no image, translucent black text, and a target offset
            // by +0.005 in x and -0.005 in y from the label. Every text change to Control has to
            // be repeated on ControlB, which is why SetControlType is called for both.
            n = "ControlB";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, false);
            GC.SetPosition(n, new Vector3(x, -2f, 0f));
            GC.SetTarget(n, new Vector3(x + 0.005f, y - 0.005f, 0f));

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, new Color(0,0,0, 0.8f));
            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            y -= 0.1f;

        
            n = "Cal";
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
           GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
            GC.SetScale(n, 0.2f, 0.5f);
            GC.SetText(n, "Calibrate");

            // Same pairing as Control: Calibrate and SetControlType write Cal and CalB together so
            // the two texts stay identical.
            n = "CalB";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, false);
            GC.SetPosition(n, new Vector3(x, -2f, 0f));
            GC.SetTarget(n, new Vector3(x + 0.005f, y - 0.005f, 0f));

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, new Color(0,0,0, 0.8f));
            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            GC.SetText(n, "Calibrate");
            y -= 0.1f;
 
        
            // The Mode text set here is replaced straight away by SetControlMode at the end of
            // Start.
            n = "Mode";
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
           GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
            GC.SetScale(n, 0.2f, 0.5f);
            GC.SetText(n, "Mode:");

            n = "ModeB";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, false);
            GC.SetPosition(n, new Vector3(x, -2f, 0f));
            GC.SetTarget(n, new Vector3(x + 0.005f, y - 0.005f, 0f));

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, new Color(0,0,0, 0.8f));
            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            GC.SetText(n, "Mode:");
            y -= 0.17f;

        // Cheat buttons are only created in development builds; Stop exits them under the same
        // condition.
        if (UnityEngine.Debug.isDebugBuild )
        {
            n = "Cheat1";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, true);
            GC.SetImage(n, "bar");
            GC.SetPosition(n, new Vector3(x, -2f, 0f));
            GC.SetTarget(n, new Vector3(x, y, 0f));
            GC.SetImageAnchor(n, TextAnchor.MiddleCenter);


            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, Color.white);
            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
            GC.SetScale(n, 0.2f, 0.5f);
            GC.SetText(n, "Cheat - reset Achievements");
            y -= 0.1f;

            n = "Cheat2";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, true);
            GC.SetImage(n, "bar");
            GC.SetPosition(n, new Vector3(x, -2f, 0f));
            GC.SetTarget(n, new Vector3(x, y, 0f));
            GC.SetImageAnchor(n, TextAnchor.MiddleCenter);


            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, Color.white);
            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
            GC.SetScale(n, 0.2f, 0.5f);
            GC.SetText(n, "Cheat - gain test Achievement");
            y -= 0.1f;
        }
      
      // Back uses fixed coordinates, independent of how many rows were placed above it.
      y = -0.4f;
        x = 0f;

        //Back
            n = "Back";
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
            GC.SetText(n, "Back");
           GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
            GC.SetScale(n, 0.2f, 0.5f);

            n = "BackB";
            GC.CreateNew(n);
            GC.Activate(n, true);
            GC.ImageActive(n, false);
            GC.SetPosition(n, new Vector3(x, -2f, 0f));
            GC.SetTarget(n, new Vector3(x + 0.005f, y - 0.005f, 0f));

            GC.TextActive(n, true);
            GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
            GC.SetTextColour(n, new Color(0,0,0, 0.8f));
            GC.SetFont(n, FontControl.instance.GetFont(MenuFont));
            GC.SetText(n, "Back");



        // These run only after every element exists, because SetControlType also recolours Cal and
        // CalB and SetControlMode writes both Mode labels.
        SetControlType("Control");
        SetControlType("ControlB");
        SetControlMode("Mode", "ModeB" );

        Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);

    }


void Stop()
{
        GC.Exit("Cal");
        GC.Exit("CalB");
        GC.Exit("Back");

        GC.Exit("BackB");
        GC.Exit("Mode");
        GC.Exit("ModeB");

    
        if (UnityEngine.Debug.isDebugBuild )
        {
        GC.Exit("Cheat1");
        GC.Exit("Cheat2");
        }
        GC.Exit("Control");

        GC.Exit("ControlB");        
    
        GC.Exit("Diff");

        GC.Exit("Laps");

       
        // StopCoroutine with a string only stops coroutines started with the same string, which is
        // why TouchTap starts Calibrate by name.
        if ( Calbrating == true)
        {
        StopCoroutine("Calibrate");
        Calbrating=false;
        }
      
        // Destroying the object triggers OnDisable, which removes the tap listener.
        Destroy(this.gameObject);
}

   void OnDisable()
    {
     Messenger<TouchInformation>.RemoveListener("TouchTap",TouchTap);
    }
    
    void TouchTap (TouchInformation TI) {
        
       
        // Calibration can only start in modes 0, 3 and 4, the schemes in which SetControlType
        // keeps the Cal text visible. In modes 1 and 2 that text is drawn with zero alpha and taps
        // on it are ignored.
        if ((Interface.ControlMode == 0 || Interface.ControlMode == 3 || Interface.ControlMode == 4))
        {
        if (Calbrating == false && GC.CheckForTap("Cal", (int)TI.Position.x ,(int)TI.Position.y))
        {
            Calbrating = true;
            StartCoroutine("Calibrate");
        }
        }
        if (GC.CheckForTap("Back", (int)TI.Position.x ,(int)TI.Position.y))
        {
            this.gameObject.SendMessageUpwards("ChangeScreen",FEControl.Screens.Options);
        }
        if (GC.CheckForTap("Cheat2", (int)TI.Position.x ,(int)TI.Position.y))
        {
            GameCenterInterface.instance.GainAchievement("100tanks.solronia", 100f);            
        }
       
 
		if (GC.CheckForTap("Cheat1", (int)TI.Position.x ,(int)TI.Position.y))
        {
            
            GameCenterInterface.instance.ResetAchievements();            
        }
       

       if (GC.CheckForTap("Mode", (int)TI.Position.x ,(int)TI.Position.y))
        {
			// XOR with 1 toggles between 0 and 1, e.g. 0 -> 1 -> 0; SetControlMode then shows and
			// saves the new value.
			Interface.Mode = Interface.Mode ^1;
            GCinterface.AudioControl.PlayBeep5();
            SetControlMode("Mode", "ModeB" );
        }


      if (GC.CheckForTap("Control", (int)TI.Position.x ,(int)TI.Position.y))
        {
            // Cycles through the five schemes: 3 -> 4, and 4 -> 5, which wraps to 0. Both labels
            // are refreshed and the beep plays after the change.
            Interface.ControlMode = Interface.ControlMode +1;
            if ( Interface.ControlMode > 4)
            {
                Interface.ControlMode = 0;
            }
            SetControlType("Control");
            SetControlType("ControlB");
            GCinterface.AudioControl.PlayBeep5();
        }
        
    }   

    	/// <summary>
    	/// Shows a countdown of about four seconds on both Cal labels: blank, 3, 2 and 1, each held
    	/// for one second. Only then is the accelerometer sampled.
    	/// </summary>
    	IEnumerator Calibrate() {

        string s = "Hold device in comfortable position!";
        GC.SetText("Cal", s +"\n");
        GC.SetText("CalB", s +"\n");
        yield return new WaitForSeconds (1f);
        GC.SetText("Cal", s +"\n3");
        GC.SetText("CalB", s +"\n3");
        yield return new WaitForSeconds (1f);
        GC.SetText("Cal",  s +"\n2");
        GC.SetText("CalB", s +"\n2");
        yield return new WaitForSeconds (1f);
        GC.SetText("Cal", s +"\n1");
        GC.SetText("CalB", s +"\n1");
        yield return new WaitForSeconds (1f);
        GC.SetText("Cal", s +"\nHOLD");
        GC.SetText("CalB", s +"\nHOLD");
        

        // Input.acceleration is read once, at the moment HOLD appears. The normalized vector goes
        // into the static Interface.Calibration, and its three components go into PlayerPrefs so
        // they survive restarts. For example, (0, -0.5, -0.5) becomes about (0, -0.707, -0.707).
        Interface.Calibration = Input.acceleration;
        Interface.Calibration.Normalize();
        Debug.Log("Calibration " + Interface.Calibration);
        PlayerPrefs.SetFloat("ControllerCalibrationX",Interface.Calibration.x);
        PlayerPrefs.SetFloat("ControllerCalibrationY",Interface.Calibration.y);
        PlayerPrefs.SetFloat("ControllerCalibrationZ",Interface.Calibration.z);
        
        // HOLD stays on screen for one more second before the label returns to Calibrate and the
        // flag clears, allowing another run.
        yield return new WaitForSeconds (1f);
        GC.SetText("Cal", "Calibrate");
        GC.SetText("CalB", "Calibrate");
        Calbrating=false;
	}


    void Update()
    {

    }

    /// <summary>
    /// s and s1 are the two names that must show the same text. Mode values other than 0 and 1
    /// leave the text unchanged but are still saved under the Mode key.
    /// </summary>
    void SetControlMode(string s, string s1)
    {
        switch (Interface.Mode)
        {
            case 0:
            GC.SetText(s, "Flight Mode : Beginner" );
            GC.SetText(s1, "Flight Mode : Beginner" );
            break;

            case 1:
            GC.SetText(s, "Flight Mode : Expert" );
            GC.SetText(s1, "Flight Mode : Expert" );
            break;
        }
        PlayerPrefs.SetInt("Mode", Interface.Mode);
    
    }

    /// <summary>
    /// Writes the Diff label from GCinterface.Difficulty (0 Easy, 1 Medium, 2 Hard) and saves the
    /// value; any other value is saved with the label left as it is.
    /// </summary>
    void SetDiff()
    {
        switch (GCinterface.Difficulty)
        {
            case 0:
            GC.SetText("Diff", "Difficulty : Easy" );
            break;

            case 1:
            GC.SetText("Diff", "Difficulty : Medium" );
            break;

            case 2:
            GC.SetText("Diff", "Difficulty : Hard" );
            break;
        }
         PlayerPrefs.SetInt("Difficulty", GCinterface.Difficulty);
    
    }

    void SetLaps()
    {
    }

    /// <summary>
    /// Shows the dead-zone percentage on element n and persists it under GMDead; SetExpo does the
    /// same for the expo value under GMExpo.
    /// </summary>
    void SetDeadZone(string n)
    {
        GC.SetText(n, "DeadZone: " + Interface.Deadzone + "%");
        PlayerPrefs.SetInt("GMDead", Interface.Deadzone );
    }
    void SetExpo(string n)
    {
        GC.SetText(n, "Expo: " + Interface.ExpoVal + "%");
        PlayerPrefs.SetInt("GMExpo", Interface.ExpoVal );
    }

    /// <summary>
    /// Called once per label name, so the PlayerPrefs write and the Cal recolouring run twice per
    /// change; both runs store the same values.
    /// </summary>
    void SetControlType(string n)
    {
        switch (Interface.ControlMode)
        {
            case 0:
                GC.SetText(n, "Control: Full Accelorometer");
                GC.SetTextColour("Cal", Color.white);
                GC.SetTextColour("CalB", new Color(0, 0, 0, 0.8f));
                // GMControl receives 0 for modes 0, 3 and 4 and 1 for modes 1 and 2, so the exact
                // ControlMode value is not recorded here.
                PlayerPrefs.SetInt("GMControl", 0);
                break;

            case 1:
                GC.SetText(n, "Control: Joy Pad Left");
                // Switching to a joy-pad-only scheme hides the Cal text with zero alpha. It also
                // cancels any running calibration and restores the label, because TouchTap only
                // allows calibration in modes 0, 3 and 4.
                GC.SetTextColour("Cal", new Color(0, 0, 0, 0f));
                GC.SetTextColour("CalB", new Color(0, 0, 0, 0f));
                PlayerPrefs.SetInt("GMControl", 1);
                if (Calbrating == true)
                {
                    StopCoroutine("Calibrate");
                    Calbrating = false;
                    GC.SetText("Cal", "Calibrate");
                    GC.SetText("CalB", "Calibrate");
                }
               
                break;

            case 2:
                GC.SetText(n, "Control: Joy Pad Right");
                GC.SetTextColour("Cal", new Color(0, 0, 0, 0f));
                GC.SetTextColour("CalB", new Color(0, 0, 0, 0f));
                PlayerPrefs.SetInt("GMControl", 1);
                if (Calbrating == true)
                {
                    StopCoroutine("Calibrate");
                    Calbrating = false;
                    GC.SetText("Cal", "Calibrate");
                    GC.SetText("CalB", "Calibrate");
                }

                break;

            case 3:
                GC.SetText(n, "Control: Partial Accelorometer, Joy Pad Left");
                GC.SetTextColour("Cal", Color.white);
                GC.SetTextColour("CalB", new Color(0, 0, 0, 0.8f));
                PlayerPrefs.SetInt("GMControl", 0);

                break;

            case 4:
                GC.SetText(n, "Control: Partial Accelorometer, Joy Pad Right");
                GC.SetTextColour("Cal", Color.white);
                GC.SetTextColour("CalB", new Color(0, 0, 0, 0.8f));
                PlayerPrefs.SetInt("GMControl", 0);
                break;
  
        }
        

    }
    
}
