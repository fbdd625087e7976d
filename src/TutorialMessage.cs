/*
 * Types out a message received through "TutorialMessage" at one character per 1/16 second, with a
 * blinking cursor. The text is held for about FinishPause seconds and then hidden. A tap shows the
 * whole text at once, and a second tap ends the hold. Pause and joypad input are turned off and
 * the blackout on while a message shows, and all of them are restored before "TutorialMessageDone"
 * fires.
 */
using UnityEngine;
using System.Collections;

public class TutorialMessage : MonoBehaviour {

	public string Message = string.Empty;
	public Color BackColor;
	public float FinishPause = 5.0f;
	TextMesh Text;
	MeshRenderer TextRen;

	int Position;
	string TempMessage;
	bool Skip;

	// Use this for initialization
	void Awake() 
	{
		Text = (TextMesh)gameObject.GetComponent(typeof(TextMesh));
		TextRen = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
		Text.text = string.Empty;

		// Registered in Awake, so a message sent before Start is still heard.
		Messenger<string>.AddListener("TutorialMessage", StartTutorialMessage);
	}

	void Start()
	{
		Messenger<TouchInformation>.AddListener("TouchTap", TouchTap);

		Skip = false;
	}

	void OnDisable()
	{
		Messenger<string>.RemoveListener("TutorialMessage", StartTutorialMessage);
		Messenger<TouchInformation>.RemoveListener("TouchTap", TouchTap);
	}

	void TouchTap(TouchInformation TI)
	{
		Skip = true;
	}

	void StartTutorialMessage(string _Message)
	{
		Position = 0;
		Message = _Message;

		// Cleared before the typing starts, so the tap that ended the last message does not skip this one.
		Skip = false;
		// Started by name so MessageDisplay can stop the cursor with StopCoroutine("Cursor").
		StartCoroutine("MessageDisplay");
		StartCoroutine("Cursor");

		TextRen.enabled = true;
		Messenger<bool>.Broadcast("PauseButtonEnable", false);
		Messenger<bool>.Broadcast("BlackOutEnable", true);
		Messenger<bool>.Broadcast("EnableJoyPad", false);
	}

	// Update is called once per frame
	void Update() 
	{

	}

	IEnumerator MessageDisplay()
	{
		Messenger<bool>.Broadcast("UpdateData", false);
		while(Position < Message.Length && !Skip)
		{
			// Remove(Position) keeps the first Position characters, so "Hi" shows "" and then "H",
			// and the full text is set after the loop.
			TempMessage = Message.Remove(Position);
			Position++;
			yield return new WaitForSeconds(0.0625f);
		}

		// Cleared so a tap that skipped the typing does not also end the hold.
		Skip = false;

		TempMessage = Message;
		// The final 0.5 second wait is subtracted so the total stays near FinishPause, 4.5 seconds
		// counted in 0.1 steps by default.
		float _Pause = FinishPause -0.5f;

		while(_Pause > 0.0f)
		{
			yield return new WaitForSeconds(0.1f);
			_Pause -= 0.1f;

			if(Skip)
			{
				_Pause = 0.0f;
			}
		}

		StopCoroutine("Cursor");
		Messenger<bool>.Broadcast("BlackOutEnable", false);

		yield return new WaitForSeconds(0.5f);

		TextRen.enabled = false;
		TempMessage = string.Empty;
		Text.text = string.Empty;

		Messenger.Broadcast("TutorialMessageDone");
		
		Messenger<bool>.Broadcast("PauseButtonEnable", true);
		Messenger<bool>.Broadcast("EnableJoyPad", true);
		Messenger<bool>.Broadcast("UpdateData", true);
	}

	IEnumerator Cursor()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f); 
			// Switches between the bare text and text with "_" every 0.1 seconds.
			Text.text = TempMessage + string.Empty;
			yield return new WaitForSeconds(0.1f); 
			Text.text = TempMessage + "_";
		}
	}
}
