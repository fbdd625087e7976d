/*
 * Runs an air race. Start adds a LapController to the player and to each racer, with the player's
 * controller at index 0, and starts the Primary coroutine. Primary counts down, releases the
 * player, waits for the AirRaceOver message, then scores by the player's final place. Every frame,
 * Update re-ranks all controllers by Distance through CheckPositions and broadcasts UpdateData.
 * The player's controller must stay at index 0, since ranking, BehindPlayer and scoring all read
 * RacersLapController[0].
 */
using System.Collections;
using UnityEngine;

public class Level6 : MonoBehaviour
{

    public GameObject[] PriMissionParents;
    public GameObject[] SecMissionParents;
    public GameObject[] Racers;
    /// <summary>
    /// Rebuilt in Start with one more slot than Racers; slot 0 is always the player.
    /// </summary>
    public LapController[] RacersLapController;

    bool MessageDone;
    Aircraft PlayerAircraft;
    Interface GCinterface;

    bool PriDone;
    bool SecDone;

    bool RaceOver;


    void Start()
    {
        PlayerAircraft = GameController.instance.PlayerAircraft;

        GameObject GCobj = GameObject.FindGameObjectWithTag("Interface");
        GCinterface = (Interface)GCobj.GetComponent(typeof(Interface));

        // One extra slot for the player, so with three racers the array holds four controllers,
        // indexed 0 to 3.
        RacersLapController = new LapController[Racers.Length + 1];

        int c = 0;
        LapController lc;
        lc = (LapController)PlayerAircraft.gameObject.AddComponent("LapController");
        lc.NumLaps = 4;
        lc.NumCheckPoints = 4;
        lc.IsPlayer = true;
        // Starting positions follow array order and so form the permutation 0 to n-1 that
        // CheckPositions uses to index its buffers.
        lc.Position = c;
        RacersLapController[c] = lc;
        c++;

        foreach (GameObject g in Racers)
        {
            lc = (LapController)g.AddComponent("LapController");
            lc.NumLaps = 4;
            lc.NumCheckPoints = 4;
            lc.IsPlayer = false;
            RacersLapController[c] = lc;
            lc.Position = c;
            c++;
        }


        MessageDone = false;

        Messenger.AddListener("TutorialMessageDone", TutorialMessageDone);
        Messenger.AddListener("AirRaceOver", AirRaceOver);

        StartCoroutine("Primary");
        // StartCoroutine runs Primary only up to its first yield, a one-second wait, so RaceOver
        // is reset before Primary first reads it.
        RaceOver = false;
    }

    void OnDisable()
    {
        Messenger.RemoveListener("TutorialMessageDone", TutorialMessageDone);
        Messenger.RemoveListener("AirRaceOver", AirRaceOver);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
            PriDone = true;
        if (Input.GetKeyDown(KeyCode.S))
            SecDone = true;

        CheckPositions();

        Messenger<bool>.Broadcast("UpdateData", true);
    }

    void AirRaceOver()
    {
        RaceOver = true;
    }

    /// <summary>
    /// Ranks racers by Distance, highest first, and writes new Position values. The buffers are
    /// filled in order of the previous positions, bubble-sorted descending together, and each
    /// controller then takes its place in that order as its position. For example, with distances
    /// of 50 for the player, 80 for racer 1 and 30 for racer 2, the order becomes 1, 0, 2. Racer 1
    /// gets position 0, the player 1 and racer 2 position 2.
    /// </summary>
    void CheckPositions()
    {
        int[] myIndexes = new int[RacersLapController.Length];
        float[] myValues = new float[RacersLapController.Length];

        int c = 0;

        foreach (LapController lc in RacersLapController)
        {


            // Uses positions from the previous ranking: a controller ahead of the player gets
            // false, and the player itself, with an equal position, gets true.
            if (lc.Position < RacersLapController[0].Position)
                lc.BehindPlayer = false;
            else
                lc.BehindPlayer = true;



            // Positions must be distinct and within 0 to Length-1, or two controllers would write
            // the same slot or the index would fall out of range.
            myIndexes[lc.Position] = c;
            myValues[lc.Position] = lc.Distance;

            c++;
        }

        for (int i = 1; i < RacersLapController.Length; i++)
        {
            for (int j = 0; j < (RacersLapController.Length - 1); j++)
            {
                // A strict comparison, so equal distances are not swapped and keep their previous
                // order.
                if (myValues[j] < myValues[j + 1])
                {
                    Swap(myIndexes, myValues, j);
                }
            }
        }

        c = 0;
        foreach (int p in myIndexes)
        {
            RacersLapController[p].Position = c;
            c++;
        }



    }


    /// <summary>
    /// Swaps element first with first+1 in both arrays together, keeping each index paired with its
    /// distance; first must be below the length minus one.
    /// </summary>
    public void Swap(int[] ar1, float[] ar2, int first)
    {
        int F1;
        float F2;

        F1 = ar1[first];
        ar1[first] = ar1[first + 1];
        ar1[first + 1] = F1;

        F2 = ar2[first];
        ar2[first] = ar2[first + 1];
        ar2[first + 1] = F2;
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

    bool CheckMissionObjectives(GameObject[] Obj)
    {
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

        Interface.Stars = 0;

        Interface.instance.MusicController.StartMusic(Music._MusicTracks.Villian, 20f);

        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Missile, false);
        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Cannon, false);
        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Thrust, false);

        Messenger.Broadcast("PlayerPause");

        yield return new WaitForSeconds(1f);

        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M06_01"));
        while (!MessageDone)
            yield return new WaitForSeconds(0.1f);
        MessageDone = false;


        // Ten on/off cycles of 0.2 seconds flash the text for two seconds before the countdown.
        for (int i = 0; i < 10; i++)
        {
            Messenger<string>.Broadcast("HudMessage", "Get Ready!");
            yield return new WaitForSeconds(0.1f);
            Messenger<string>.Broadcast("HudMessage", string.Empty);
            yield return new WaitForSeconds(0.1f);
        }

        Messenger<string>.Broadcast("HudMessage", "3");
        Interface.instance.AudioControl.PlayBeep3(1f);
        yield return new WaitForSeconds(1f);
        Messenger<string>.Broadcast("HudMessage", "2");
        Interface.instance.AudioControl.PlayBeep3(1f);
        yield return new WaitForSeconds(1f);
        Messenger<string>.Broadcast("HudMessage", "1");
        Interface.instance.AudioControl.PlayBeep3(1f);
        yield return new WaitForSeconds(1f);
        Messenger<string>.Broadcast("HudMessage", "Go");
        Interface.instance.AudioControl.PlayBeep3(0.8f);
        // Sent together with the Go text and the unpause, so the racers and the player start on
        // the same frame.
        Messenger.Broadcast("AirRaceGo");
        Messenger.Broadcast("PlayerUnPause");
        GCinterface.EnablePlayerButtons(Interface._PlayerButtons.Thrust, true);

        while (!RaceOver)
            yield return new WaitForSeconds(0.1f);


        Messenger.Broadcast("PlayerPause");

        // Position 0 means the player led the latest ranking.
        if (RacersLapController[0].Position == 0)
        {
            Interface.Stars = 5;
            string Tx = GameController.instance.GetResourceText("M06_WIN");

            Messenger<string>.Broadcast("TutorialMessage", Tx);


        }
        else
        {
            // Places 1 and 2 give 3 and 1 stars; any lower place leaves Stars at the 0 set at the
            // start.
            if (RacersLapController[0].Position == 1)
                Interface.Stars = 3;
            if (RacersLapController[0].Position == 2)
                Interface.Stars = 1;
            Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M06_LOSE"));
        }


        while (!MessageDone)
            yield return new WaitForSeconds(0.1f);
        MessageDone = false;

        Messenger.Broadcast("PlayerUnPause");

        // Read again after the message is dismissed, and Update keeps re-ranking meanwhile, so
        // this uses the latest order. A win opens the debriefing; any other place sets
        // LoadFrontEnd instead.
        if (RacersLapController[0].Position == 0)
            Debriefing();
        else
            GameController.instance.LoadFrontEnd = true;
    }

    IEnumerator Secondary()
    {
        yield return new WaitForSeconds(1.11f);

        while (!CheckMissionObjectives(SecMissionParents))
            yield return new WaitForSeconds(0.1f);
        if (Debug.isDebugBuild)
            Debug.Log("Secondary Mission Complete!");

        Interface.Stars += 2;
        Messenger<string>.Broadcast("TutorialMessage", GameController.instance.GetResourceText("M05_03"));
    }
}
