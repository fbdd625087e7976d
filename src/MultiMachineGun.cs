/*
 * Fires the player's guns while PlayerButtons[1] or Left Shift is held and the aircraft still has
 * cannon rounds, spending one round per frame. In every firing frame, a sphere cast of radius 0.2
 * and range 10 from StartPosition sends CannonHit with ShellPower to the first collider on
 * raymask. The aiming sprite is coloured for a hit, a miss or no fire. Firing also updates the
 * shared statistics and broadcasts UpdateData so the GUI shows the new ammo count.
 */
using UnityEngine;

public class MultiMachineGun : MonoBehaviour {
    public MachineGunFirePoint[] Guns;
    public Transform StartPosition;
    public LayerMask raymask;
    public PackedSprite TargetSprite;
    public Color HitColor;
    public Color FireColor;
    public Color NormalColor;
    public Aircraft PlayerAircraft;

    Transform MyTransform;
    RaycastHit hit;
    public float ShellPower = 0.1f;
    Interface GCinterface;

    AudioSource SFXMachineGun;
	
    void Start () 
    {
        GameObject IF = GameObject.FindWithTag("Interface");
        GCinterface = (Interface)IF.GetComponent(typeof(Interface));

        MyTransform = transform;

        SFXMachineGun = (AudioSource)gameObject.GetComponent(typeof(AudioSource));
        SFXMachineGun.enabled = false;
        SFXMachineGun.volume = 0;

        // Runs once at Start: the upgrade raises shell damage by 10 percent, so 0.1 becomes 0.11.
        if (Interface.UpgradePack)
            ShellPower *= 1.1f;
           
	}

	void Update ()
	{
	    //detect fire
        if ((GCinterface.PlayerButtons[1] || Input.GetKey(KeyCode.LeftShift)) && PlayerAircraft.Cannon > 0)
        {
            //fire
            foreach(MachineGunFirePoint CurrentGun in Guns)
            {
                CurrentGun.Fire = true;
            }
            // Ammo drops by one round per frame, so the drain follows the frame rate; at 60 fps,
            // that is 60 rounds per second.
            PlayerAircraft.Cannon--;

            Interface.instance.Stats.CannonFired++;


            Debug.DrawRay(StartPosition.position, StartPosition.forward * 10.0f);
            if (Physics.SphereCast(StartPosition.position, 0.2f,StartPosition.forward, out hit, 10.0f,raymask))
            {
                if (Debug.isDebugBuild)
                    Debug.Log("Sending cannonhit to object " + hit.transform.gameObject.name);

                // SendMessage requires a receiver by default, so the hit object needs a CannonHit
                // method or Unity logs an error.
                hit.transform.gameObject.SendMessage("CannonHit",ShellPower);
                TargetSprite.SetColor(HitColor);

                Interface.instance.Stats.CannonHit++;
            }
            else
                TargetSprite.SetColor(FireColor);

            SFXMachineGun.enabled = true;
            SFXMachineGun.volume = 1.0f;

            //update GUI amount
            Messenger<bool>.Broadcast("UpdateData", true);
        }
        else
        {
            foreach (MachineGunFirePoint CurrentGun in Guns)
            {
                CurrentGun.Fire = false;
            }

            SFXMachineGun.enabled = false;
            TargetSprite.SetColor(NormalColor);
        }
	}
}
