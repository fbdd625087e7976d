/*
 * Slides a two-line achievement notice in from a screen-scaled start point, holds it, slides it
 * back and destroys it, broadcasting AchievementPopupOn at start and AchievementPopupOff at the
 * end. The static Latch lets one popup animate at a time; later ones wait in Update until it
 * clears.
 */
using UnityEngine;
using System.Collections;

public class AchievementPopup : MonoBehaviour
{
	public TextMesh tmesh;
	public TextMesh tmesh2;
	public static bool Latch = false;
	private bool Done;
	
	public Vector3 StartPosition = new Vector3(1.0f,0.01f,0);
	public Vector3 EndPosition = new Vector3(0.51f,0.01f,0);
	public float OnTime = 1f;
	public float PauseTime = 1.5f;
	public float OffTime = 1f;
	
	// Use this for initialization
	void Start ()
	{
		DontDestroyOnLoad(this);
		Messenger.Broadcast("AchievementPopupOn");
	    // Positions are set for a 480x320 screen; at 960x640 the start (1.0, 0.01) becomes (2.0,
	    // 0.02).
	    StartPosition.x *= Screen.width  / 480.0f;
    	StartPosition.y *= Screen.height / 320.0f;
		EndPosition.x *= Screen.width  / 480.0f;
    	EndPosition.y *= Screen.height / 320.0f;
		transform.position = StartPosition;
	}
	
	public void SetMessage(string m, string d)
	{
		tmesh.text = m;
		tmesh2.text = d;
	}
	
	private IEnumerator WaitAndReturn(float _pause, float _fadeoff)
	{
		yield return new WaitForSeconds(1f);
		
		iTween.MoveTo(gameObject, EndPosition, OnTime);
		yield return new WaitForSeconds(_pause);
		iTween.MoveTo(gameObject, StartPosition, _fadeoff);
		
		yield return new WaitForSeconds(_fadeoff);
		Messenger.Broadcast("AchievementPopupOff");
		Destroy(gameObject);
		Latch = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Done) return;
		
		if (!Latch)
		{
			Latch = true;
			Done = true;
			StartCoroutine(WaitAndReturn(PauseTime, OffTime));
		}
	}
}
