/*
 * Fires the player's cannon. While the cannon button or Left Shift is held and rounds remain, each
 * frame uses one round, sphere-casts ahead for a target and sweeps the tracer between two points.
 * Otherwise it silences the sound, hides the trail and resets the crosshair color.
 */
using UnityEngine;

public class MachineGun : MonoBehaviour
{
    public Transform StartPosition;
    public Transform EndPosition;
    public float TTime;
    public float ShellPower = 0.1f;

    public LayerMask raymask;

    public PackedSprite TargetSprite;
    public Color HitColor;
    public Color FireColor;
    public Color NormalColor;

    public Aircraft PlayerAircraft;

    Transform MyTransform;
    RaycastHit hit;
    Interface GCinterface;
    TrailRenderer Trail;
    AudioSource SFXMachineGun;

    void Start()
    {
        GameObject GCobj = GameObject.FindWithTag("Interface");
        GCinterface = (Interface)GCobj.GetComponent(typeof(Interface));

        Trail = (TrailRenderer)gameObject.GetComponent(typeof(TrailRenderer));
        MyTransform = transform;

        SFXMachineGun = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
        SFXMachineGun.enabled = false;
        SFXMachineGun.volume = 0f;

        // With the upgrade, the default 0.1 becomes 0.11.
        if (Interface.UpgradePack) ShellPower *= 1.1f;
    }

    void Update()
    {
        // One round is used per frame held, so the rounds used per second follow the frame rate.
        if ((GCinterface.PlayerButtons[1] || Input.GetKey(KeyCode.LeftShift)) && PlayerAircraft.Cannon > 0)
        {
            PlayerAircraft.Cannon--;
            Interface.instance.Stats.CannonFired++;
            Trail.enabled = true;

            Debug.DrawRay(StartPosition.position, StartPosition.forward * 10f);

            // Casts a 0.2-radius sphere along 10 units of StartPosition's forward. The first hit
            // on raymask receives CannonHit with ShellPower, and the crosshair color shows hit or
            // miss.
            if (Physics.SphereCast(StartPosition.position, 0.2f, StartPosition.forward, out hit, 10f, raymask))
            {
                if (Debug.isDebugBuild)
                    Debug.Log("Sending cannonhit to object " + hit.transform.gameObject.name);
                hit.transform.gameObject.SendMessage("CannonHit", ShellPower);

                TargetSprite.SetColor(HitColor);
                Interface.instance.Stats.CannonHit++;
            }
            else
            {
                TargetSprite.SetColor(FireColor);
            }


            // TTime advances 6 per second and wraps into 0 to 1, so the tracer sweeps from start
            // to end about six times a second; at 60 fps it moves 0.1 per frame.
            TTime += 6 * Time.deltaTime;
            TTime = Mathf.Repeat(TTime, 1);
            SFXMachineGun.enabled = true;
            SFXMachineGun.volume = 1f;

            MyTransform.localPosition = Vector3.Lerp(StartPosition.localPosition, EndPosition.localPosition, TTime);
            Messenger<bool>.Broadcast("UpdateData", true);
        }
        else
        {
            SFXMachineGun.enabled = false;
            Trail.enabled = false;
            TargetSprite.SetColor(NormalColor);
        }
    }
}
