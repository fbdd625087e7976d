/*
 * Drives one on-screen button tied to the Button slot of Interface's PlayerButtons array: it is
 * shown only while PlayerButtonsActive for that slot is above zero, and touches inside its mesh
 * bounds set the slot. The finger that tapped is remembered so only its hold and release affect
 * the press; holds count only when CanHold is set.
 */
using UnityEngine;

public class ButtonCheck : MonoBehaviour
{
	private Interface GCinterface;
	public Interface._PlayerButtons Button = Interface._PlayerButtons.Cannon;
	public PackedSprite Sprite;
	private MeshRenderer MeshRen;
	public bool CanHold = false;
	private int FingerNumber;
	private bool Tapped = false;
	
	private bool Active;
	
	// Use this for initialization
	void Start ()
	{
		GameObject g = GameObject.FindWithTag("Interface");
		GCinterface = (Interface) g.GetComponent(typeof(Interface));
		MeshRen = (MeshRenderer) gameObject.GetComponent(typeof(MeshRenderer));
		
		Sprite = (PackedSprite) gameObject.GetComponent(typeof(PackedSprite));
		FingerNumber = -1;
		Tapped = false;
		Sprite.Hide(true);
		
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);
		Messenger<TouchInformation>.AddListener("TouchHeld", TouchHeld);
		Messenger<TouchInformation>.AddListener("TouchRelease", TouchRelease);
		Messenger.AddListener("TouchReset", TouchReset);
	}
	
	void OnDisable()
	{
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
		Messenger<TouchInformation>.RemoveListener("TouchHeld", TouchHeld);
		Messenger<TouchInformation>.RemoveListener("TouchRelease", TouchRelease);
		Messenger.RemoveListener("TouchReset", TouchReset);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Visibility is switched only when the state changes, not every frame.
		if (GCinterface.PlayerButtonsActive[(int)Button] > 0 && !Active)
		{
			Active = true;
			Sprite.Hide(false);
		}
		else
		if (GCinterface.PlayerButtonsActive[(int)Button] <= 0 && Active)
		{
			Active = false;
			Sprite.Hide(true);
		}
	}
	
	private void TouchTap(TouchInformation TI)
	{
		if (!Active) return;
		if (CheckButton(TI, MeshRen))
		{
			Tapped = true;
			FingerNumber = TI.TouchNumber;
			GCinterface.PlayerButtons[(int)Button] = true;
		}
	}
	
	private void TouchHeld(TouchInformation TI)
	{
		if (!Active) return;
		if (CanHold && TI.TouchNumber == FingerNumber && Tapped)
		{
			if (CheckButton(TI, MeshRen))
			{
				GCinterface.PlayerButtons[(int)Button] = true;
			}
			else
			{
				GCinterface.PlayerButtons[(int)Button] = false;
			}
		}
	}
	
	private void TouchRelease(TouchInformation TI)
	{
		if (!Active) return;
		if (TI.TouchNumber == FingerNumber && Tapped)
		{
			GCinterface.PlayerButtons[(int)Button] = false;
			Tapped = false;
		}
	}
	
	private void TouchReset()
	{
		// On TouchReset, buttons that cannot be held, and hidden ones, drop their press, so a tap
		// registers until the next reset.
		if (!CanHold || !Active)
		{
			GCinterface.PlayerButtons[(int)Button] = false;
		}
	}
	
	private bool CheckButton(TouchInformation TI, MeshRenderer mesh)
	{
		Bounds B = mesh.bounds;
		// Touch pixels are shifted to screen-centred coordinates, so on 480x320 a touch at
		// (240,160) gives (0,0); z takes the bounds' centre so only x and y decide.
		Vector3 NewPos = new Vector3(TI.Position.x - Screen.width/2,
		TI.Position.y - Screen.height/2, B.center.z);
		
		if (B.Contains(NewPos))
		{
			return true;
		}
		
		return false;
	}
	
}
