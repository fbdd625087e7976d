/*
 * Runs a mission through two coroutines started together. Primary shows an intro, unlocks thrust
 * and polls until every primary target group is cleared. It then shows a second message, waits for
 * landing and scores. Secondary polls the secondary groups and adds 2 stars. Both share
 * MessageDone, which the TutorialMessageDone listener sets. Debriefing stops both coroutines, so
 * secondary stars count only if they are earned before Primary finishes.
 */
using System.Collections;
using UnityEngine;

public class Level4 : MonoBehaviour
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
        // These keys set the flags that make CheckMissionObjectives report a group as done.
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
    /// Returns true at once when the matching key flag is set. Otherwise a group is complete only
    /// when no parent has an active child left. GetComponentsInChildren counts the parent's own
    /// Transform, so a parent with two targets reports 3 and fails, while an emptied one reports 1.
    /// An empty array returns true.
    /// </summary>
    bool CheckMissionObjectives(GameObject[] Obj)
    {
        // The arrays are compared by reference, so only the exact PriMissionParents or
        // SecMissionParents field takes the shortcut.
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
        // Reset at the start; Primary adds 2 plus 1 for accuracy and Secondary adds 2, for at most
        // 5.
        Interface.Stars = 0;

        Interface.instance.MusicController.StartMusic(Music._MusicTracks.Game2, 20f);

        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Thrust, false);
        Messenger.Broadcast("PlayerPause");
        yield return new WaitForSeconds(1f);

        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M04_01"));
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
        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M04_02"));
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
        // Hit-to-fired ratio: 9 hits of 10 fired gives 0.9 and earns the extra star, while 8 of 10
        // gives exactly 0.8 and does not. With nothing fired, 0/0 is NaN in float math and the
        // comparison is false.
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
        // Awarded only if reached before Debriefing stops this coroutine.
        Interface.Stars += 2;
        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M04_03"));
    }
}
