/*
 * Shows a centred Loading label, with a second black-text copy offset slightly from it. After half
 * a second it loads the scene whose name an earlier screen saved in PlayerPrefs under Load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Loading : MonoBehaviour
{
    public Font MenuFont;
    public Font MenuFontX2;


    GuiController GC;
    Interface GCinterface;
    void Start()
    {
        GameObject gci = GameObject.FindWithTag("GuiController");
        GC = (GuiController)gci.GetComponent(typeof(GuiController));
        gci = GameObject.FindWithTag("Interface");
        GCinterface = (Interface)gci.GetComponent(typeof(Interface));


        string n;
        float y = 0.00f;


        Font f = MenuFont;

        // The doubled-size font is used only for the iPad and iPhone4 resolutions.
        if (GCinterface.ScreenResolution == Interface._ScreenResolution.iPad || GCinterface.ScreenResolution == Interface._ScreenResolution.iPhone4)
        {
            f = MenuFontX2;
        }


        float x = 0f;
        x = 0f;

        //Loading
        n = "Loading";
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
        GC.SetFont(n, f);
        GC.SetText(n, "Loading");
        GC.SetImageColour(n, new Color(0.7f, 0.7f, 0.7f, 0f));
        GC.SetScale(n, 0.2f, 0.5f);

        n = "LoadingB";
        GC.CreateNew(n);
        GC.Activate(n, true);
        GC.ImageActive(n, false);
        GC.SetPosition(n, new Vector3(x, -2f, 0f));
        GC.SetTarget(n, new Vector3(x + 0.005f, y - 0.005f, 0f));

        GC.TextActive(n, true);
        GC.TextAlign(n, TextAlignment.Center, TextAnchor.MiddleCenter);
        GC.SetTextColour(n, new Color(0, 0, 0, 0.8f));

        GC.SetFont(n, f);
        GC.SetText(n, "Loading");
        y -= 0.17f;

        // The coroutine runs on this behaviour, so the wait is abandoned if its GameObject is
        // deactivated or destroyed before it ends.
        StartCoroutine(WaitAndLoad(0.5f));
            }

	IEnumerator WaitAndLoad(float waitTime) {
		yield return new WaitForSeconds (waitTime);
        // The key is read at load time rather than in Start, so the name is whatever the key holds
        // once the delay has passed. LoadLevel then replaces the current scene, ending this
        // screen.
        string l = PlayerPrefs.GetString("Load", string.Empty);
		Application.LoadLevel(l);
	}

    void Stop()
    {
      
    }
    
    void OnDisable()
    {
     
    }

    void Update()
    {

    }

}
