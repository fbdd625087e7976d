/*
 * Runs a mission through two coroutines that Start launches together and that share the
 * MessageDone, PriDone and SecDone flags. Primary pauses the player, shows an intro message and
 * waits for PriDone. It then shows a second message, waits for the player to land, and awards
 * stars before opening the debriefing. Secondary waits for SecDone and adds its own stars. The
 * debriefing stops both coroutines, so secondary stars count only if they are earned before
 * Primary reaches it.
 */
using System.Collections;
using UnityEngine;

public class Level3 : MonoBehaviour
{

    public GameObject[] PriMissionParents;
    public GameObject[] SecMissionParents;

    /// <summary>
    /// Set by the TutorialMessageDone listener when a message is dismissed; every wait loop clears
    /// it afterwards so the next message needs a fresh dismissal.
    /// </summary>
    bool MessageDone;
    Aircraft PlayerAircraft;
    Interface GCinterface;

    bool PriDone;
    bool SecDone;

    void Start()
    {
        HUDData.instance.SpyMode = true;

        PlayerAircraft = GameController.instance.PlayerAircraft;

        GameObject GCobj = GameObject.FindGameObjectWithTag("Interface");
        GCinterface = (Interface)GCobj.GetComponent(typeof(Interface));

        MessageDone = false;
        Messenger.AddListener("TutorialMessageDone", TutorialMessageDone);

        Messenger.AddListener("PrimaryDone", PrimaryDone);
        Messenger.AddListener("SecondaryDone", SecondaryDone);


        StartCoroutine("Primary");
        StartCoroutine("Secondary");
    }


    void PrimaryDone()
    {
        PriDone = true;
    }

    void SecondaryDone()
    {
        SecDone = true;
    }

    /// <summary>
    /// Removes all three listeners Start added, so a disabled level leaves no handlers on the
    /// Messenger.
    /// </summary>
    void OnDisable()
    {
        Messenger.RemoveListener("TutorialMessageDone", TutorialMessageDone);
        Messenger.RemoveListener("PrimaryDone", PrimaryDone);
        Messenger.RemoveListener("SecondaryDone", SecondaryDone);
    }


    void Update()
    {
        // The P and S keys set the same flags as the PrimaryDone and SecondaryDone messages.
        if (Input.GetKeyDown(KeyCode.P))
            PriDone = true;
        if (Input.GetKeyDown(KeyCode.S))
            SecDone = true;
    }

    void TutorialMessageDone()
    {
        MessageDone = true;
    }

    void Debriefing()
    {
        StopCoroutine("Primary");
        StopCoroutine("Secondary");

        Messenger<bool>.Broadcast("StartBriefing", true);
    }

    /// <summary>
    /// A group counts as complete when no parent has an active child left. GetComponentsInChildren
    /// includes the parent's own Transform, so a parent holding three targets reports 4 and fails,
    /// while an emptied one reports 1. An empty array returns true.
    /// </summary>
    bool CheckMissionObjectives(GameObject[] Obj)
    {
        bool objectivesComplete = true;

        foreach (GameObject obj in Obj)
        {
            Component[] Num = obj.GetComponentsInChildren(typeof(Transform));
            if (Debug.isDebugBuild)
                Debug.Log("Num :" + Num.Length);

            if (Num.Length >= 2)
            {
                objectivesComplete = false;
            }
        }

        return objectivesComplete;
    }

    IEnumerator Primary()
    {
        // Reset at the start; Primary adds 3 and Secondary 2, for at most 5.
        Interface.Stars = 0;

        Interface.instance.MusicController.StartMusic(Music._MusicTracks.Stealth, 20f);

        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Missile, false);

        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Thrust, false);
        Messenger.Broadcast("PlayerPause");

        yield return new WaitForSeconds(1f);

        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M03_01"));
        while (!MessageDone)
            yield return new WaitForSeconds(0.1f);
        MessageDone = false;
        Messenger.Broadcast("PlayerUnPause");
        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Thrust, true);

        while (!PriDone)
            yield return new WaitForSeconds(0.1f);

        // Cleared before the second message, because dismissing Secondary's message in the
        // meantime can already have set it.
        MessageDone = false;
        Messenger.Broadcast("PlayerPause");
        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M03_02"));
        while (!MessageDone)
            yield return new WaitForSeconds(0.1f);
        MessageDone = false;
        Messenger.Broadcast("PlayerUnPause");

        // Wait until player has landed
        while (PlayerAircraft.State != Aircraft._AirplaneStaes.Landeded)
            yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(5f);

        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Thrust, false);
        Interface.Stars += 3;
        Debriefing();
    }

    IEnumerator Secondary()
    {
        yield return new WaitForSeconds(1.11f);

        while (!SecDone)
            yield return new WaitForSeconds(0.1f);
        MessageDone = false;

        if (Debug.isDebugBuild)
            Debug.Log("Secondary Mission Complete!");

        Interface.Stars += 2;
        // The message is shown without waiting for its dismissal, so this coroutine ends here.
        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M03_03"));
    }
}
