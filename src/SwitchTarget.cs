using System;
using UnityEngine;

/// <summary>
/// Sends Toggle to this object after a missile hit, or after five cannon hits, and then restores
/// full energy.
/// </summary>
public class SwitchTarget : MonoBehaviour 
{
    public float Energy = 1.0f;

    bool MessageDone;
    Aircraft PlayerAircraft;
    GameController GameControl;

	void Start ()
    {
        GameObject GC = GameObject.FindWithTag("GameController");
        GameControl = (GameController)GC.GetComponent(typeof(GameController));
	}
    void OnDisable()
    {

    }

    public void MissileHit()
    {
        SendIt();
        Energy = 1.0f;
    }
    public void SuperMissileHit()
    {
        SendIt();
        Energy = 1.0f;
    }
    void SendIt()
    {
        if(Debug.isDebugBuild)
            Debug.Log("SendIT");
        gameObject.SendMessage("Toggle",SendMessageOptions.DontRequireReceiver);  
    }
    public void CannonHit(float ShellPower)
    {
        // Each cannon hit removes a fixed 0.2 whatever the ShellPower, so five hits are needed
        // (five float steps of 0.2 leave a trace above zero, hence the half-step test).
        Energy -= 0.2f;

        if (Energy < 0.1f)
        {
            SendIt();
            Energy = 1.0f;
        }
    }

}
