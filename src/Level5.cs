/*
 * Runs a mission through a Primary and a Secondary coroutine that Start launches side by side.
 * Primary gives an intro, enables thrust and polls until the primary target groups are emptied. It
 * then gives a second message, waits for landing and scores. Secondary polls the secondary groups
 * and adds 2 stars. The shared MessageDone flag is set by the TutorialMessageDone listener and
 * cleared after each wait. Debriefing stops both coroutines, so secondary stars are lost if they
 * are not earned before then.
 */
using System.Collections;
using UnityEngine;

public class Level5 : MonoBehaviour
{

    public GameObject[] PriMissionParents;
    public GameObject[] SecMissionParents;

    bool MessageDone;
    Aircraft PlayerAircraft;
    Interface GCinterface;

    bool PriDone;
    bool SecDone;

    void Start()
    {
        PlayerAircraft = GameController.instance.PlayerAircraft;

        GameObject GCobj = GameObject.FindGameObjectWithTag("Interface");
        GCinterface = (Interface)GCobj.GetComponent(typeof(Interface));

        MessageDone = false;
        Messenger.AddListener("TutorialMessageDone", TutorialMessageDone);
        StartCoroutine("Primary");
        StartCoroutine("Secondary");
    }

    void OnDisable()
    {
        Messenger.RemoveListener("TutorialMessageDone", TutorialMessageDone);
    }


    void Update()
    {
        // Either key sets a flag that CheckMissionObjectives treats as the group being done.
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
    /// A matching flag short-circuits to true. Otherwise every parent must be left with only its
    /// own Transform, since GetComponentsInChildren includes it. One remaining target gives a count
    /// of 2 and keeps the result false. An empty array returns true.
    /// </summary>
    bool CheckMissionObjectives(GameObject[] Obj)
    {
        // Reference comparison: only the exact field arrays take the shortcut.
        if (Obj == PriMissionParents && PriDone)
            return true;
        if (Obj == SecMissionParents && SecDone)
            return true;

        bool objectivesComplete = true;

        foreach (GameObject obj in Obj)
        {
            Component[] Num = obj.GetComponentsInChildren(typeof(Transform));

            if (Num.Length >= 2)
            {
                objectivesComplete = false;
            }
        }

        return objectivesComplete;
    }

    IEnumerator Primary()
    {
        // Starts at 0; Primary gives 2 plus an accuracy star and Secondary 2, so at most 5.
        Interface.Stars = 0;

        Interface.instance.MusicController.StartMusic(Music._MusicTracks.Game2, 20f);

        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Thrust, false);
        Messenger.Broadcast("PlayerPause");

        yield return new WaitForSeconds(1f);

        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M05_01"));
        while (!MessageDone)
            yield return new WaitForSeconds(0.1f);
        MessageDone = false;
        Messenger.Broadcast("PlayerUnPause");
        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Thrust, true);
        while (!CheckMissionObjectives(PriMissionParents))
            yield return new WaitForSeconds(0.1f);

        // Cleared here too: dismissing the secondary's message meanwhile has set it.
        MessageDone = false;
        Messenger.Broadcast("PlayerPause");
        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M05_02"));
        while (!MessageDone)
            yield return new WaitForSeconds(0.1f);
        MessageDone = false;
        Messenger.Broadcast("PlayerUnPause");


        // Wait until player has landed
        while (PlayerAircraft.State != Aircraft._AirplaneStaes.Landeded)
            yield return new WaitForSeconds(0.1f);

        yield return new WaitForSeconds(5f);

        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Thrust, false);
        Interface.Stars += 2;
        // For example, 5 hits from 6 fired gives about 0.83 and adds a star, while 4 of 5 gives
        // exactly 0.8 and does not. With nothing fired, the 0/0 result is NaN and fails the test.
        float diff = (float)Interface.instance.Stats._MissilesHitCurrent / (float)Interface.instance.Stats._MissilesFiredCurrent;
        if (diff > 0.8f)
            Interface.Stars += 1;
        Debriefing();
    }

    IEnumerator Secondary()
    {
        yield return new WaitForSeconds(1.11f);

        while (!CheckMissionObjectives(SecMissionParents))
            yield return new WaitForSeconds(0.1f);
        if (Debug.isDebugBuild)
            Debug.Log("Secondary Mission Complete!");

        // Only counts if reached before Debriefing stops the coroutine.
        Interface.Stars += 2;
        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M05_03"));
    }
}
