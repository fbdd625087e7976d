/*
 * Refills the player's aircraft while it is inside this trigger. It adds one cannon round per 0.02
 * seconds, one missile per second and 0.1 health per second, each capped at its maximum. Entering
 * sets OnRunWay and resets the timers, and leaving stops the refill. The reload sound plays only
 * while missiles or cannon are below maximum.
 */
using UnityEngine;

public class Runway : MonoBehaviour
{
    GameController GC;
    AudioSource Ammo;

    bool Reloading;
    float Cannon;
    float Missile;

    void Start()
    {
        GC = GameController.instance;
        Ammo = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
        Ammo.enabled = false;

        Reloading = false;
    }

    void OnDisable()
    {
    }

    void Update()
    {
        if (Reloading)
        {
            
            //sound
            if (GC.PlayerAircraft.Missiles < GC.PlayerAircraft.MaxMissiles || GC.PlayerAircraft.Cannon < GC.PlayerAircraft.MaxCannon)
            {
                Ammo.enabled = true;
            }
            else
            {
                Ammo.enabled = false;
            }

            Cannon += Time.deltaTime;
            Missile += Time.deltaTime;


            // The accumulators carry leftover time between frames, so the refill rate does not
            // depend on frame length. A 0.05-second frame adds two rounds and keeps about 0.01 for
            // the next frame.
            while (Cannon > 0.02f)
            {
                GC.PlayerAircraft.Cannon++;
                Cannon -= 0.02f;
            }
            while (Missile > 1)
            {
                GC.PlayerAircraft.Missiles++;
                Missile--;
            }

            // Clamping after the loops caps the ammo even when several units were added in one
            // frame.
            GC.PlayerAircraft.Missiles = Mathf.Clamp(GC.PlayerAircraft.Missiles, 0, GC.PlayerAircraft.MaxMissiles);
            GC.PlayerAircraft.Cannon = Mathf.Clamp(GC.PlayerAircraft.Cannon, 0, GC.PlayerAircraft.MaxCannon);

            // At this rate, health goes from zero to full in ten seconds.
            GC.PlayerAircraft.Health = Mathf.Clamp01(GC.PlayerAircraft.Health +  (0.1f * Time.deltaTime));

            //update GUI amount
            Messenger<bool>.Broadcast("UpdateData", true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only the player's own collider counts; other aircraft and missiles pass through.
        if (other.gameObject != GC.PlayerAircraft.gameObject)
            return;
        GC.PlayerAircraft.OnRunWay = true;

        // Leftover time is cleared on entry, so every visit starts its refill timing from zero.
        Cannon = 0;
        Missile = 0;

        Reloading = true;

        if (Debug.isDebugBuild)
            Debug.Log("On Runway");
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject != GC.PlayerAircraft.gameObject)
            return;
        GC.PlayerAircraft.OnRunWay = false;

        Reloading = false;
        Ammo.enabled = false;

        if (Debug.isDebugBuild)
            Debug.Log("off Runway");
    }
}
